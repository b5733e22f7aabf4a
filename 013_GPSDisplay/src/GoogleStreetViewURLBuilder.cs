/*
 * Builds a Street View map link from a position and view settings: callers set the public
 * properties, then read URL, which formats each number and joins the parts into one query string.
 */
using System;
using System.Linq;

namespace GPSDisplay
{
    public class GoogleStreetViewURLBuilder
    {
        private const string BaseURL = @"http://maps.google.com/maps?q=";
        private const string Layer = "layer";   // layer=c 
        private const string LatLng = "cbll";   // cbll=51.5260812,-0.0638076
        private const string StreetViewWindow = "cbp";  // cbp=12,5.416841522789538,"",0,-2.1

        /// <summary>
        /// The defaults put the view at 0,0 with pitch 5 and every other angle 0.
        /// </summary>
        public GoogleStreetViewURLBuilder()
        {
            this.TiltAngle = 0d;
            this.RotationDegrees = 0d;
            this.Lat = 0d;
            this.Lon = 0d;
            this.Layers = "c";       // default for now
            this.Pitch = 5d;
            this.ZoomLevel = 0d;
        }

        public string Layers { get; set; }

        public double Lat { get; set; }

        public double Lon { get; set; }
        public double RotationDegrees { get; set; }
        public double TiltAngle { get; set; }
        public double ZoomLevel { get; set; }
        public double Pitch { get; set; }

        public StreetViewType StreetViewType { get; set; }

        public string URL // in the form of "http://maps.google.com/maps?q=&layer=c&cbll=51.5260812,-0.0638076&cbp=12,5.416841522789538,,0,-2.1"
        {
            get
            {
                // ToString follows the current culture, so under a comma-decimal culture 51,526 is
                // turned into 51.526 here.
                string _lat = Lat.ToString().Replace(',', '.');
                string _lon = Lon.ToString().Replace(',', '.');

                string layer = $"{Layer}=c";
                string latLon = $"{LatLng}={_lat},{_lon}";
                // The cbp values go in the order type, rotation, tilt, zoom and pitch, each with
                // the same comma-to-dot swap, so the only commas left are the separators.
                string window = $"{StreetViewWindow}={string.Join(",", StreetViewType.ToString(), RotationDegrees.ToString().Replace(',', '.'), TiltAngle.ToString().Replace(',', '.'), ZoomLevel.ToString().Replace(',', '.'), Pitch.ToString().Replace(',', '.'))}";
                // Joining with & right after BaseURL leaves q empty, giving q=&layer=c&cbll=…, as
                // in the sample above.
                string url = string.Join("&", BaseURL, layer, latLon, window);
                return url;
            }
        }
    }
}
