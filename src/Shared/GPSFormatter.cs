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
            return lat.ToString("0.00000", CultureInfo.InvariantCulture) + ", " + lng.ToString("0.00000", CultureInfo.InvariantCulture);
        }
    }
}
