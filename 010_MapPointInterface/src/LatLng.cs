/*
 * Immutable latitude/longitude pair whose values are fixed by the constructor.
 */
namespace MapPointInterface {
    public class LatLng {
        public double Lat { get; private set; }
        public double Lon { get; private set; }
        public LatLng(double lat, double lon) {
            Lat = lat;
            Lon = lon;
        }
    }
}
