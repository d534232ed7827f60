/*
 * Plain data holders with public auto-properties and no change notification, so a bound view only
 * shows the values present when it reads them.
 */
namespace PokeSharpDex
{
    public class PokeLink
    {
        public string pokemonLink { get; set; }
    }

    public class PokeDisplay
    {
        public int PokemonNumber { get; set; }
        public string PokemonNameFirst { get; set; }
        public string PokemonNameSecond { get; set; }
        public string PokemonImage { get; set; }
        public bool PokemonCaught { get; set; }
    }

    public class PokeInformation
    {
        /// <summary>
        /// Each regional number is a plain int, so one that is never set reads as 0.
        /// </summary>
        public int nationalDex { get; set; }
        public int kantoDex { get; set; }
        public int johtoDex { get; set; }
        public int hoennDex { get; set; }
        public int sinnohDex { get; set; }
        public int unovaDex { get; set; }
        public int centralKalosDex { get; set; }
        public int coastalKalosDex { get; set; }
        public int mountainKalosDex { get; set; }
        public string nameEng { get; set; }
        public string nameGer { get; set; }
        /// <summary>
        /// caught stays false until it is set.
        /// </summary>
        public bool caught { get; set; }
    }
}
