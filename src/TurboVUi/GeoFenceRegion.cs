namespace TurboVUi
{
    /// <summary>
    /// Where a geofence condition was met: its first corner, in degrees.
    /// </summary>
    public class GeoFenceRegion
    {
        public double Lat1;
        public double Lng1;
    }
}
