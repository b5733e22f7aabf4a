/*
 * Holds one zip, city and state row built from a comma-separated line. FromCsv marks the record
 * invalid instead of throwing when a field is missing or empty.
 */
using System;
using System.Linq;

namespace GeoAddressStore.Zipcodes
{
    public class ZipCityStateRecord
    {
        public string Zip { get; set; }

        // We need the title case version of the city due to it listing cities as all upper.
        public string City { get; set; }
        public string CityTitleCase
        {
            // Lowercases, then title-cases with en-US rules, so SPRINGFIELD becomes Springfield; a
            // null City throws.
            get { return new System.Globalization.CultureInfo("en-US", false).TextInfo.ToTitleCase(this.City.ToLower()); }            
        }
        public string State { get; set; }

        /// <summary>
        /// Splits on every comma, with no quote handling, and reads the first three fields, as in
        /// 12345,SPRINGFIELD,IL. A line with fewer than three fields, or a null line, throws inside
        /// and is caught as invalid.
        /// </summary>
        public static ZipCityStateRecord FromCsv(string csvLine)
        {
            ZipCityStateRecord zipCityStateRecord = new ZipCityStateRecord();
            try
            {
                string[] values = csvLine.Split(',');
                zipCityStateRecord.Zip = values[0];
                zipCityStateRecord.City = values[1];
                zipCityStateRecord.State = values[2];
                if ((string.IsNullOrEmpty(zipCityStateRecord.Zip)) || (string.IsNullOrEmpty(zipCityStateRecord.City)) || (string.IsNullOrEmpty(zipCityStateRecord.State)))
                    zipCityStateRecord.IsValid = false;
            }
            catch
            {
                zipCityStateRecord.IsValid = false;
            }
            return zipCityStateRecord;
        }

        public bool IsValid { get; set; } = true;
    }
}
