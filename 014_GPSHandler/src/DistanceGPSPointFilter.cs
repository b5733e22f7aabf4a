/*
 * Decides whether to discard a GPS point from its speed alone. A point moving slower than 1 mph,
 * such as 0.5 mph, is discarded.
 */
using GPSHandler;
using SelvoRix;

namespace GPSHandler
{
    public class DistanceGPSPointFilter : IGPSPointFilter
    {
        private readonly double kmRadius;

        public DistanceGPSPointFilter(double kmRadius)
        {
            this.kmRadius = kmRadius;
        }

        /// <summary>
        /// For example, 3280.84 feet gives 1 km, and 1640.42 feet gives 0.5 km.
        /// </summary>
        public static double FeetToKilometers(double feet)
        {
            double FT_PER_KM = 3280.84;
            double kmValue = feet / FT_PER_KM;
            return kmValue;
        }

        public bool DiscardPoint(double lastLat, double lastLng, double lat, double lng, double speedMPH)
        {
            return speedMPH < 1;
        }
    }
}
