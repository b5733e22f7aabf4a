using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// The colour palettes of the programs' windows.
    /// </summary>
    public static class ObleRoPalettes
    {
        /// <summary>
        /// Whether the windows use a dark palette; they use the default, light one.
        /// </summary>
        public static bool IsDarkPalette
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the windows use the default palette, which they do.
        /// </summary>
        public static bool IsDefaultPalette
        {
            get { return true; }
        }

        /// <summary>
        /// The palettes to choose from, by name and description: the default one only.
        /// </summary>
        public static List<Tuple<string, string>> getAllPalettesAsTuples()
        {
            return new List<Tuple<string, string>> { Tuple.Create("Default", "Default") };
        }

        public static string GetCurrentPaletteName()
        {
            return "Default";
        }
    }
}
