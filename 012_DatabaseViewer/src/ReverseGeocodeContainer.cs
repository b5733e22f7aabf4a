/*
 * Loads one chosen reverse geocoder on a background thread and publishes it through the static
 * geocoder field and the static ReverseGeocodingAvailable flag. The constructor first installs a
 * NullReverseGeocoder, then a worker thread calls one tryLoad method, which stores its adapter in
 * a tmp field and may install it at once. The UseReverseGeocoding getter later re-checks those tmp
 * fields and adopts an adapter that has become valid since. The geocoder and availability flag are
 * static, so every instance reads and overwrites the same values.
 */
using System;
using System.Windows;
using System.Threading;
using MapPointInterface;
using GPSHandler;
using GeoAddressStore;
using SelvoRix;

namespace DatabaseViewer
{
    /// <summary>
    /// This code will try to load a given Reverse Geocoder.  
    /// IReverseGeocoder is the callable reverse geocoder interface.
    /// reverseGeocoderType is what type of reverse geocoder we wish to load. (Such as MapPoint, Maptitude, or MongoDB).
    /// If loading any of the above geocoders is unsuccessful, we set geocoder to null reverse geocoder which will not do anything. useReverseGeocoding will be set to false in this case.
    /// useReverseGeocoding will be set to true if we can succesfully load the maptitude or Mongodb reverse geocoder.
    /// </summary>
    public class ReverseGeocodeContainer
    {
        /// <summary>
        /// Three states: null while no outcome has been recorded, true once an adapter has been
        /// installed as geocoder, false when a load attempt recorded nothing usable.
        /// </summary>
        public static bool? ReverseGeocodingAvailable { get; set; }

        /// <summary>
        /// Each new container resets this to a NullReverseGeocoder in its constructor, replacing
        /// whatever an earlier instance had loaded.
        /// </summary>
        public static IReverseGeocoder geocoder;

        private bool _useReverseGeocoding;
        public bool UseReverseGeocoding
        {
            // Once the flag is true the getter returns true without checking again. Otherwise it
            // looks at the tmp field for the selected type, which the worker thread may still be
            // filling, so a later call can return true where an earlier one returned false and
            // install the adapter as a side effect.
            get
            {
                if (this._useReverseGeocoding == false)
                {
                    switch (reverseGeocoderType)
                    {
                        case ReverseGeocoderType.MAPPOINT:

                            if (this._useReverseGeocoding == false && tmpMappointGeocoder != null)
                            {
                                if (tmpMappointGeocoder.MapPointValid.HasValue)
                                {
                                    if (tmpMappointGeocoder.MapPointValid.Value == true)
                                    {
                                        geocoder = tmpMappointGeocoder;
                                        this._useReverseGeocoding = true;
                                        ReverseGeocodingAvailable = true;
                                    }
                                }
                            }
                            break;

                        case ReverseGeocoderType.MAPTITUDE:

                            if (tmpMaptitudeGeocoder != null)
                            {
                                if (tmpMaptitudeGeocoder.MaptitudeValid.HasValue)
                                {
                                    if (tmpMaptitudeGeocoder.MaptitudeValid.Value == true)
                                    {
                                        geocoder = tmpMaptitudeGeocoder;
                                        this._useReverseGeocoding = true;
                                        ReverseGeocodingAvailable = true;
                                    }
                                }
                            }
                            break;

                        case ReverseGeocoderType.MONGODB:

                            // Unlike the other two cases, no validity flag is checked:
                            // tryLoadMongo creates this adapter only after the database check has
                            // passed.
                            if (tmpMongoGeocoder != null)
                            {
                                geocoder = tmpMongoGeocoder;
                                this._useReverseGeocoding = true;
                                ReverseGeocodingAvailable = true;
                            }
                            break;
                    }

                    return this._useReverseGeocoding;

                } else {
                    return true;
                }
            }
        }

        /// <summary>
        /// With NONE no switch case matches, so the getter keeps returning false.
        /// </summary>
        private ReverseGeocoderType reverseGeocoderType = ReverseGeocoderType.NONE;
        private MapPointGeocoderAdapterDBViewer tmpMappointGeocoder = null;
        private MaptitudeGeocoderAdapterDBViewer tmpMaptitudeGeocoder = null;
        private MongoGeocoderAdapterDBViewer tmpMongoGeocoder = null;

