/*
 * Tests the address store against a MongoDB server process that each test instance starts on a
 * loopback port, after writing a password-protected zip of address data into its own temporary
 * folder. MongoDbSetupEngine first takes the archive through licence acceptance in ImportFromFile,
 * and ReloadAllAddressAssets then loads it into a named database. Only after that can
 * GeoSpatialAddresses answer geocoding, reverse geocoding and region queries on it. Dispose kills
 * the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GeoAddressStore;
using GeoAddressStore.Addresses;
using GeoAddressStore.MongoDbObjects;
using ICSharpCode.SharpZipLib.Zip;
using MongoDB.Bson;
using MongoDB.Driver;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace Tests.GeoAddressStore
{
    /// <summary>
    /// The address store on the stand-in MongoDB server, fed a small encrypted archive of a few
    /// Cincinnati streets: parcels 101 and 103 Main St with an address point inside each, parcel
    /// 200 Elm St without one, and an address point 300 Oak St with no parcel.
    /// </summary>
    public class AddressStoreTests : IDisposable
    {
        /// <summary>
        /// The zip's password, the name of the licence entry inside it, and the text that entry
        /// holds.
        /// </summary>
        public const string Password = "s3cret", License = "LICENSE.txt", LicenseText = "Address data: for dispatch use only.";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "geo-" + Guid.NewGuid().ToString("N"));
        private readonly Process server = new Process();
        private readonly int port;
        private readonly string archive;

        public AddressStoreTests()
        {
            Directory.CreateDirectory(folder);
            archive = WriteArchive(folder);
            // Binding to port 0 lets the system pick a free port; the listener is stopped so the
            // server process can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            StartServer(server, port);
        }

        /// <summary>
        /// Starts the stand-in MongoDB server on the port and waits until it listens.
        /// </summary>
        public static void StartServer(Process server, int port)
        {
            string root = typeof(AddressStoreTests).Assembly.Location;
            // The search starts from the test assembly's own path and climbs one folder at a time
            // until a folder holding Dispatch.sln is found.
            while (!File.Exists(Path.Combine(root, "Dispatch.sln")))
                root = Path.GetDirectoryName(root);
            server.StartInfo = new ProcessStartInfo("mono", $"\"{Path.Combine(root, "stubs/MongoServer/bin/Debug/net48/MongoServer.exe")}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true };
            var listening = new ManualResetEventSlim();
            // The server announces it is ready with a line on its standard output that starts
            // "MongoServer listening"; reading that output begins only after Start.
            server.OutputDataReceived += (s, e) => { if (e.Data?.StartsWith("MongoServer listening") == true) listening.Set(); };
            server.Start();
            server.BeginOutputReadLine();
            // Waits at most 30 seconds for that line.
            listening.Wait(30000);
        }

        public void Dispose()
        {
            // The process is killed and waited for before the folder is deleted.
            server.Kill();
            server.WaitForExit();
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnAcceptedArchiveFillsTheCollectionsWithProgressAndClearingEmptiesThem()
        {
            var engine = new MongoDbSetupEngine("127.0.0.1", port, "Job1", Path.Combine(folder, "app"));
            var shown = new List<string>();
            bool accept = false;
            engine.OnAcceptLicenses += (s, e) => { shown.Add(e.LicenseText); e.LicenseAccepted = accept; };
            var progress = new List<float>();
            engine.StatusUpdate += (s, e) => { Assert.False(e.HasError, e.Message); progress.Add(e.PercentComplete); };

            // With the wrong password no licence is shown. With the right one the licence is shown
            // but declined, so nothing is imported.
            engine.ImportFromFile(archive, "wrong", License);
            engine.ImportFromFile(archive, Password, License);
            Assert.Empty(engine.ImportedZipFiles);
            accept = true;
            engine.ImportFromFile(archive, Password, License);
            // Three imports were tried, and only the two with the right password showed the
            // licence.
            Assert.Equal(new[] { LicenseText, LicenseText }, shown);
            // An accepted archive is listed but is not in the database until the reload.
            Assert.False(engine.ImportedZipFiles.Single().IsInMongoDb);

            engine.ReloadAllAddressAssets(Password);
            Assert.True(engine.ImportedZipFiles.Single().IsInMongoDb);
            IMongoDatabase db = new MongoClient($"mongodb://127.0.0.1:{port}").GetDatabase("Job1");
            Func<string, long> count = name => db.GetCollection<BsonDocument>(name).CountDocuments(new BsonDocument());
            // One zipcode row, three address points (101, 103 and 300) and three parcels (P1 to
            // P3).
            Assert.Equal(new long[] { 1, 3, 3 }, new[] { "Zipcodes", "Address", "Parcel" }.Select(count));
            // The server answers $text only with a text index and $near only with a 2dsphere index.
            foreach (string name in new[] { "Zipcodes", "Address", "Parcel" })
                db.GetCollection<BsonDocument>(name).Find(new BsonDocument("$text", new BsonDocument("$search", "main"))).ToList();
            // GeoJSON points take longitude first. The 50 metres around (-84.5098, 39.1003) reach
            // the 101 Main St address point, about 22 metres away, and lie inside parcel P1.
            var near = new BsonDocument("$near", new BsonDocument { { "$geometry", new GeoCoordinate(-84.5098, 39.1003).AsCustomBsonDocument() }, { "$maxDistance", 50.0 } });
            foreach (var (name, field) in new[] { ("Address", "AddressCoordinate"), ("Parcel", "ParcelGeography") })
                Assert.NotEmpty(db.GetCollection<BsonDocument>(name).Find(new BsonDocument(field, near)).ToList());
            Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
            // Every progress value is a fraction from 0 to 1, and the last one is 1.
            Assert.Equal(1f, progress.Last());

            engine.ClearAllAssets();
            Assert.Empty(engine.ImportedZipFiles);
            engine.ReloadAllAddressAssets(Password);
            // After clearing, a reload has nothing to load, so every collection is empty.
            Assert.Equal(new long[] { 0, 0, 0 }, new[] { "Zipcodes", "Address", "Parcel" }.Select(count));
        }

        [Fact]
        public void PointsGetTheirAddressStreetsTheirPointsAndBoxesWhatLiesInThem()
        {
            var engine = new MongoDbSetupEngine("127.0.0.1", port, "Job2", Path.Combine(folder, "app"));
            engine.OnAcceptLicenses += (s, e) => e.LicenseAccepted = true;
            engine.ImportFromFile(archive, Password, License);
            engine.ReloadAllAddressAssets(Password);
            var store = new GeoSpatialAddresses("127.0.0.1", port, "Job2");

            // In a parcel with an address point, in one without, and away from all parcels.
            Assert.Equal("101 Main St, Cincinnati, OH 45202", store.ReverseGeocode(39.1003, -84.5098).FullAddressQuick);
            // This point lies inside P3 (39.1010 to 39.1014), which has no address point, so the
            // address comes from the parcel's attributes. The city comes in although the address
            // CSV leaves it empty.
            Assert.Equal("200 Elm St, Cincinnati, OH 45202", store.ReverseGeocode(39.1012, -84.5097).FullAddressQuick);
            // No parcel is here, so the answer is the 300 Oak St point at (39.1, -84.5), about 25
            // metres away.
            Assert.Equal("300 Oak St, Cincinnati, OH 45202", store.ReverseGeocode(39.1000, -84.5003).FullAddressQuick);

            List<AddressLocation> found = store.Geocode("103 Main Street", "Cincinnati", "Ohio", "", 10);
            Assert.NotEmpty(found);
            // Every match must lie within P2's bounds, where address point 2 at (-84.50925,
            // 39.1001) stands.
            Assert.All(found, a => Assert.True(a.StreetNumber == "103" && a.Longitude > -84.5095 && a.Longitude < -84.5090 && a.Latitude > 39.1000 && a.Latitude < 39.1004));

            // This box covers latitudes 39.0999 to 39.1005 and longitudes -84.5101 to -84.5089, so
            // it holds P1 and P2 but not P3, which starts at 39.1010. It holds the 101 and 103
            // points but not 300 Oak St at -84.5.
            Assert.Equal(new[] { "P1", "P2" }, store.GetParcelsInRegion(39.0999, -84.5101, 39.1005, -84.5089, 10).Select(p => p.Parcel_Id).OrderBy(p => p));
            Assert.Equal(new[] { "101", "103" }, store.GetAddressesInRegion(39.0999, -84.5101, 39.1005, -84.5089, 10).Select(a => a.StreetNumber).OrderBy(n => n));
        }

        /// <summary>
        /// The archive, in the formats of 017's readers: a licence text, a zipcode CSV (zip, city,
        /// state), an address CSV (id, source, longitude, latitude, number, street, unit, city,
        /// state, postcode) and a parcel shapefile with the address attributes of a parcel.
        /// </summary>
        public static string WriteArchive(string folder)
        {
            var files = new Dictionary<string, byte[]>
            {
                [License] = Encoding.UTF8.GetBytes(LicenseText),
                ["OH/zipcodes.csv"] = Encoding.UTF8.GetBytes("ZIP,CITY,STATE\n45202,CINCINNATI,OH\n"),
                ["OH/addresses.csv"] = Encoding.UTF8.GetBytes("ID,SOURCE,LON,LAT,NUMBER,STREET,UNIT,CITY,STATE,POSTCODE\n"
                    + "1,t,-84.50975,39.1001,101,Main St,,,OH,45202\n2,t,-84.50925,39.1001,103,Main St,,,OH,45202\n3,t,-84.5,39.1,300,Oak St,,,OH,45202\n")
            };
            // The shapefile writer makes several files for one layer, and each of them is put into
            // the archive under OH/.
            string shapes = Directory.CreateDirectory(Path.Combine(folder, "shapes")).FullName;
            Shapefile.WriteAllFeatures(new[]
            {
                Parcel("P1", "101", "MAIN", -84.5100, 39.1000, -84.5095, 39.1004),
                Parcel("P2", "103", "MAIN", -84.5095, 39.1000, -84.5090, 39.1004),
                Parcel("P3", "200", "ELM", -84.5100, 39.1010, -84.5095, 39.1014)
            }, Path.Combine(shapes, "parcels.shp"));
            foreach (string file in Directory.GetFiles(shapes))
                files["OH/" + Path.GetFileName(file)] = File.ReadAllBytes(file);
            string path = Path.Combine(folder, "Cincinnati.zip");
            // Setting Password on the stream encrypts every entry written to it.
            using (var zip = new ZipOutputStream(File.Create(path)) { Password = Password })
            {
                foreach (var file in files)
                {
                    zip.PutNextEntry(new ZipEntry(file.Key));
                    zip.Write(file.Value, 0, file.Value.Length);
                }
            }
            return path;
        }

        private static IFeature Parcel(string id, string number, string street, double west, double south, double east, double north)
        {
            // Envelope takes its bounds as minimum x, maximum x, minimum y, maximum y, so west,
            // east, south and north fill them in that order; ToGeometry turns the envelope into a
            // rectangle. The attribute names keep to ten characters, the longest a shapefile's
            // dBase table allows.
            return new Feature(new GeometryFactory().ToGeometry(new Envelope(west, east, south, north)), new AttributesTable
            {
                { "PARCEL_ID", id }, { "ADDR_NUMBE", number }, { "ADDR_STREE", street }, { "ADDR_ST_01", "ST" },
                { "ADDR_ST_02", "" }, { "ADDR_ST_03", "" }, { "SITUS_ZIP", "45202" }, { "ZIP_CODE", "45202" }
            });
        }
    }
}
