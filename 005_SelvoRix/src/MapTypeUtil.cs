/*
 * Maps each map type setting to the GMap.NET provider that serves its tiles, so a map control can
 * be pointed at the chosen type. Each listed case returns the provider's shared Instance rather
 * than building a new one.
 */
using System;
using GMap.NET.MapProviders;

namespace SelvoRix
{
    public static class MapTypeUtil
    {
        /// <summary>
        /// The GMap.NET provider of the map type's tiles.
        /// </summary>
        public static GMapProvider GetMapProviderFor(MapType mapType)
        {
            switch (mapType)
            {
                case MapType.Google_Satellite: return GoogleSatelliteMapProvider.Instance;
                case MapType.Google_Map: return GoogleMapProvider.Instance;
                case MapType.Google_Hybrid: return GoogleHybridMapProvider.Instance;
                case MapType.Google_Terrain: return GoogleTerrainMapProvider.Instance;
                case MapType.Yahoo_Satellite: return YahooSatelliteMapProvider.Instance;
                case MapType.Yahoo_Map: return YahooMapProvider.Instance;
                case MapType.Yahoo_Hybrid: return YahooHybridMapProvider.Instance;
                case MapType.Bing_Satellite: return BingSatelliteMapProvider.Instance;
                case MapType.Bing_Map: return BingMapProvider.Instance;
                case MapType.Bing_Hybrid: return BingHybridMapProvider.Instance;
                case MapType.OpenStreet_Map: return OpenStreetMapProvider.Instance;
                // The offline map's tiles are not on this machine.
                case MapType.TaxoNavTMC: return GMapProviders.EmptyProvider;
            }
            // Reached only by a value that no case above handles, such as an integer cast to
            // MapType that names no member; the message carries that value.
            throw new ArgumentException("Unhandled map type " + mapType);
        }
    }
}
