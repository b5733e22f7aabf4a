/*
 * Resolves routes by asking GMap.NET's Google provider for a path between two points, using the
 * avoid-highways, walking-mode and zoom values held in the properties.
 */
using GMap.NET;
using GMap.NET.MapProviders;

namespace GPSHandler
{
    public class GoogleRouteResolver : IGPSRouteResolver
    {
        public GoogleRouteResolver()
        {
            AvoidHighways = false;
            WalkingMode = false;

            // max zoom level for this
            Zoom = 20;
        }

        public MapRoute ResolveRoute(PointLatLng start, PointLatLng end)
        {
            // Turns off GMap.NET's route cache globally before every request, so each call fetches
            // a new route.
            GMaps.Instance.UseRouteCache = false;

            return GoogleMapProvider.Instance.GetRoute(start, end, AvoidHighways, WalkingMode, Zoom);
        }

        public bool AvoidHighways { get; set; }
        public bool WalkingMode { get; set; }
        public int Zoom { get; set; }

    }
}
