/*
 * Runs PokeViewModel against a throwaway copy of its text files, the way the application drives
 * it. The constructor builds a fresh temporary folder with the list file copied from the test
 * output and a hand-written link file, then makes that folder the current directory; Dispose
 * restores the directory and deletes the folder. Each test calls Start to set the culture and fill
 * the lists and links, then Click to load a region and read the title, and asserts on the
 * displayed items or the rewritten files.
 */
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
        /// <summary>
        /// Captured before the constructor changes the current directory, so Dispose can restore
        /// it.
        /// </summary>
        private readonly string oldDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// The GUID gives each test instance its own folder, so files rewritten by one test never
        /// reach another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PokeSharpDex.Tests." + Guid.NewGuid());
        private readonly string listFile;
        private readonly string linkFile;

        public PokeViewModelTests()
        {
            string textfiles = Path.Combine(folder, "Resources", "PokemonTextfiles");
            Directory.CreateDirectory(textfiles);
            listFile = Path.Combine(textfiles, "pokemonList.txt");
            linkFile = Path.Combine(textfiles, "pokemonLink.txt");
            // Copying from the output directory means writes by the tests never touch the shipped
            // list.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "PokemonTextfiles", "pokemonList.txt"), listFile);
            // The empty middle line is there for the test that checks blank lines are skipped.
            File.WriteAllText(linkFile, "http://bulbapedia.bulbagarden.net\n\nhttp://www.serebii.net\n");
            // Set only after both files exist, so the model reads this folder's copies through
            // relative paths.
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
            // The UI culture decides which name comes first; both cultures are set on the thread
            // the model runs on.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            var pokeViewModel = new PokeViewModel();
            pokeViewModel.FillLists();
            pokeViewModel.FillLinks();
            return pokeViewModel;
        }

        // As Region_Click does with the button's text.
        private static string Click(PokeViewModel pokeViewModel, string region)
        {
            // FillData has to run before SetTitle, because the title reflects the filter state set
            // by the click.
            pokeViewModel.FillData(region);
            return pokeViewModel.SetTitle();
        }

        [Fact]
        public void DexListsItsMembersInDexOrderWithEnglishNameFirst()
        {
            var pokeViewModel = Start("en-US");

            Assert.Equal("Hoenn Dex", Click(pokeViewModel, Resources.hoennDex));
            // Hoenn gives 47 entries; the first three are 63, 64 and 65, and entry 65 gets its
            // image path from its number.
            Assert.Equal(47, pokeViewModel.pokeDisplay.Count);
            Assert.Equal(new[] { 63, 64, 65 }, pokeViewModel.pokeDisplay.Take(3).Select(p => p.PokemonNumber));
            Assert.Equal("Alakazam", pokeViewModel.pokeDisplay[2].PokemonNameFirst);
            Assert.Equal("Simsala", pokeViewModel.pokeDisplay[2].PokemonNameSecond);
            Assert.Equal("Resources\\PokemonPictures\\65.png", pokeViewModel.pokeDisplay[2].PokemonImage);
        }

        [Fact]
        public void DexUnderGermanListsGermanNameFirst()
        {
            var pokeViewModel = Start("de-DE");

            Click(pokeViewModel, Resources.johtoDex);
            Assert.Equal("Taubsi", pokeViewModel.pokeDisplay[0].PokemonNameFirst);
            Assert.Equal("Pidgey", pokeViewModel.pokeDisplay[0].PokemonNameSecond);
        }

        [Fact]
        public void SecondClickListsOnlyNotCaughtAndThirdListsAll()
        {
            // The copy is edited before Start, so FillLists already reads Bisasam as caught.
            File.WriteAllText(listFile, File.ReadAllText(listFile).Replace("Bisasam\tFalse", "Bisasam\tTrue"));
            var pokeViewModel = Start("en-US");

            Assert.Equal("Kanto Dex", Click(pokeViewModel, Resources.kantoDex));
            Assert.Equal(151, pokeViewModel.pokeDisplay.Count);
            // Each repeat of the same click toggles the filter: 151 entries, then 150 without the
            // caught one, then 151 again.
            Assert.Equal("Kanto Dex - not caught only", Click(pokeViewModel, Resources.kantoDex));
            Assert.Equal(150, pokeViewModel.pokeDisplay.Count);
            Assert.DoesNotContain(pokeViewModel.pokeDisplay, p => p.PokemonCaught);
            Assert.Equal("Kanto Dex", Click(pokeViewModel, Resources.kantoDex));
            Assert.Equal(151, pokeViewModel.pokeDisplay.Count);
        }

        [Fact]
        public void CheckingAPokemonWritesTrueIntoItsLineAndReloads()
        {
            var pokeViewModel = Start("en-US");
            Click(pokeViewModel, Resources.johtoDex);
            var pidgey = pokeViewModel.pokeDisplay[0];

            // The flag is set first because the command acts on the item's current value.
            pidgey.PokemonCaught = true;                          // as the check box's binding does before its command
            pokeViewModel.pokemonChecked.Execute(pidgey);

            string[] lines = File.ReadAllLines(listFile);
            // Still 151 lines, so Pidgey's line at index 15 was replaced in place, with True in
            // its last column.
            Assert.Equal(151, lines.Length);
            Assert.Equal("16\t16\t10\t0\t0\t0\t17\t0\t0\tPidgey\tTaubsi\tTrue", lines[15]);
            Assert.Equal(new[] { 16 }, pokeViewModel.pokemonInformation.Where(o => o.caught).Select(o => o.nationalDex));
        }

        [Fact]
        public void FillLinksListsTheLinksAndSkipsBlankLines()
        {
            var pokeViewModel = Start("en-US");

            // Two links in file order, with the blank line dropped.
            Assert.Equal(new[] { "http://bulbapedia.bulbagarden.net", "http://www.serebii.net" }, pokeViewModel.pokeLink.Select(l => l.pokemonLink));
        }
    }
}
