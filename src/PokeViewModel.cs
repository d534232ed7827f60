/*
 * Loads a tab-separated Pokédex file into PokeInformation records, sorts and filters them for one
 * regional dex, and exposes the result as PokeDisplay items for a WPF view, while a second text
 * file supplies a list of PokeLink entries. FillLists must run before FillData, because
 * CreatingSorting reads pokemonInformation and FillData projects sortedPokemonInformation.
 * Repeated FillData calls for the same region switch back and forth, through alreadyChecked and
 * lastRegion, between the full regional list and only uncaught entries, and SetTitle reports which
 * view is active. The commands write a caught flag back to the data file, open pages through the
 * shell, or edit the link file and rebuild pokeLink.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace PokeSharpDex
{
    /// <summary>
    /// View model whose two collection properties raise PropertyChanged when replaced, so the view
    /// rebinds to a whole new collection rather than to in-place edits.
    /// </summary>
    public class PokeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the bound collections; both stay null until FillData or FillLinks
        /// first runs.
        /// </summary>
        private ObservableCollection<PokeDisplay> _pokeDisplay;
        private ObservableCollection<PokeLink> _pokeLink;

        /// <summary>
        /// True while the uncaught-only view is shown; CreatingSorting flips it and SetTitle reads
        /// it.
        /// </summary>
        public bool alreadyChecked;
        /// <summary>
        /// Region requested by the current FillData call, compared against the resource strings in
        /// CreatingSorting.
        /// </summary>
        public string currentRegion;
        /// <summary>
        /// Region of the previous FillData call; it is set only after sorting, so CreatingSorting
        /// can still see whether the region changed.
        /// </summary>
        public string lastRegion;

        public PokeViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;                                      
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
        }

        public ObservableCollection<PokeDisplay> pokeDisplay
        {
            get { return _pokeDisplay; }
            set
            {
                _pokeDisplay = value;
                OnPropertyChanged("pokeDisplay");
            }
        }

        public ObservableCollection<PokeLink> pokeLink
        {
            get { return _pokeLink; }
            set
            {
                _pokeLink = value;
                OnPropertyChanged("pokeLink");
            }
        }

        /// <summary>
        /// Command instances are created in FillData and FillLinks, so they stay null until those
        /// methods have run.
        /// </summary>
        public Command<PokeDisplay> pokemonChecked { get; set; }
        public Command<PokeDisplay> imageClicked { get; set; }
        public Command<PokeLink> pokemonLink { get; set; }

        /// <summary>
        /// Every record from the data file, rebuilt by FillLists.
        /// </summary>
        public List<PokeInformation> pokemonInformation = new List<PokeInformation>();                  // Erstellen Listen für Pokémon-Informationen.
        /// <summary>
        /// The filtered, ordered subset for the current region that FillData turns into display
        /// items.
        /// </summary>
        public List<PokeInformation> sortedPokemonInformation = new List<PokeInformation>();
        /// <summary>
        /// Scratch list holding the record matched by national number when a caught flag is saved.
        /// </summary>
        public List<PokeInformation> writePokemonInformation = new List<PokeInformation>();

        /// <summary>
        /// Each line must hold 12 tab-separated fields: nine dex numbers, the English name, the
        /// German name and a caught flag.
        /// </summary>
        public void FillLists()
        {
            // Clearing first stops the records from being duplicated when this is called again
            // after a save.
            pokemonInformation.Clear();                                                                  // Mit jedem Klick Liste leeren und ...
            string[] readInformation = File.ReadAllLines("Resources\\PokemonTextfiles\\pokemonList.txt");// Txt-Datei einlesen und

            foreach(string line in readInformation)                              // die read Informationen in die
            {                                                                     // pokemonInformation schreiben.
                char[] delimiterChars = { '\t' };
                // RemoveEmptyEntries makes doubled tabs count as one separator; a blank line
                // yields fewer than 12 fields and the indexing below throws.
                string[] splittedInformation = line.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);

                // Convert.ToInt32 throws on non-numeric text and Convert.ToBoolean accepts only
                // "True" or "False" in any letter case, so one malformed line aborts the whole
                // load.
                pokemonInformation.Add(new PokeInformation()
                                {
                                    nationalDex = Convert.ToInt32(splittedInformation[0]), kantoDex = Convert.ToInt32(splittedInformation[1]), johtoDex = Convert.ToInt32(splittedInformation[2]),
                                    hoennDex = Convert.ToInt32(splittedInformation[3]), sinnohDex = Convert.ToInt32(splittedInformation[4]), unovaDex = Convert.ToInt32(splittedInformation[5]),
                                    centralKalosDex = Convert.ToInt32(splittedInformation[6]), coastalKalosDex = Convert.ToInt32(splittedInformation[7]),
                                    mountainKalosDex = Convert.ToInt32(splittedInformation[8]), nameEng = splittedInformation[9], nameGer = splittedInformation[10],                                   
                                    caught = Convert.ToBoolean(splittedInformation[11])
                                });
            }
        }

        public void FillLinks()                // Leere Zeilen werden übersprungen
        {
            // Whitespace-only lines are dropped here, so blank lines left by AddLink or RemoveLink
            // never become empty link entries.
            string[] readLines = File.ReadAllLines("Resources\\PokemonTextfiles\\pokemonLink.txt").Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
            // Each remaining line becomes one PokeLink in file order.
            IEnumerable<PokeLink> linkInformation = Enumerable.Range(0, readLines.Count()).Select(x => new PokeLink { pokemonLink = readLines[x] });

            // Assigning through the property raises PropertyChanged, so the link list in the view
            // refreshes after an add or remove.
            pokeLink = new ObservableCollection<PokeLink>(linkInformation);
            pokemonLink = new Command<PokeLink>(ExecutePokemonLink);
        }


        /// <summary>
        /// The region argument is expected to equal one of the dex resource strings; any other
        /// value matches no branch in CreatingSorting and leaves the previous sorted list in place.
        /// </summary>
        public void FillData(string region)                                    // Hier gewünschte Region erstellen
        {
            currentRegion = region;                                            // Aktuelle Region wird gecheckt
            // Must run while lastRegion still holds the previous region, because CreatingSorting
            // decides between the full and the uncaught-only view by comparing the two.
            CreatingSorting();                                                 // und dann anhand der gewünschten Region sortiert
            lastRegion = region;

            // Only the exact culture name en-US puts the English name first; every other culture,
            // including other English ones, gets the German name first.
            if(Thread.CurrentThread.CurrentUICulture.Name.Equals("en-US"))     // Sprache festlegen
            {
                 IEnumerable<PokeDisplay> data = Enumerable.Range(0, sortedPokemonInformation.Count()).Select(x => new PokeDisplay
                                                         {
                                                            PokemonNumber = sortedPokemonInformation[x].nationalDex,
                                                            PokemonImage = "Resources\\PokemonPictures\\" + sortedPokemonInformation[x].nationalDex + ".png",
                                                            PokemonNameFirst = sortedPokemonInformation[x].nameEng,
                                                            PokemonNameSecond = sortedPokemonInformation[x].nameGer,
                                                            PokemonCaught = sortedPokemonInformation[x].caught, 
                                                         });

                // A new collection is built on every call, so checkbox states in the view come
                // from the caught values just read, not from earlier display items.
                pokeDisplay = new ObservableCollection<PokeDisplay>(data);
            }
            else                                                           
            {
                // Same projection with the two names swapped.
                IEnumerable<PokeDisplay> data = Enumerable.Range(0, sortedPokemonInformation.Count()).Select(x => new PokeDisplay
                                                         {
                                                            PokemonNumber = sortedPokemonInformation[x].nationalDex,
                                                            PokemonImage = "Resources\\PokemonPictures\\" + sortedPokemonInformation[x].nationalDex + ".png",
                                                            PokemonNameFirst = sortedPokemonInformation[x].nameGer,
                                                            PokemonNameSecond = sortedPokemonInformation[x].nameEng,
                                                            PokemonCaught = sortedPokemonInformation[x].caught,
                                                         });

                pokeDisplay = new ObservableCollection<PokeDisplay>(data);
            }

            // Recreated on every call, along with imageClicked, so both commands exist once any
            // region has been shown.
            pokemonChecked = new Command<PokeDisplay>(ExecutePokemonChecked);               // Linke Icon wird hinterlegt
            imageClicked = new Command<PokeDisplay>(ExecuteImageClicked);                   // Bild
        }

        /// <summary>
        /// Trace for one region called three times in a row: first call, region changed, full list,
        /// flag false; second call, same region and flag false, uncaught only, flag true; third
        /// call, flag true, full list again, flag false.
        /// </summary>
        public void CreatingSorting()
        {
            // A region change always resets to the full list, even if the uncaught-only view was
            // on.
            if ((lastRegion != currentRegion) || alreadyChecked)                                 // Falls Sortierung schon getan oder einfach neu -> sortieren
            {
                // Eine gewünschte Region auswählen ...
                if (currentRegion == PokeSharpDex.Properties.Resources.nationalDex)
                {
                    // Records whose number for the chosen dex is 0 are left out, so 0 marks an
                    // entry absent from that regional dex; each branch follows this pattern with
                    // its own field.
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.nationalDex select o).Where(o => o.nationalDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.kantoDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.kantoDex select o).Where(o => o.kantoDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.johtoDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.johtoDex select o).Where(o => o.johtoDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.hoennDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.hoennDex select o).Where(o => o.hoennDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.sinnohDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.sinnohDex select o).Where(o => o.sinnohDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.unovaDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.unovaDex select o).Where(o => o.unovaDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.centralKalosDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.centralKalosDex select o).Where(o => o.centralKalosDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.coastalKalosDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.coastalKalosDex select o).Where(o => o.coastalKalosDex != 0)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.mountainKalosDex)
                {
                    sortedPokemonInformation = ((from o in pokemonInformation orderby o.mountainKalosDex select o).Where(o => o.mountainKalosDex != 0)).ToList();
                }
                // Set even when no branch matched, so the toggle advances regardless.
                alreadyChecked = false;                                                        // Falls Abfrage schon einmal getroffen wurde -> Reset
            }
            else
            {
                if (currentRegion == PokeSharpDex.Properties.Resources.nationalDex)
                {
                    // Same per-region ordering and exclusion as above, with entries already marked
                    // caught removed as well.
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.nationalDex select o).Where(o => o.nationalDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.kantoDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.kantoDex select o).Where(o => o.kantoDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.johtoDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.johtoDex select o).Where(o => o.johtoDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.hoennDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.hoennDex select o).Where(o => o.hoennDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.sinnohDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.sinnohDex select o).Where(o => o.sinnohDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.unovaDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.unovaDex select o).Where(o => o.unovaDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.centralKalosDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.centralKalosDex select o).Where(o => o.centralKalosDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.coastalKalosDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.coastalKalosDex select o).Where(o => o.coastalKalosDex != 0)).Where(o => !o.caught)).ToList();
                }
                else if (currentRegion == PokeSharpDex.Properties.Resources.mountainKalosDex)
                {
                    sortedPokemonInformation = (((from o in pokemonInformation orderby o.mountainKalosDex select o).Where(o => o.mountainKalosDex != 0)).Where(o => !o.caught)).ToList();
                }
                // Marks the uncaught-only view, so the next call with the same region shows the
                // full list again.
                alreadyChecked = true;
            }
        }
           // Hierdurch können LINK Informationen hinzugefügt werden
        public void AddLink()
        {
            // The raw line count, blank lines included, is used for the limit below.
            string[] readLines = File.ReadAllLines("Resources\\PokemonTextfiles\\pokemonLink.txt");

            // Adding is refused once the file holds exactly 30 lines.
            if (readLines.Count() == 30)
            {
                MessageBox.Show(PokeSharpDex.Properties.Resources.addLinkMessage);
            }
            else
            {
                // InputBox returns an empty string when the dialog is cancelled, which the next
                // check treats as nothing to add.
                string newLine = Microsoft.VisualBasic.Interaction.InputBox(PokeSharpDex.Properties.Resources.linkInputPrompt, PokeSharpDex.Properties.Resources.addLinkInputTitle, null, -1, -1);

                if (newLine != "")
                {
                    // The newline goes before the text so the entry starts on its own line; if the
                    // file already ends with a newline this leaves a blank line, which FillLinks
                    // skips.
                    File.AppendAllText("Resources\\PokemonTextfiles\\pokemonLink.txt", Environment.NewLine + newLine);
                    // Rereads the file and replaces pokeLink so the new entry appears.
                    FillLinks();
                }
            }
        }

        public void RemoveLink()                                                    // Und entfernt
        {
            // An empty file gives zero lines; a file holding only blank lines does not count as
            // empty here.
            string[] readLines = File.ReadAllLines("Resources\\PokemonTextfiles\\pokemonLink.txt");

            if (readLines.Count() == 0)
            {
                MessageBox.Show(PokeSharpDex.Properties.Resources.removeLinkMessage);
            }
            else
            {
                string newLine = Microsoft.VisualBasic.Interaction.InputBox(PokeSharpDex.Properties.Resources.linkInputPrompt, PokeSharpDex.Properties.Resources.removeLinkInputTitle, null, -1, -1);

                // A cancelled dialog returns an empty string and leaves the file untouched.
                if (newLine != "")
                {
                    // The comparison is exact and case-sensitive, and every line equal to the
                    // input is removed, so duplicates go together; text that matches nothing
                    // rewrites the file unchanged.
                    IEnumerable<string> allLinkLines = from line in readLines
                                                       where (!line.Equals(newLine))
                                                       select line;

                    // Overwrites the whole link file with the remaining lines.
                    File.WriteAllLines("Resources\\PokemonTextfiles\\pokemonLink.txt", allLinkLines);

                    FillLinks();
                }
            }            
        }

        /// <summary>
        /// Meant to be called after FillData, since it reads the flag and region that call just
        /// set.
        /// </summary>
        public string SetTitle()
            {
                // True here means CreatingSorting has just produced the uncaught-only list.
                if (alreadyChecked)                               // Falls 'alreadyChecked'
                {
                    return lastRegion + PokeSharpDex.Properties.Resources.notCaught;    // wird am Ende ' - not caught only' angehängt
                }
                else
                {
                    return lastRegion;
                }
            }

        /// <summary>
        /// Saves the caught value currently held by the clicked display item back into the data
        /// file.
        /// </summary>
        private void ExecutePokemonChecked(PokeDisplay pokeDisplay)                  // Für Klick dazu
        {
            string[] readInformation = File.ReadAllLines("Resources\\PokemonTextfiles\\pokemonList.txt");
            // Finds the record by national number; if none matches, the index below throws.
            writePokemonInformation = pokemonInformation.Where(o => o.nationalDex == pokeDisplay.PokemonNumber).ToList();

            // Assumes the file is ordered by national number with no gaps, so the entry numbered N
            // sits at index N - 1, e.g. number 25 at index 24; the line is rebuilt from the stored
            // record with only the caught field taken from the display item.
            readInformation[writePokemonInformation[0].nationalDex - 1] = writePokemonInformation[0].nationalDex.ToString() + "\t" + writePokemonInformation[0].kantoDex.ToString() + "\t" + writePokemonInformation[0].johtoDex.ToString() +
                                                                    "\t" + writePokemonInformation[0].hoennDex.ToString() + "\t" + writePokemonInformation[0].sinnohDex.ToString() + "\t" + writePokemonInformation[0].unovaDex.ToString() +
                                                                    "\t" + writePokemonInformation[0].centralKalosDex.ToString() + "\t" + writePokemonInformation[0].coastalKalosDex.ToString() +
                                                                    "\t" + writePokemonInformation[0].mountainKalosDex.ToString() + "\t" + writePokemonInformation[0].nameEng + "\t" +
                                                                    writePokemonInformation[0].nameGer + "\t" + pokeDisplay.PokemonCaught.ToString();

            // The whole file is rewritten with the changed line in place.
            File.WriteAllLines("Resources\\PokemonTextfiles\\pokemonList.txt", readInformation);

            // Reloads the records so later sorting sees the new caught value; the displayed
            // collection is not rebuilt here.
            FillLists();
        }

        private void ExecutePokemonLink(PokeLink pokeLink)                                                                 // Easy für Links     
        {
            // Hands the stored text to the shell, which opens it with the default handler, such as
            // a browser for a web address.
            Process.Start(pokeLink.pokemonLink);
        }

        private void ExecuteImageClicked(PokeDisplay pokeDisplay)                                                         // Easy zu Bulbapedia
        {
            // Uses the same en-US test as FillData, so the page chosen matches the name shown
            // first.
            if (Thread.CurrentThread.CurrentUICulture.Name.Equals("en-US"))
            {
                // The English name shown first is appended to a wiki address, so the page depends
                // on that name matching the wiki's page title.
                Process.Start("http://bulbapedia.bulbagarden.net/wiki/" + pokeDisplay.PokemonNameFirst);
            }
            else
            {
                // D3 pads the national number to three digits, e.g. 7 becomes 007, to form the
                // German site's page name.
                Process.Start("http://www.bisafans.de/pokedex/" + pokeDisplay.PokemonNumber.ToString("D3") + ".shtml");
            }
        }
    }
}
