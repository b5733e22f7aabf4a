/*
 * Reads and repairs GMap.NET tile cache databases stored in SQLite. A static constructor builds
 * two lookup tables once per process. legacyToCurrent maps old provider IDs to the providers'
 * current DbId values. mapTypeIDMap maps both old and current IDs to MapType. UpgradeDatabase uses
 * the first table to rewrite the type column of the Tiles table, then uses the second to delete
 * rows of unknown type. RunQuery reads the same table to report the zoom range, the map types
 * present and the geographic bounds of the lowest zoom level, turning tile indices into latitude
 * and longitude through a Mercator projection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using SelvoRix;
using System.Data.SQLite;
using System.Data.Common;

namespace GPSHandler
{
    /// <summary>
    /// Class used to parse the Google Cache Databases
    /// </summary>
    public class GMapQuery
    {
        /// <summary>
        /// Keys are provider IDs written by older caches; values are the current DbId of the
        /// matching provider, read from each provider singleton when the class is first used.
        /// </summary>
        private static readonly Dictionary<int, int> legacyToCurrent;

        /// <summary>
        /// Provider.Type to MapType
        /// </summary>
        private static readonly Dictionary<int, MapType> mapTypeIDMap;

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every legacy ID must differ from the others
        /// and from every current DbId. A clash here makes the type initializer fail, and every
        /// later use of GMapQuery then throws TypeInitializationException.
        /// </summary>
        static GMapQuery()
        {
            mapTypeIDMap = new Dictionary<int, MapType>();
            legacyToCurrent = new Dictionary<int, int>();

            // These are the values older caches stored in the type column; UpgradeDatabase writes
            // them straight into SQL text.
            int LEGACY_GoogleMapProvider = 1;
            int LEGACY_GoogleSatelliteMapProvider = 4;
            int LEGACY_GoogleTerrainMapProvider = 16;
            int LEGACY_GoogleHybridMapProvider = 20;

            int LEGACY_BingMapProvider = 444;
            int LEGACY_BingSatelliteMapProvider = 555;
            int LEGACY_BingHybridMapProvider = 666;

            int LEGACY_OpenStreetMapProvider = 32;
            int LEGACY_YahooMapProvider = 64;
            int LEGACY_YahooSatelliteMapProvider = 128;
            int LEGACY_YahooHybridMapProvider = 333;


            legacyToCurrent.Add(LEGACY_GoogleMapProvider, GoogleMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_GoogleSatelliteMapProvider, GoogleSatelliteMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_GoogleTerrainMapProvider, GoogleTerrainMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_GoogleHybridMapProvider, GoogleHybridMapProvider.Instance.DbId);

            legacyToCurrent.Add(LEGACY_BingMapProvider, BingMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_BingSatelliteMapProvider, BingSatelliteMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_BingHybridMapProvider, BingHybridMapProvider.Instance.DbId);

            legacyToCurrent.Add(LEGACY_OpenStreetMapProvider, OpenStreetMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_YahooMapProvider, YahooMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_YahooSatelliteMapProvider, YahooSatelliteMapProvider.Instance.DbId);
            legacyToCurrent.Add(LEGACY_YahooHybridMapProvider, YahooHybridMapProvider.Instance.DbId);

            // Legacy IDs stay in mapTypeIDMap as well, so RunQuery can name map types in a cache
            // that was never upgraded, and the delete in UpgradeDatabase keeps such rows.
            mapTypeIDMap.Add(LEGACY_GoogleMapProvider, MapType.Google_Map);
            mapTypeIDMap.Add(LEGACY_GoogleSatelliteMapProvider, MapType.Google_Satellite);
            mapTypeIDMap.Add(LEGACY_GoogleTerrainMapProvider, MapType.Google_Terrain);
            mapTypeIDMap.Add(LEGACY_GoogleHybridMapProvider, MapType.Google_Hybrid);
            mapTypeIDMap.Add(LEGACY_BingMapProvider, MapType.Bing_Map);
            mapTypeIDMap.Add(LEGACY_BingSatelliteMapProvider, MapType.Bing_Satellite);
            mapTypeIDMap.Add(LEGACY_BingHybridMapProvider, MapType.Bing_Hybrid);
            mapTypeIDMap.Add(LEGACY_OpenStreetMapProvider, MapType.OpenStreet_Map);
            mapTypeIDMap.Add(LEGACY_YahooMapProvider, MapType.OpenStreet_Map);
            mapTypeIDMap.Add(LEGACY_YahooSatelliteMapProvider, MapType.Yahoo_Satellite);
            mapTypeIDMap.Add(LEGACY_YahooHybridMapProvider, MapType.Yahoo_Hybrid);

            // Current IDs come from the same provider singletons as legacyToCurrent, so every row
            // rewritten by UpgradeDatabase carries a type this map recognises.
            mapTypeIDMap.Add(BingHybridMapProvider.Instance.DbId, MapType.Bing_Hybrid);
            mapTypeIDMap.Add(BingMapProvider.Instance.DbId, MapType.Bing_Map);
            mapTypeIDMap.Add(BingSatelliteMapProvider.Instance.DbId, MapType.Bing_Satellite);
            mapTypeIDMap.Add(GoogleHybridMapProvider.Instance.DbId, MapType.Google_Hybrid);
            mapTypeIDMap.Add(GoogleMapProvider.Instance.DbId, MapType.Google_Map);
            mapTypeIDMap.Add(GoogleSatelliteMapProvider.Instance.DbId, MapType.Google_Satellite);
            mapTypeIDMap.Add(GoogleTerrainMapProvider.Instance.DbId, MapType.Google_Terrain);
            mapTypeIDMap.Add(OpenStreetMapProvider.Instance.DbId, MapType.OpenStreet_Map);
            mapTypeIDMap.Add(YahooHybridMapProvider.Instance.DbId, MapType.Yahoo_Hybrid);
            mapTypeIDMap.Add(YahooMapProvider.Instance.DbId, MapType.Yahoo_Map);
            mapTypeIDMap.Add(YahooSatelliteMapProvider.Instance.DbId, MapType.Yahoo_Satellite);
        }


        /// <summary>
        /// RunQuery and UpgradeDatabase each take their own database path and do not read this
        /// field.
        /// </summary>
        private String path;

        /// <summary>
        /// File path of the cache to parse
        /// </summary>
        public String Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Simple constructor
        /// </summary>
        /// <param name="path">File path of the cache to parse</param>
        public GMapQuery(String path)
        {
            this.Path = path;
        }

        /// <summary>
        /// Upgrades the given database to work with the current version of GMap.net
        /// </summary>
        /// <param name="dbPath">File path of the database to upgrade</param>
        public static bool UpgradeDatabase(string dbPath)
        {
            // Any exception inside the try, such as a missing file or a missing Tiles table, turns
            // this to false; the caller gets no count of changed rows.
            bool retGood = true;

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection())
                {
                    string tilesTableName = "Tiles";
                    string typeColName = "type";

                    // The quotes keep a path with spaces as one value; FailIfMissing=True makes
                    // Open throw on a missing file instead of creating an empty database.
                    conn.ConnectionString = string.Format("Data Source=\"{0}\";FailIfMissing=True;Page Size=32768", dbPath);
                    conn.Open();

                    // Sums the ExecuteNonQuery results of the updates and the delete; the method's
                    // return value does not include it.
                    int numModified = 0;

                    // using the legacy to current map we can simply do an update
                    // to fix the type
                    // eg.
                    // UPDATE Tiles SET type=0 where type=1;
                    foreach (int legacyKey in legacyToCurrent.Keys)
                    {
                        // One UPDATE runs per legacy key; for example, rows with type 4 receive
                        // GoogleSatelliteMapProvider's DbId. The WHERE matches only the legacy
                        // value, so rows already on a current ID are untouched.
                        int currentVal = legacyToCurrent[legacyKey];
                        // The statements run one by one with no explicit transaction, so each
                        // commits on its own and a failure partway leaves the earlier updates
                        // applied.
                        string sqlCommand = "UPDATE " + tilesTableName + " SET " + typeColName + "=" + currentVal + " where " + typeColName + "=" + legacyKey + ";";

                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            command.CommandText = sqlCommand;

                            int retVal = command.ExecuteNonQuery();
                            numModified += retVal;
                        }
                    }

                    // now that we have upgraded the database, remove all rows with a type that is not a known map type
                    List<string> notEqualConstraints = new List<string>();

                    // The delete runs after the updates so that converted rows already carry a
                    // current ID and survive; each known key, legacy or current, adds one
                    // "type!=N" term.
                    foreach (int mapTypeKeys in mapTypeIDMap.Keys)
                    {
                        notEqualConstraints.Add(typeColName + "!=" + mapTypeKeys);
                    }



                    // The terms are joined with AND, giving for example "DELETE from Tiles where
                    // type!=1 AND type!=4 AND ...;". A row is removed only when its type equals
                    // none of the keys; a NULL type makes every comparison NULL, so such rows
                    // stay.
                    StringBuilder deleteCommand = new StringBuilder();

                    deleteCommand.Append("DELETE from " + tilesTableName + " where ");
                    deleteCommand.Append(string.Join(" AND ", notEqualConstraints.ToArray()));
                    deleteCommand.Append(";");

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = deleteCommand.ToString();

                        int deleteResult = command.ExecuteNonQuery();
                        numModified += deleteResult;
                    }
                }
            }

            catch (Exception e)
            {
                // exception occured, return false
                retGood = false;
            }

            return retGood;
        }

        /// <summary>
        /// Runs a inter gmap cache query to pull stats from the cache. This may
        /// return 0 for the stats if the cache doesn't have any
        /// </summary>
        /// <returns>CacheStats Object, null if query failed</returns>
        public GMapCacheStats RunQuery(string dbPath)
        {
            // Reads the database named by the dbPath argument, not by Path; any failure lands in
            // the catch and yields null.
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection())
                {
                    string modifiedConnString = string.Format("Data Source=\"{0}\";FailIfMissing=True;Page Size=32768", dbPath);

                    conn.ConnectionString = modifiedConnString;
                    conn.Open();

                    // for readability
                    string zoomCol = "Zoom";
                    string typeCol = "Type";
                    string xCol = "X";
                    string yCol = "Y";

                    string tilesTable = "Tiles";

                    // min() and max() over an empty table return NULL, which reaches the (long)
                    // cast below as DBNull and throws, so a cache with no tiles returns null
                    // rather than zero stats.
                    string queryMinZoom = string.Format("select min({0}) from {1};", zoomCol, tilesTable);
                    string queryMaxZoom = string.Format("select max({0}) from {1};", zoomCol, tilesTable);
                    string queryDistinctTypes = string.Format("select distinct {0} from {1};", typeCol, tilesTable);

                    // The placeholders are {0}=X, {1}=Y, {2}=table, {3}=zoom column and {4}=zoom
                    // value. The reader below looks up columns by the exact text "min(X)" and so
                    // on, which SQLite uses as the result column name, so rewording these
                    // expressions breaks GetOrdinal.
                    string queryMinXYForZoom = "select min({0}), min({1}), max({0}), max({1}) from {2} where {3}=={4};";


                    int minZoom = 0;
                    int maxZoom = 0;

                    int minTileX = 0;
                    int minTileY = 0;

                    int maxTileX = 0;
                    int maxTileY = 0;

                    List<MapType> typesList = new List<MapType>();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = queryMinZoom;

                        object queryResult = command.ExecuteScalar();
                        queryResult.GetType();

                        // SQLite returns integer values boxed as long, so the value is unboxed to
                        // long before narrowing to int; unboxing straight to int would throw.
                        minZoom = (int)(long)queryResult;
                    }

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = queryMaxZoom;
                        maxZoom = (int)(long)command.ExecuteScalar();
                    }

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = queryDistinctTypes;

                        using (SQLiteDataReader queryReader = command.ExecuteReader())
                        {
                            int typeOrd = queryReader.GetOrdinal(typeCol);

                            while (queryReader.Read())
                            {
                                // Each distinct stored ID is translated. IDs missing from
                                // mapTypeIDMap are only printed to the console and left out. A
                                // cache holding both a legacy and a current ID for one provider
                                // adds that MapType twice.
                                int id = (int) queryReader.GetInt64(typeOrd);

                                if (mapTypeIDMap.ContainsKey(id))
                                {
                                    MapType convertedType = mapTypeIDMap[id];
                                    typesList.Add(convertedType);
                                }
                                else
                                {
                                    System.Console.WriteLine("Unrecognized MapType: " + id);
                                }
                            }
                        }
                    }

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        // Bounds come only from tiles at minZoom; tiles at deeper zoom levels are
                        // not considered.
                        string minMaxXYZoom = string.Format(queryMinXYForZoom, xCol, yCol, tilesTable, zoomCol, minZoom);

                        command.CommandText = minMaxXYZoom;
                        using (SQLiteDataReader queryReader = command.ExecuteReader())
                        {
                            int minXOrd = queryReader.GetOrdinal("min(" + xCol + ")");
                            int maxXOrd = queryReader.GetOrdinal("max(" + xCol + ")");
                            int minYOrd = queryReader.GetOrdinal("min(" + yCol + ")");
                            int maxYOrd = queryReader.GetOrdinal("max(" + yCol + ")");

                            // An aggregate query yields a single row, so the loop body runs once
                            // and leaves the four tile-index extremes at that zoom.
                            while (queryReader.Read())
                            {
                                minTileX = (int)queryReader.GetInt64(minXOrd);
                                maxTileX = (int)queryReader.GetInt64(maxXOrd);
                                minTileY = (int)queryReader.GetInt64(minYOrd);
                                maxTileY = (int)queryReader.GetInt64(maxYOrd);
                            }
                        }
                    }


                    MapType[] types = typesList.ToArray();

                    MercatorProjection proj = new MercatorProjection();

                    // Tile indices go through FromTileXYToPixel and then FromPixelToLatLng at
                    // minZoom; with 256-pixel tiles, tile (3, 5) becomes pixel (768, 1280). Both
                    // corners use the top-left pixel of their tile, so the bottom-right corner is
                    // the north-west corner of the highest tile.
                    GPoint tilePixelTopLeft = new GPoint(minTileX, minTileY);
                    GPoint tilePixelBottomRight = new GPoint(maxTileX, maxTileY);

                    GPoint pTileTopLeft = proj.FromTileXYToPixel(tilePixelTopLeft);
                    GPoint pTileBottomRight = proj.FromTileXYToPixel(tilePixelBottomRight);

                    PointLatLng latlngTopLeft = proj.FromPixelToLatLng(pTileTopLeft, minZoom);
                    PointLatLng latlngBottomRight = proj.FromPixelToLatLng(pTileBottomRight, minZoom);

                    // Arguments run left, top, right, bottom, given as longitude, latitude,
                    // longitude, latitude; pixel Y grows southward, so the top-left tile supplies
                    // the larger latitude.
                    TurboRectLatLng boundsTopLeft = TurboRectLatLng.FromLTRB(latlngTopLeft.Lng, latlngTopLeft.Lat, latlngBottomRight.Lng, latlngBottomRight.Lat);

                    return new GMapCacheStats(types, minZoom, maxZoom, boundsTopLeft);
                }
            }

            catch (Exception e)
            {
                // exception occured, return null
                return null;
            }
        }
    }
}
