/*
 * Plain data holders: a polygon keeps its vertices as a public, initially empty list of
 * latitude/longitude pairs.
 */
using System.Collections.Generic;

namespace GPSHandler
{
    public class GeoPolygon
    {
        public List<GeoLocation> Points;

        public GeoPolygon()
        {
            Points = new List<GeoLocation>();
        }
    }
    public class GeoLocation
    {
        public double Lat;
        public double Lon;

        public GeoLocation()
        {

        }
    }
}
