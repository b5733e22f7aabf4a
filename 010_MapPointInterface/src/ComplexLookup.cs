using System;
using System.Linq;

namespace MapPointInterface
{
    partial class ComplexLookup
    {
        private const double ROAD_SIZE_ERROR = 0.9;
        //note: these numbers are specific to my/our mappoint map zoom level.
        private const double ROAD_HEIGHT_IN_LAT = 0.00018891;
        private const double ROAD_WIDTH_IN_LON = 0.00020889000000000001;

        /// <summary>
        /// Tries the cheapest lookup first, then probes ever wider around the point. Returns the
        /// first address found, or null when none is found or any step throws.
        /// </summary>
        public static MapPoint.StreetAddress ReverseLookupComplex(MapPoint.Map map, LatLng latlng)
        {
            try
            {
                //Approach 0: Simple, if we are lucky.
                var addy = SimpleLookup.FindAddressSimple(map, latlng);
                if (addy != null) { return addy; }

                //Approach 1: Try nearby 4 directions based on with and height of road width (pretty far)
                addy = SearchNearby4Pts(map, latlng);
                if (addy != null) { return addy; }

                //Approach 2a: Get Nearest Road Location
                //     (might be moderately accurate)
                var nearestroadlocation = GetNearestRoadLocation(map, latlng);

                //Approach 2b: Search at the nearest road location.
                addy = SimpleLookup.FindAddressSimple(map, nearestroadlocation);
                if (addy != null) { return addy; }

                //Approach 2c: Search up to 4 points in a single relative direction (where reference point = latlng).
                addy = SearchNearby2Pts(map, nearestroadlocation, latlng);
                if (addy != null) { return addy; }
            }
            catch { }

            // Reached when every approach found nothing or one of them threw.
            return null;
        }

        /// <summary>
        /// The location of the first street MapPoint finds within two road widths of the point, or
        /// the point itself when it finds none.
        /// </summary>
        private static LatLng GetNearestRoadLocation(MapPoint.Map map, LatLng latlng)
        {
            var road = map.GetLocation(latlng.Lat, latlng.Lon, 1).FindNearby(ROAD_WIDTH_IN_LON * 2)
                .OfType<MapPoint.Location>().FirstOrDefault(o => o.StreetAddress != null);
            return road == null ? latlng : new LatLng(road.Latitude, road.Longitude);
        }

        /// <summary>
        /// This sweeps accross four points on the map (2 lefts, 2 rights, 2 sups, 2 downs),
        /// where the points are 1 and 2 roads away from the selection.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static MapPoint.StreetAddress SearchNearby4Pts(MapPoint.Map map, LatLng start)
        {
            const int MAX_POINT_DISTANCE = 2;
            // roadcoefficient runs 1 to 2, giving eight probes: four diagonal corners one road
            // away, then four two roads away. Both lat and lon shift on every probe, so all points
            // are diagonal. At distance 2 the lat offset is 2 × 0.00018891 = 0.00037782.
            for (int z = MAX_POINT_DISTANCE, roadcoefficient = 1; roadcoefficient <= z; roadcoefficient++)
            {
                foreach (double xdir in new[] { -1, 1 })
                {
                    foreach (double ydir in new[] { -1, 1 })
                    {
                        double lat = start.Lat + (ROAD_HEIGHT_IN_LAT * roadcoefficient * ydir);
                        double lon = start.Lon + (ROAD_WIDTH_IN_LON * roadcoefficient * xdir);
                        // Each probe recentres the map, so the map is left at the last point
                        // tried.
                        var addy = SimpleLookup.FindAddressSimple(map, new LatLng(lat, lon));
                        if (addy != null) { return addy; }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This sweeps the road roughly following the direction of a ref.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        private static MapPoint.StreetAddress SearchNearby2Pts(MapPoint.Map map, LatLng start, LatLng refDirection)
        {
            const int MAX_POINT_DISTANCE = 4;

            //compute line from refDirection to start,
            double magnitude = Math.Sqrt(Math.Pow(start.Lat - refDirection.Lat, 2) + Math.Pow(start.Lon - refDirection.Lon, 2));
            // Unit vector pointing from refDirection to start. It is scaled per axis by road
            // height and width below.
            double xdir = (start.Lat - refDirection.Lat) / magnitude;
            double ydir = (start.Lon - refDirection.Lon) / magnitude;

            // Up to eight probes at 1 to 4 road steps. Each step tries back toward the reference
            // point (dir -1) before moving away from it (dir 1).
            for (int roadcoefficient = 1; roadcoefficient <= MAX_POINT_DISTANCE; roadcoefficient++)
            {
                //compute point in the reference direction (and one in exactly the opposite direction)
                foreach (double dir in new[] { -1, 1 })
                {
                    double lat = start.Lat + (xdir * ROAD_HEIGHT_IN_LAT * roadcoefficient * dir);
                    double lon = start.Lon + (ydir * ROAD_WIDTH_IN_LON * roadcoefficient * dir);
                    var addy = SimpleLookup.FindAddressSimple(map, new LatLng(lat, lon));
                    if (addy != null) { return addy; }
                }
            }

            return null;
        }
    }
}
