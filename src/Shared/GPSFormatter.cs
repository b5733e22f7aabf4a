using System.Globalization;

namespace Shared
{
    public static class GPSFormatter
    {
        /// <summary>
        /// Latitude and longitude in degrees with five decimals, e.g. "39.10000, -84.51000".
        /// </summary>
        public static string FormatGPSCoords(double lat, double lng)
        {
            return FormatGPSValue(lat) + ", " + FormatGPSValue(lng);
        }

        /// <summary>
        /// A latitude or longitude in degrees with five decimals, e.g. "-84.51000".
        /// </summary>
        public static string FormatGPSValue(double value)
        {
            return value.ToString("0.00000", CultureInfo.InvariantCulture);
        }
    }
}
