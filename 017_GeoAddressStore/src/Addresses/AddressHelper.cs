using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAddressStore.Addresses
{
    public static class AddressHelper
    {
        private static readonly HashSet<string> Directions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "N", "S", "E", "W", "NE", "NW", "SE", "SW", "North", "South", "East", "West", "Northeast", "Northwest", "Southeast", "Southwest"
        };

        private static readonly HashSet<string> StreetTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "St", "Street", "Ave", "Av", "Avenue", "Rd", "Road", "Dr", "Drive", "Blvd", "Boulevard", "Ln", "Lane", "Ct", "Court",
            "Pl", "Place", "Way", "Pkwy", "Parkway", "Hwy", "Highway", "Cir", "Circle", "Ter", "Terrace", "Trl", "Trail", "Sq", "Square"
        };

        private static readonly HashSet<string> Units = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Apt", "Unit", "Ste", "Suite" };

        /// <summary>
        /// The part of a street address that a stored street name must contain, whatever its
        /// abbreviations: the street without its house number, unit, leading direction and trailing
        /// street type or direction. "123 N. Main St Apt 4" gives "Main"; a name made only of such
        /// words keeps its first ("100 North St" gives "North").
        /// </summary>
        public static string GetImportantPartOfAddress(string street)
        {
            List<string> words = street.Replace('.', ' ').Replace(',', ' ').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count > 0 && words[0].All(char.IsDigit))
                words.RemoveAt(0);
            int unit = words.FindIndex(w => Units.Contains(w) || w.StartsWith("#"));
            if (unit >= 0)
                words.RemoveRange(unit, words.Count - unit);
            while (words.Count > 1 && (StreetTypes.Contains(words[words.Count - 1]) || Directions.Contains(words[words.Count - 1])))
                words.RemoveAt(words.Count - 1);
            while (words.Count > 1 && Directions.Contains(words[0]))
                words.RemoveAt(0);
            return string.Join(" ", words);
        }
    }
}
