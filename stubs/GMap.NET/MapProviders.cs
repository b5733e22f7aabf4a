// Stand-in for GMap.NET's map providers (their tile and route servers are not here): named singletons with a DbId; no tiles, GetRoute gives a straight line.
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// A map source: its name, its id in tile cache databases and its projection.
    /// </summary>
    public abstract class GMapProvider
    {
        private static readonly MercatorProjection mercator = new MercatorProjection();

        protected GMapProvider(string name, int dbId)
        {
            Name = name;
            DbId = dbId;
        }

        public string Name { get; }

        /// <summary>
        /// The id under which the provider's tiles are kept in a tile cache database.
        /// </summary>
        public int DbId { get; }

        public MercatorProjection Projection => mercator;

        public override string ToString()
        {
            return Name;
        }
    }

    public static class GMapProviders
    {
        /// <summary>
        /// The provider of no map at all.
        /// </summary>
        public static readonly GMapProvider EmptyProvider = new EmptyProvider();
    }

    internal sealed class EmptyProvider : GMapProvider
    {
        public EmptyProvider() : base("None", 0) { }
    }

    public sealed class GoogleMapProvider : GMapProvider
    {
        public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
        private GoogleMapProvider() : base("GoogleMap", 1001) { }

        /// <summary>
        /// The route from start to end. The route server is not here, so the route is the straight
        /// line from start to end, whatever the options.
        /// </summary>
        public MapRoute GetRoute(PointLatLng start, PointLatLng end, bool avoidHighways, bool walkingMode, int zoom)
        {
            return new MapRoute(new[] { start, end }, "Route");
        }
    }

    public sealed class GoogleSatelliteMapProvider : GMapProvider
    {
        public static readonly GoogleSatelliteMapProvider Instance = new GoogleSatelliteMapProvider();
        private GoogleSatelliteMapProvider() : base("GoogleSatelliteMap", 1002) { }
    }

    public sealed class GoogleTerrainMapProvider : GMapProvider
    {
        public static readonly GoogleTerrainMapProvider Instance = new GoogleTerrainMapProvider();
        private GoogleTerrainMapProvider() : base("GoogleTerrainMap", 1003) { }
    }

    public sealed class GoogleHybridMapProvider : GMapProvider
    {
        public static readonly GoogleHybridMapProvider Instance = new GoogleHybridMapProvider();
        private GoogleHybridMapProvider() : base("GoogleHybridMap", 1004) { }
    }

    public sealed class BingMapProvider : GMapProvider
    {
        public static readonly BingMapProvider Instance = new BingMapProvider();
        private BingMapProvider() : base("BingMap", 1011) { }
    }

    public sealed class BingSatelliteMapProvider : GMapProvider
    {
        public static readonly BingSatelliteMapProvider Instance = new BingSatelliteMapProvider();
        private BingSatelliteMapProvider() : base("BingSatelliteMap", 1012) { }
    }

    public sealed class BingHybridMapProvider : GMapProvider
    {
        public static readonly BingHybridMapProvider Instance = new BingHybridMapProvider();
        private BingHybridMapProvider() : base("BingHybridMap", 1013) { }
    }

    public sealed class OpenStreetMapProvider : GMapProvider
    {
        public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();
        private OpenStreetMapProvider() : base("OpenStreetMap", 1021) { }
    }

    public sealed class YahooMapProvider : GMapProvider
    {
        public static readonly YahooMapProvider Instance = new YahooMapProvider();
        private YahooMapProvider() : base("YahooMap", 1031) { }
    }

    public sealed class YahooSatelliteMapProvider : GMapProvider
    {
        public static readonly YahooSatelliteMapProvider Instance = new YahooSatelliteMapProvider();
        private YahooSatelliteMapProvider() : base("YahooSatelliteMap", 1032) { }
    }

    public sealed class YahooHybridMapProvider : GMapProvider
    {
        public static readonly YahooHybridMapProvider Instance = new YahooHybridMapProvider();
        private YahooHybridMapProvider() : base("YahooHybridMap", 1033) { }
    }
}
