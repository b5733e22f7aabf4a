/*
 * At construction, starts a background thread that probes MongoDB, checks that the named database
 * exists, and checks that it holds parcel or address documents. Only when all three checks pass
 * does it publish a geocoder. Otherwise it appends a warning to a static list shared by all
 * instances. Callers poll GetGeocoder, which stays null until success and for good after a
 * failure, and can read ThreadRunning to tell "still checking" from "finished".
 */
using FileLogLib;
using GeoAddressStore;
using GeoAddressStore.MongoDbObjects;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SelvoRix
{
    public class MongoInitializer
    {
        private string _mongoDbHost = "localhost";
        private int _mongoDbPort = 27017;
        private string _mongoDbDatabaseName = "AddressDatabase";
        /// <summary>
        /// This list is static, so warnings from every instance accumulate in one list. Entries are
        /// added from the background thread.
        /// </summary>
        static public List<Tuple<SystemWarningType, string>> currentWarnings = new List<Tuple<SystemWarningType, string>>();

        public bool? MaptitudeValid { get; private set; } = null;

        public MongoInitializer(string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            this._mongoDbHost = mongoDbHost;
            this._mongoDbPort = mongoDbPort;
            this._mongoDbDatabaseName = mongoDbDatabaseName;

            thread = new Thread(new ThreadStart(Run));
            thread.Name = "MongoDbGeocoder.Run";
            thread.IsBackground = true;
            // ThreadRunning is set before Start, so an observer never sees false before the check
            // has begun.
            this.ThreadRunning = true;

            FileLog.Debug("Start MongoDbGeocoder.Run thread");
            this.thread.Start();
        }


        // Thread variables.
        public bool ThreadRunning { get; private set; } = false;

        private readonly Thread thread;

        /// <summary>
        /// Written only by the background thread, and only after the database has been found
        /// populated.
        /// </summary>
        private GeoAddressStore.GeoSpatialAddresses geocoder = null;
        public GeoAddressStore.GeoSpatialAddresses GetGeocoder()
        {
            return geocoder;
        }

        private void Run()
        {
            try
            {
                // The decision below rests only on the second probe, taken after a 250 ms pause;
                // this first result is not consulted.
                bool isMongoInstalled = GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(_mongoDbHost, _mongoDbPort);

                // Do something twice.
                Thread.Sleep(250);

                // do it again to see if value returned is affected by Thread.Sleep.
                bool isMongoInstalled2 = GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(_mongoDbHost, _mongoDbPort);

                if (isMongoInstalled2)
                {
                    // check if the maptitude database exists.
                    bool doesDbExists = GeoAddressStore.MongoDbSetupEngine.DoesMongoDbDatabaseExist(_mongoDbHost, _mongoDbPort, _mongoDbDatabaseName);

                    bool isDbPopulated = false;

                    if (doesDbExists)
                    {
                        var tempGeocoder = new GeoSpatialAddresses(_mongoDbHost, _mongoDbPort, _mongoDbDatabaseName);

                        // The database counts as populated when it has at least one parcel
                        // document or at least one address document.
                        long parcelCount = tempGeocoder.ParcelLookup.DocumentCount;
                        long addressCount = tempGeocoder.AddressLookup.DocumentCount;
                        long zipCodeCount = tempGeocoder.ZipcodeLookup.DocumentCount;

                        // has database been populated?
                        if (parcelCount > 0 || addressCount > 0)
                        {
                            // This is the only place the geocoder is published. Until this point
                            // GetGeocoder returns null.
                            geocoder = tempGeocoder;
                            isDbPopulated = true;
                        }
                    }

                    // This covers both a missing database and one that exists but holds no parcels
                    // or addresses.
                    if (!isDbPopulated)
                    {
                        string warningMessage = "Geographic Database Information Not Available!" + Environment.NewLine;
                        warningMessage += "Open settings to switch database type or install / launch MongoDb";

                        currentWarnings.Add(new Tuple<SystemWarningType, string>(SystemWarningType.NoMongoDbReverseGeocodingAddressesLoaded, warningMessage));
                    }
                }
                else // no mongodb. 
                {
                    string warningMessage = "Local MongoDb Database Unavailable!" + Environment.NewLine;
                    warningMessage += "Please install MongoDb with geographic dispatch add-on";

                    currentWarnings.Add(new Tuple<SystemWarningType, string>(SystemWarningType.MongoDbNotInstalled, warningMessage));
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged. No warning is added, and the geocoder normally
                // stays null.
                FileLog.Error("MongoInitializer Thread Exiting: MongoDB validation crashed. Reason: " + ex.Message + " ");
            }
            finally
            {
                // Runs on every exit path, including after an exception, so ThreadRunning always
                // ends up false.
                this.ThreadRunning = false;
            }
        }
    }
}
