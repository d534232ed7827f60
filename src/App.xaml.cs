/*
 * Sets both the UI and formatting culture of the current thread from the first line of
 * Resources\config.txt, once, in the static constructor.
 */
using System.IO;
using System.Linq;
using System.Threading;

namespace PokeSharpDex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        static App()
        {
            // An empty file makes First() throw, and an unknown culture name makes CultureInfo
            // throw.
            var name = File.ReadLines("Resources\\config.txt").Take(1).First();

            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(name);
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
        }
    }
}
