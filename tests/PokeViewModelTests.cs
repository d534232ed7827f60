using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using PokeSharpDex.Properties;
using Xunit;

namespace PokeSharpDex.Tests
{
    /// <summary>
    /// Drives the PokeViewModel as the MainWindow does, on files in a folder of the test's own.
    /// </summary>
    public class PokeViewModelTests : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PokeSharpDex.Tests." + Guid.NewGuid());
        private readonly string listFile;
        private readonly string linkFile;

        public PokeViewModelTests()
        {
            string textfiles = Path.Combine(folder, "Resources", "PokemonTextfiles");
            Directory.CreateDirectory(textfiles);
            listFile = Path.Combine(textfiles, "pokemonList.txt");
            linkFile = Path.Combine(textfiles, "pokemonLink.txt");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "PokemonTextfiles", "pokemonList.txt"), listFile);
            File.WriteAllText(linkFile, "http://bulbapedia.bulbagarden.net\n\nhttp://www.serebii.net\n");
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(folder, true);
        }

        // As App sets the language, and as the MainWindow fills the model at its start.
        private static PokeViewModel Start(string culture)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            var icsvm = new PokeViewModel();
            icsvm.FillLists();
            icsvm.FillLinks();
            return icsvm;
        }

        // As Region_Click does with the button's text.
        private static string Click(PokeViewModel icsvm, string region)
        {
            icsvm.FillData(region);
            return icsvm.SetTitle();
        }

        [Fact]
        public void DexListsItsMembersInDexOrderWithEnglishNameFirst()
        {
            var icsvm = Start("en-US");

            Assert.Equal("Hoenn Dex", Click(icsvm, Resources.hoennDex));
            Assert.Equal(47, icsvm.pokeDisplay.Count);
            Assert.Equal(new[] { 63, 64, 65 }, icsvm.pokeDisplay.Take(3).Select(p => p.PokemonNumber));
            Assert.Equal("Alakazam", icsvm.pokeDisplay[2].PokemonNameFirst);
            Assert.Equal("Simsala", icsvm.pokeDisplay[2].PokemonNameSecond);
            Assert.Equal("Resources\\PokemonPictures\\65.png", icsvm.pokeDisplay[2].PokemonImage);
        }

        [Fact]
        public void DexUnderGermanListsGermanNameFirst()
        {
            var icsvm = Start("de-DE");

            Click(icsvm, Resources.johtoDex);
            Assert.Equal("Taubsi", icsvm.pokeDisplay[0].PokemonNameFirst);
            Assert.Equal("Pidgey", icsvm.pokeDisplay[0].PokemonNameSecond);
        }

        [Fact]
        public void SecondClickListsOnlyNotCaughtAndThirdListsAll()
        {
            File.WriteAllText(listFile, File.ReadAllText(listFile).Replace("Bisasam\tFalse", "Bisasam\tTrue"));
            var icsvm = Start("en-US");

            Assert.Equal("Kanto Dex", Click(icsvm, Resources.kantoDex));
            Assert.Equal(151, icsvm.pokeDisplay.Count);
            Assert.Equal("Kanto Dex - not caught only", Click(icsvm, Resources.kantoDex));
            Assert.Equal(150, icsvm.pokeDisplay.Count);
            Assert.DoesNotContain(icsvm.pokeDisplay, p => p.PokemonCaught);
            Assert.Equal("Kanto Dex", Click(icsvm, Resources.kantoDex));
            Assert.Equal(151, icsvm.pokeDisplay.Count);
        }

        [Fact]
        public void CheckingAPokemonWritesTrueIntoItsLineAndReloads()
        {
            var icsvm = Start("en-US");
            Click(icsvm, Resources.johtoDex);
            var pidgey = icsvm.pokeDisplay[0];

            pidgey.PokemonCaught = true;                          // as the check box's binding does before its command
            icsvm.pokemonChecked.Execute(pidgey);

            string[] lines = File.ReadAllLines(listFile);
            Assert.Equal(151, lines.Length);
            Assert.Equal("16\t16\t10\t0\t0\t0\t17\t0\t0\tPidgey\tTaubsi\tTrue", lines[15]);
            Assert.Equal(new[] { 16 }, icsvm.pokemonInformation.Where(o => o.caught).Select(o => o.nationalDex));
        }

        [Fact]
        public void FillLinksListsTheLinksAndSkipsBlankLines()
        {
            var icsvm = Start("en-US");

            Assert.Equal(new[] { "http://bulbapedia.bulbagarden.net", "http://www.serebii.net" }, icsvm.pokeLink.Select(l => l.pokemonLink));
        }
    }
}
