/*
 * Builds a tile cache in the old layout with raw SQL and runs GMapQuery.UpgradeDatabase on it. It
 * then reads the Type column back to see the old type numbers replaced by the providers' DbId
 * values and the unknown row dropped. GMapQuery.RunQuery then reports the map types and zoom range
 * from the upgraded file.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using GMap.NET.MapProviders;
using GPSHandler;
using SelvoRix;
using Xunit;

namespace Tests.GPSHandler
{
    /// <summary>
    /// The offline map's tile cache: a GMDB SQLite file as an older GMap.NET wrote it.
    /// </summary>
    public class TileCacheTests
    {
        [Fact]
        public void AnOldTileCacheIsUpgradedAndItsZoomLevelsAndMapTypesAreFound()
        {
            // A fresh file name in the temporary folder, so no earlier cache is opened.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".gmdb");
            try
            {
                using (SQLiteConnection db = new SQLiteConnection("Data Source=" + path))
                {
                    db.Open();
                    using (SQLiteCommand command = db.CreateCommand())
                    {
                        // Google map tiles (old type 1) at zoom 10 and 11, Bing (old 444) at 12, and an unknown type.
                        command.CommandText = "CREATE TABLE Tiles (id INTEGER PRIMARY KEY, X INTEGER, Y INTEGER, Zoom INTEGER, Type INTEGER);"
                            + "INSERT INTO Tiles (X, Y, Zoom, Type) VALUES (270, 390, 10, 1), (271, 391, 10, 1), (541, 781, 11, 1), (1083, 1563, 12, 444), (5, 5, 12, 999);";
                        command.ExecuteNonQuery();
                    }
                }

                // The connection above is closed before the upgrade opens the file itself.
                Assert.True(GMapQuery.UpgradeDatabase(path));
                List<long> types = new List<long>();
                using (SQLiteConnection db = new SQLiteConnection("Data Source=" + path))
                {
                    db.Open();
                    using (SQLiteCommand command = new SQLiteCommand("SELECT Type FROM Tiles ORDER BY id", db))
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            types.Add(reader.GetInt64(0));
                        }
                    }
                }
                int google = GoogleMapProvider.Instance.DbId;
                // Five rows went in and four come back: the row of unknown type 999 is gone, and
                // the others carry the providers' current ids in their old order.
                Assert.Equal(new long[] { google, google, google, BingMapProvider.Instance.DbId }, types);

                GMapCacheStats stats = new GMapQuery(path).RunQuery(path);
                // The type list has no fixed order, so it is sorted by name before comparing.
                Assert.Equal(new[] { MapType.Bing_Map, MapType.Google_Map }, stats.MapTypes.OrderBy(t => t.ToString()).ToArray());
                Assert.Equal(10, stats.MinZoom);
                // Zoom runs from 10 (Google's first tiles) to 12 (Bing's tile).
                Assert.Equal(12, stats.MaxZoom);
            }
            finally
            {
                // Pooled connections can keep the file open, so the pools are cleared before it is
                // deleted.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }
    }
}
