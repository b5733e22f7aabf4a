/*
 * Resolves a route as the straight two-point line from start to end, with an empty name and no
 * lookup.
 */
using GMap.NET;
using GMap.NET.MapProviders;

namespace GPSHandler
{
    public class NullRouteResolver : IGPSRouteResolver
    {
        public MapRoute ResolveRoute(PointLatLng start, PointLatLng end)
        {
            return new MapRoute(new PointLatLng[] { start, end }, "");
        }
    }
}