        public ReverseGeocodeContainer(ReverseGeocoderType reverseGeocoderType, string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            // Installed before the thread starts so callers have a geocoder that does nothing
            // while loading is still in progress.
            ReverseGeocodeContainer.geocoder = new NullReverseGeocoder();
            this._useReverseGeocoding = false;
            this.reverseGeocoderType = reverseGeocoderType;

            if (reverseGeocoderType == ReverseGeocoderType.NONE ||
                reverseGeocoderType == ReverseGeocoderType.MAPTITUDE ||
                reverseGeocoderType == ReverseGeocoderType.MONGODB)
            {
                // Loading runs off the calling thread because adapter construction and the pauses
                // in the tryLoad methods (100 or 250 ms) would otherwise hold up the constructor.
                Thread thread = new Thread(() =>
                {
                    bool ismappointloaded = false;
                    bool ismaptitudeloaded = false;

                    switch (reverseGeocoderType)
                    {
                        case ReverseGeocoderType.MAPPOINT:
                            ismappointloaded = tryLoadMappoint();
                            break;

                        case ReverseGeocoderType.MAPTITUDE:
                            ismaptitudeloaded = tryLoadMaptitude();
                            break;

                        case ReverseGeocoderType.MONGODB:
                            tryLoadMongo(mongoDbHost, mongoDbPort, mongoDbDatabaseName);
                            break;
                    }

                    // Only the MapPoint and Maptitude results feed this flag; on the MONGODB and
                    // NONE paths it becomes false here, and a Mongo adapter is adopted later by
                    // the UseReverseGeocoding getter.
                    this._useReverseGeocoding = ismappointloaded | ismaptitudeloaded;

                    if (this._useReverseGeocoding == false)
                    {
                        // Availability is recorded as false at this point; a later getter call
                        // that finds a usable adapter sets it back to true.
                        ReverseGeocodingAvailable = false;
                    }
                });

                thread.Start();
            }
            else
            {
                ReverseGeocodingAvailable = false;
            }
        }

        /// <summary>
        /// Creates the adapter, whose validity flag may not be set yet, and checks it after at most
        /// one 100 ms pause. If the flag is still unset it returns false but keeps the adapter in
        /// tmpMaptitudeGeocoder, so the getter can adopt it once the flag turns true.
        /// </summary>
        private bool tryLoadMaptitude()
        {
            bool loaded = false;

            try
            {
                tmpMaptitudeGeocoder = new MaptitudeGeocoderAdapterDBViewer();

                if (tmpMaptitudeGeocoder.MaptitudeValid.HasValue == false)
                {
                    // A single pause, not a loop: a slower adapter is left to the
                    // UseReverseGeocoding getter.
                    System.Threading.Thread.Sleep(100);
                }

                if (tmpMaptitudeGeocoder.MaptitudeValid.HasValue)
                {
                    if (tmpMaptitudeGeocoder.MaptitudeValid.Value == true)
                    {
                        geocoder = tmpMaptitudeGeocoder;
                        ReverseGeocodingAvailable = true;
                        loaded = true;
                    }
                    else
                    {
                        loaded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and false is returned; the tmp field keeps whatever had
                // been assigned before the throw.
                FileLogLib.FileLog.Error(ex.ToString());
            }

            return loaded;
        }

        /// <summary>
        /// Same pattern as tryLoadMaptitude, for the MapPoint adapter and its MapPointValid flag.
        /// </summary>
        private bool tryLoadMappoint()
        {
            bool loaded = false;

            try
            {
                tmpMappointGeocoder = new MapPointGeocoderAdapterDBViewer();

                if (tmpMappointGeocoder.MapPointValid.HasValue == false)
                {
                    System.Threading.Thread.Sleep(100);
                }

                if (tmpMappointGeocoder.MapPointValid.HasValue)
                {
                    if (tmpMappointGeocoder.MapPointValid.Value == true)
                    {
                        geocoder = tmpMappointGeocoder;
                        ReverseGeocodingAvailable = true;
                        loaded = true;
                    }
                    else
                    {
                        loaded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error(ex.ToString());
            }

            return loaded;
        }

        /// <summary>
        /// Returns true only when the server answers, the named database exists and it holds
        /// parcels or addresses; only then is tmpMongoGeocoder created.
        /// </summary>
        private bool tryLoadMongo(string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            bool loaded = false;

            try
            {
                // The result of this first call is discarded; the second call after the pause
                // decides.
                GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(mongoDbHost, mongoDbPort);

                //gives windows services time to start if they need to
                Thread.Sleep(250);

                if (GeoAddressStore.MongoDbSetupEngine.IsMongoDbInstalled(mongoDbHost, mongoDbPort))
                {
                    bool databaseExists = GeoAddressStore.MongoDbSetupEngine.DoesMongoDbDatabaseExist(mongoDbHost, mongoDbPort, mongoDbDatabaseName);
                    bool databaseNotEmpty = false;

                    if (databaseExists)
                    {
                        GeoSpatialAddresses geoAddrStoreMongoDb = new GeoSpatialAddresses(mongoDbHost, mongoDbPort, mongoDbDatabaseName);

                        // The zipcode count is read, but only parcel and address counts decide
                        // whether the database is usable.
                        long parcelCount = geoAddrStoreMongoDb.ParcelLookup.DocumentCount;
                        long addressCount = geoAddrStoreMongoDb.AddressLookup.DocumentCount;
                        long zipCount = geoAddrStoreMongoDb.ZipcodeLookup.DocumentCount;

                        //only a database that holds parcels or addresses may be used
                        if (parcelCount > 0 || addressCount > 0)
                        {
                            databaseNotEmpty = true;
                        }
                    }

                    // Example: parcels 0 and addresses 12 create the adapter; 0 and 0 leave
                    // tmpMongoGeocoder null, so the getter never selects Mongo.
                    if (databaseNotEmpty)
                    {
                        tmpMongoGeocoder = new MongoGeocoderAdapterDBViewer();
                        loaded = true;
                    }
                    else
                    {
                        loaded = false;
                    }
                }
                else
                {
                    loaded = false;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and loaded stays false, so the adapter is not created if the
                // failure came first.
                FileLogLib.FileLog.Error(ex.ToString());
            }

            return loaded;
        }
    }
}
