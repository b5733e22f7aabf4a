/*
 * Holds one address as a longitude/latitude pair plus text parts, with helpers that build it from
 * a comma-separated line, copy it and format it. FromCsv does not throw on bad input: a failure
 * leaves the object partly filled with IsValid set to false, so callers must check that flag. The
 * title-case and full-address properties are recomputed from the stored fields on every read.
 */
using GeoAddressStore.Zipcodes;
using System;
using System.Globalization;

namespace GeoAddressStore.Addresses
{
    public class AddressLocation
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public string StreetNumber { get; set; } = "";
        public string StreetName { get; set; } = "";
        /// <summary>
        /// ToTitleCase leaves all-uppercase words unchanged, so the name is lowercased first; e.g.
        /// "MAIN ST" becomes "main st" and then "Main St".
        /// </summary>
        public string StreetNameTitleCase { get { return (new CultureInfo("en-US", false)).TextInfo.ToTitleCase(this.StreetName.ToLower()); } }
        public string Unit { get; set; } = "";
        public string City { get; set; } = "";
        /// <summary>
        /// Same lowercasing step as StreetNameTitleCase, e.g. "NEW YORK" gives "New York".
        /// </summary>
        public string CityTitleCase { get { return (new CultureInfo("en-US", false)).TextInfo.ToTitleCase(this.City.ToLower()); } }
        public string State { get; set; } = "";
        public string PostCode { get; set; } = "";
        public string Country { get; set; } = "UnitedStates";
        /// <summary>
        /// Starts true; in this class only FromCsv clears it, after a failed parse.
        /// </summary>
        public bool IsValid { get; set; } = true;
        /// <summary>
        /// Unit and City get their separators only when non-empty, but State and PostCode are
        /// always appended. Example: "12", "Oak Ave", no unit, "Springfield", "IL", "62701" gives
        /// "12 Oak Ave, Springfield, IL 62701"; with an empty City it gives "12 Oak Ave, IL 62701".
        /// </summary>
        public string FullAddressQuick
        {
            get
            {
                string cityAdj = "";
                string unitAdj = "";
                if (!String.IsNullOrEmpty(this.Unit))
                {
                    unitAdj = " " + this.Unit;
                }
                if (!String.IsNullOrEmpty(this.City))
                {
                    cityAdj = ", " + this.City;
                }
                return $"{this.StreetNumber} {this.StreetName}{unitAdj}{cityAdj}, {this.State} {this.PostCode}";
            }
        }
        /// <summary>
        /// Expects at least ten comma-separated fields: longitude in column 2, latitude in column 3
        /// and address parts in columns 4 to 9, with columns 0 and 1 ignored. The split ignores
        /// quotes, so a comma inside a value shifts every later column.
        /// </summary>
        public static AddressLocation FromCsv(string csvLine)
        {
            AddressLocation wrkAddress = new AddressLocation();
            try
            {
                string[] values = csvLine.Split(',');
                // Parsing with the invariant culture makes '.' the decimal point under any current
                // culture; both values are parsed before either is assigned, so a bad number
                // leaves both coordinates at 0.
                double wrkLongitude = Convert.ToDouble(values[2], CultureInfo.InvariantCulture);
                double wrkLatitude = Convert.ToDouble(values[3], CultureInfo.InvariantCulture);
                wrkAddress.Longitude = wrkLongitude;
                wrkAddress.Latitude = wrkLatitude;
                wrkAddress.StreetNumber = values[4];
                wrkAddress.StreetName = values[5];
                wrkAddress.Unit = values[6];
                wrkAddress.City = values[7];
                wrkAddress.State = values[8];
                wrkAddress.PostCode = values[9];
            }
            catch
            {
                // A short line, an unparsable number or a null line all end here; fields assigned
                // before the failure keep their values.
                wrkAddress.IsValid = false;
            }

            return wrkAddress;
        }

        /// <summary>
        /// Builds a new instance carrying the coordinates and the six address text fields.
        /// </summary>
        public AddressLocation Copy()
        {
            return new AddressLocation
            {
                Longitude = this.Longitude,
                Latitude = this.Latitude,
                StreetNumber = this.StreetNumber,
                StreetName = this.StreetName,
                Unit = this.Unit,
                City = this.City,
                State = this.State,
                PostCode = this.PostCode
            };
        }

    }
}
