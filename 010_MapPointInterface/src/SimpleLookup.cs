/*
 * Reverse-geocodes one coordinate by centring the map on it, turning it into screen coordinates,
 * and returning the first street address among the objects MapPoint reports at that pixel, or
 * null.
 */
using System.Linq;
using MapPoint;

namespace MapPointInterface
{
    class SimpleLookup
    {
        public static MapPoint.StreetAddress FindAddressSimple(Map map, LatLng latlng)
        {
            var location = map.GetLocation(latlng.Lat, latlng.Lon, 1);
            // Centring first keeps the point on screen before it is converted to pixels; this
            // moves the caller's map view as a side effect.
            map.Location = location;
            var locx = map.LocationToX(location);
            var locy = map.LocationToY(location);
            var res = map.ObjectsFromPoint(locx, locy);

            if (res != null)
            {
                return res.OfType<Location>()
                    .Where(o => o.StreetAddress != null).Select(o => o.StreetAddress)
                    .FirstOrDefault();
            }
            else { return null; }
        }
    }
}
