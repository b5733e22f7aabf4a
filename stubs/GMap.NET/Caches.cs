// Stand-in for GMap.NET's tile caches and manager (the tile and route servers are not here): no tile is stored, cache operations do nothing.
using System;

namespace GMap.NET
{
    /// <summary>
    /// The shared map manager: access mode, route cache switch and the tile caches.
    /// </summary>
    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        private GMaps()
        {
        }

        public AccessMode Mode { get; set; } = AccessMode.ServerAndCache;
        public bool UseRouteCache { get; set; } = true;
        public MemoryCache MemoryCache { get; } = new MemoryCache();
        public PureImageCache PrimaryCache { get; set; } = new PureImageCache();
        public PureImageCache SecondaryCache { get; set; } = new PureImageCache();

        /// <summary>
        /// Imports the tiles of a GMDB database file. There is no tile store here, so nothing is
        /// imported and the result is false.
        /// </summary>
        public bool ImportFromGMDB(string file)
        {
            return false;
        }
    }

    /// <summary>
    /// The in-memory tile cache. It holds no tiles.
    /// </summary>
    public class MemoryCache
    {
        public void Clear()
        {
        }
    }

    /// <summary>
    /// A tile cache database. It holds no tiles.
    /// </summary>
    public class PureImageCache
    {
        /// <summary>
        /// Deletes tiles older than date (of the given provider DbId, or all when null) and gives
        /// the number deleted: always 0 here.
        /// </summary>
        public int DeleteOlderThan(DateTime date, int? type)
        {
            return 0;
        }
    }
}
