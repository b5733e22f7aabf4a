using System;

namespace TurboVUi
{
    /// <summary>
    /// A GPS position in the history: latitude and longitude in degrees, speed, and the street
    /// address found for it.
    /// </summary>
    public class GPSHistoryEventV2 : HistoryEventV2
    {
        public float lat;
        public float lon;
        public float speed;
        public string address;

        public GPSHistoryEventV2()
        {
        }

        public GPSHistoryEventV2(DateTime timestamp, User user, int chan, int zone, float lat, float lon, float speed)
            : base(timestamp, user, chan, zone)
        {
            this.lat = lat;
            this.lon = lon;
            this.speed = speed;
        }
    }
}
