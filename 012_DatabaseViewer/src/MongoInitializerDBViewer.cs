/*
 * Opens the MongoDB address store on a background thread so construction returns at once, then
 * exposes the outcome through GetGeocoder, MongoValid and ThreadRunning. Run checks that the
 * server answers and the database exists, and accepts the store only if it holds parcel or address
 * documents. Otherwise it records a warning in the shared static list. Nothing signals completion,
 * so the outcome is only observable through these members.
 */
using System;

namespace DatabaseViewer
{
    using System.Collections.Generic;
    using System.Threading;
    using FileLogLib;
    using GeoAddressStore;
    using SelvoRix;

    public class MongoInitializerDBViewer
    {
        /// <summary>
        /// These defaults are replaced by the constructor arguments.
        /// </summary>
        private string _mongoDbHost = "127.0.0.1";
        private int _mongoDbPort = 27017;
        private string _mongoDbDatabaseName = "ObleRo";

        private readonly Thread thread;
        private GeoSpatialAddresses geocoder = null;

        public bool? MongoValid { get; private set; }

        public MongoInitializerDBViewer(string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName) 
        {
            this._mongoDbHost = mongoDbHost;
            this._mongoDbPort = mongoDbPort;
            this._mongoDbDatabaseName = mongoDbDatabaseName;
                
            // ThreadRunning is set before Start so it never reads false between construction and
            // Run beginning. As a background thread it does not keep the process alive.
            this.thread = new Thread(this.Run);
            this.thread.Name = "MongoDbInit_ObleRo";
            this.thread.IsBackground = true;
            this.ThreadRunning = true;
            FileLog.Debug("Attempting to initialize MongoDb Reverse Geocoder");
            this.thread.Start();
        }

        /// <summary>
        /// Indicates that the MongoInitializer thread is currently running
        /// </summary>
        public bool ThreadRunning { get; private set; }

        /// <summary>
        /// Shared by all instances and appended to from the loader thread; each entry pairs a
        /// warning type with its user-facing message.
        /// </summary>
        public static List<Tuple<SystemWarningType, string>> currentWarnings = new List<Tuple<SystemWarningType, string>>();

        /// <summary>
        /// Returns null until Run has accepted the store, and stays null if the checks failed or
        /// threw.
        /// </summary>
        public GeoSpatialAddresses GetGeocoder()
        {
            return this.geocoder;
        }

        private void Run()
        {
            try
            {
                bool isInstalled = GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(this._mongoDbHost, this._mongoDbPort);

                Thread.Sleep(250);

                // Installation is checked again after a short pause, and only this second result
                // decides the branch.
                if (GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(this._mongoDbHost, this._mongoDbPort))
                {
                    var isDatabaseInstalled = GeoAddressStore.MongoDbSetupEngine.DoesMongoDbDatabaseExist(this._mongoDbHost, this._mongoDbPort, this._mongoDbDatabaseName);
                    var reverseGeocodeValid = false;
                    if (isDatabaseInstalled)
                    {
                        GeoSpatialAddresses tempGeocoder = new GeoSpatialAddresses(this._mongoDbHost, this._mongoDbPort, this._mongoDbDatabaseName);

                        var parcelCount = tempGeocoder.ParcelLookup.DocumentCount;
                        var addressCount = tempGeocoder.AddressLookup.DocumentCount;
                        var zipcodeCount = tempGeocoder.ZipcodeLookup.DocumentCount;

                        // The zipcode count plays no part, so a database holding only zipcode
                        // documents is treated as not loaded.
                        if (parcelCount > 0 || addressCount > 0)
                        {
                            this.geocoder = tempGeocoder;
                            reverseGeocodeValid = true;
                            this.MongoValid = true;
                        }    
                    }

                    if (!reverseGeocodeValid)
                    {
                        string message = "License includes reverse geocoding but local address or parcel data is not loaded." + Environment.NewLine;
                        message += "    - Please import address files from the GPS->\"Reverse Geocoding\" section in Dispatch Settings.";
                        MongoInitializerDBViewer.currentWarnings.Add(new Tuple<SystemWarningType, string>(SystemWarningType.NoMongoDbReverseGeocodingAddressesLoaded, message));
                        this.MongoValid = false;
                    }
                }
                else
                {
                    string message = "License includes reverse geocoding but the required MongoDb database engine is not installed. " + Environment.NewLine;
                    message += "    - Please install MongoDb from the GPS->\"Reverse Geocoding\" section in Dispatch Settings.";
                    MongoInitializerDBViewer.currentWarnings.Add(new Tuple<SystemWarningType, string>(SystemWarningType.MongoDbNotInstalled, message));
                    this.MongoValid = false;
                }

            }
            catch (Exception ex)
            {
                // An exception thrown before MongoValid is assigned leaves it null, and nothing is
                // added to the warnings.
                FileLog.Error("MongoDb Ex: '" + ex.Message + "'");
            }
            finally
            {
                // Cleared on every exit path: success, failure or exception.
                this.ThreadRunning = false;
            }
        }
     }
}
