/*
 * A MongoDB-backed store of parcels, addresses and zipcodes that bulk-loads data, geocodes street
 * addresses, reverse-geocodes coordinates and answers bounding-box queries. The constructor builds
 * one client and database handle and shares them with three lookup engines plus a metadata store
 * and an error log, and it subscribes to each engine's status events. Loaders wrap a stream in a
 * converter, rescale the converter's progress using FileItemNumber and TotalfileCount, and report
 * how many documents were added by comparing counts before and after. Both geocode directions
 * finish by filling a missing postcode from nearby parcels and then city and state from the
 * zipcode table.
 */
using System;
using System.Collections.Generic;


using System.Linq;

using System.IO;

using GeoAddressStore.Parcels;
using GeoAddressStore.Addresses;
using GeoAddressStore.Zipcodes;
using GeoAddressStore.MongoDbObjects;
using GeoAddressStore.States;
using GeoAddressStore.Archive;

using MongoDB.Bson;
using MongoDB.Driver;


using MongoDB.Driver.GeoJsonObjectModel;

namespace GeoAddressStore
{
    /// <summary>
    /// Callers set FileItemNumber and TotalfileCount before each load so progress scales across a
    /// batch of files, and call Dispose to detach the handlers the constructor attached to the
    /// engines.
    /// </summary>
    public class GeoSpatialAddresses : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Connection parameters are kept from the constructor and used only to build the client
        /// settings there.
        /// </summary>
        string _host;
        int _port;
        string _databaseName;
      
      
        /// <summary>
        /// Both timeouts are two seconds, so operations against an unreachable server fail after a
        /// short wait during server selection or connecting.
        /// </summary>
        public const int _connectTimeoutMilliseconds = 2000;
        public const int _ServerSelectionTimeoutMilliseconds = 2000;

        /// <summary>
        /// One client and one database handle are shared by every engine and store created in the
        /// constructor.
        /// </summary>
        MongoClient _client;
        IMongoDatabase _database;


        ParcelLookupEngine _parcelLookupEngine;
        

        AddressLookupEngine _addressLookupEngine;
        ZipcodeLookupEngine _zipcodeLookupEngine;

        MongoSetupMetaData _mongoSetupMetaData;
        /// <summary>
        /// Receives every error-flagged status event from the engines and the converters, keyed by
        /// the sender's ToString text.
        /// </summary>
        MongoSetupErrorLog _mongoSetupErrorLog;

        #region file tracking params
        /// <summary>
        /// The 1-based position of the file currently loading; DataProvider_StatusUpdate uses it to
        /// offset progress into this file's share of the batch.
        /// </summary>
        int _fileItemNumber;
        /// <summary>
        /// Total number of files in the batch; it must be above zero before a load reports
        /// progress, because the float division in DataProvider_StatusUpdate yields infinity rather
        /// than throwing when it is zero.
        /// </summary>
        int _totalfileCount;
        #endregion file tracking params
        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// The engines are exposed only through their interfaces, so callers can query and load but
        /// cannot touch the concrete types.
        /// </summary>
        public IParcelLookupEngine ParcelLookup
        {
            get
            {
                return _parcelLookupEngine;
            }
        }
        public IAddressLookupEngine AddressLookup
        {
            get
            {
                return _addressLookupEngine;
            }
        }

        public IZipcodeLookupEngine ZipcodeLookup
        {
            get
            {
                return _zipcodeLookupEngine;
            }
        }

        /// <summary>
        /// Only the metadata store is exposed; the error log is written internally and has no
        /// public accessor.
        /// </summary>
        public IMongoSetupMetaData MongoSetup
        {
            get
            {
                return _mongoSetupMetaData;
            }
        }



        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// Initializes object for database setup
        /// </summary>
        /// <param name="mongoDbHost"> ie: localhost</param>
        /// <param name="mongoDbPort">usually 27017</param>
        /// <param name="databaseName"> the name of the mongo database</param>
        public GeoSpatialAddresses(string mongoDbHost, int mongoDbPort, string databaseName)
        {
            try
            {
                _host = mongoDbHost;
                _port = mongoDbPort;
                _databaseName = databaseName;

                // Settings are built explicitly so the two timeouts and the single host and port
                // apply to every operation the engines run.
                MongoClientSettings mongoClientSetting = new MongoClientSettings();
                mongoClientSetting.ConnectTimeout = TimeSpan.FromMilliseconds(_connectTimeoutMilliseconds);
                mongoClientSetting.ServerSelectionTimeout = TimeSpan.FromMilliseconds(_ServerSelectionTimeoutMilliseconds);
                mongoClientSetting.Server = new MongoServerAddress(_host, _port);
                _client = new MongoClient(mongoClientSetting);
                // GetDatabase does not contact the server, so connection problems show up on the
                // first query or load rather than here.
                _database = _client.GetDatabase(_databaseName);

                // Each engine's StatusUpdate goes through LookupEngine_StatusUpdate, which logs
                // errors before passing the event on.
                _parcelLookupEngine = new ParcelLookupEngine(_client, _database);
                _parcelLookupEngine.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);

                _addressLookupEngine = new AddressLookupEngine(_client, _database);
                _addressLookupEngine.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);

                _zipcodeLookupEngine = new ZipcodeLookupEngine(_client, _database);
                _zipcodeLookupEngine.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);

                _mongoSetupMetaData = new MongoSetupMetaData(_client, _database);
                _mongoSetupErrorLog = new MongoSetupErrorLog(_client, _database);
                // Geocode depends on StateLookup to turn a state name into its two-letter code, so
                // it is initialized before any lookup can run.
                StateLookup.Initialize();
            }
            catch (Exception ex)
            {
                throw ex;
             }
        }
        #endregion Constructor

        #region Setup Utilities
        #region File Tracking
        public int FileItemNumber
        {
            get { return _fileItemNumber; }
            set { _fileItemNumber = value; }
        }


        public int TotalfileCount
        {
            get { return _totalfileCount; }
            set { _totalfileCount = value; }
        }
        #endregion FIle Tracking

        /// <summary>
        /// Errors are logged first, then every event, error or not, is passed on unchanged with the
        /// engine as sender and its percent left as the engine reported it.
        /// </summary>
        private void LookupEngine_StatusUpdate(object sender, StatusUpdateEventArgs e)
        {
            if (e.HasError)
            {
                _mongoSetupErrorLog.RecordSetupErrorMessage(sender.ToString(), e.Message);
            }
            if (StatusUpdate != null)
            {
                StatusUpdate(sender, e);
            }
        }

        /// <summary>
        /// Loads parcels from a properly formed shape file set. Must be formed from an older WGS84 SHP / mdb type file set (ie. the very old style shapefiles would work
        /// </summary>
        public void LoadParcelShapeFileFromStreamList(List<ZipfileStreamItem> shapeFileStreams, out Int64 Count)
        {
            // Count is the change in the parcel collection's document count, e.g. 1200 before and
            // 1500 after gives 300.
            Int64 CountBeforeLoadingParcels = _parcelLookupEngine.DocumentCount;
            // Stays empty when no stream has a .SHP extension, and the converter then receives
            // that empty name.
            string shapeFileName="";

            // read shp file name
            foreach (ZipfileStreamItem shapeFileStream in shapeFileStreams)
            {
                // The extension is upper-cased so .shp and .SHP both match, and the first match
                // wins.
                if (Path.GetExtension(shapeFileStream.FileName).ToUpper() == ".SHP")
                {
                    shapeFileName = shapeFileStream.FileName;
                    break;
                }
            }

            // The reader receives the whole list of streams, not only the .SHP entry.
            ShapeFeatureStreamDataReader shapeFileDataReader = new ShapeFeatureStreamDataReader(shapeFileStreams);
            ShapeFileBsonConverter dataConverter = new ShapeFileBsonConverter(shapeFileName, shapeFileDataReader);
            // The converter's progress is routed through DataProvider_StatusUpdate so it is
            // rescaled into batch-wide progress.
            dataConverter.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);

            _parcelLookupEngine.LoadParcelsFromParcelProvider(dataConverter);

            // If the load throws, this removal and the count are skipped, and the exception
            // reaches the caller.
            dataConverter.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);
            Int64 CountAfterLoadingParcels = _parcelLookupEngine.DocumentCount;
            Count = CountAfterLoadingParcels - CountBeforeLoadingParcels;
        }

        /// <summary>
        /// Loads Zipcode CSV (From within a stream in a zip file)
        /// </summary>
        public void LoadZipcodeCsvFileFromStream(ZipfileStreamItem zipcodeCsvFileStreamItem, out Int64 Count) {

            // The same before-and-after count technique as the parcel loader, applied to the
            // zipcode collection.
            Int64 CountBeforeLoadingParcels = _zipcodeLookupEngine.DocumentCount;

            ZipcodeCsvFileBsonConverter dataConverter = new ZipcodeCsvFileBsonConverter(zipcodeCsvFileStreamItem.FileStream, zipcodeCsvFileStreamItem.FileName);
            dataConverter.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);

            // The engine pulls records from the converter; progress arrives through
            // DataProvider_StatusUpdate while it runs.
            _zipcodeLookupEngine.LoadZipcodesFromZipcodeProvider(dataConverter);

            dataConverter.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);

            Int64 CountAfterLoadingParcels = _zipcodeLookupEngine.DocumentCount;


            Count = CountAfterLoadingParcels - CountBeforeLoadingParcels;

        }

        /// <summary>
        /// Loads Address CSV From within a stream in a zip file)
        /// </summary>
        public void LoadAddressCsvFileFromStream(ZipfileStreamItem addressCsvFileStreamItem, out Int64 Count)
        {

            // The same before-and-after count technique, applied to the address collection.
            Int64 CountBeforeLoadingParcels = _addressLookupEngine.DocumentCount;

            AddressCsvFileBsonConverter dataConverter = new AddressCsvFileBsonConverter(addressCsvFileStreamItem.FileStream, addressCsvFileStreamItem.FileName);
            dataConverter.StatusUpdate += new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);
            _addressLookupEngine.LoadAddressRecordsFromAddressProvider(dataConverter);

            dataConverter.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(DataProvider_StatusUpdate);

            Int64 CountAfterLoadingParcels = _addressLookupEngine.DocumentCount;
            Count = CountAfterLoadingParcels - CountBeforeLoadingParcels;
        }

        /// <summary>
        /// Unlike LookupEngine_StatusUpdate, events leave here through OnStatusUpdate, so
        /// subscribers see this object as sender rather than the converter.
        /// </summary>
        private void DataProvider_StatusUpdate(object sender, StatusUpdateEventArgs e)
        {
            if (e.HasError)
            {
                _mongoSetupErrorLog.RecordSetupErrorMessage(sender.ToString(), e.Message);
                // Error events keep the converter's own percent and skip the batch rescaling.
                OnStatusUpdate(e.PercentComplete, e.HasError, e.Message);
            }
            else
            {
                float percentIncrement =  1 / (float) _totalfileCount;
                // With 4 files, file number 2 and a reported 0.5, the increment is 0.25 and the
                // result is 1 × 0.25 + 0.25 × 0.5 = 0.375.
                float percentComplete = (_fileItemNumber - 1) * percentIncrement + percentIncrement * e.PercentComplete;

                OnStatusUpdate(percentComplete, false, e.Message); // percent Complete = #_fileItemsLoaded/#fileItems
            }
        }
        /// <summary>
        /// Drops and readds meta data collections from the mongo DB Gecode Database
        /// </summary>
        public void InitializeMetaData()
        {
            // Each collection is dropped and recreated before its text index is built, so existing
            // metadata and error entries are discarded.
            _mongoSetupMetaData.DropReAddCollection();
            _mongoSetupMetaData.CreateTextIndex();

            _mongoSetupErrorLog.DropReAddCollection();
            _mongoSetupErrorLog.CreateTextIndex();
        }

        #endregion Setup Utilities

        #region Reverse Geocode

        /// <summary>
        /// Returns a ReverseGeocode result given a latitude / longitude request
        /// </summary>
        public AddressLocation ReverseGeocode(double lat, double lng)
        {

            // Stays null when neither source yields an address, or when a TimeoutException ends
            // the lookup.
            AddressLocation result = null;

            // GeoCoordinate takes longitude first, the reverse of this method's parameter order.
            GeoCoordinate currentGeocoordinate = new GeoCoordinate(lng, lat);
            try
            {

                bool haveParcelAddress = false;

                // getAddressFromParcelsBson walks these parcels in the order the engine returns
                // them and stops at the first usable one.
                IEnumerable<BsonDocument> parcelListNearPointAsEnumerable = _parcelLookupEngine.getParcelListNearPointAsBsonDocumentEnumerable(lat, lng, 150, 4);
                AddressLocation bestParcelAddressLocation = null;
                ParcelLocation bestParcel = null;
                if (parcelListNearPointAsEnumerable.Count() > 0)
                {

                    haveParcelAddress = getAddressFromParcelsBson(parcelListNearPointAsEnumerable, lat, lng, out bestParcelAddressLocation, out bestParcel);



                }

                bool foundParcelLocation = false;
                // A parcel's address is taken outright only when the query point lies inside that
                // parcel's multipolygon.
                if ((bestParcel != null) && (bestParcel.ParcelMultiPolygon.Contains(currentGeocoordinate)))
                {
                    foundParcelLocation = true;
                }
                bool foundAddress = false;
                if ((foundParcelLocation) && (bestParcelAddressLocation != null))
                {
                    result = bestParcelAddressLocation;
                    foundAddress = true;
                }
                else
                {

                    bool haveNearbyAddress = false;
                    AddressLocation bestNearbyAddressLocation = null;

                    // Fallback: the single nearest address from the address collection.
                    List<AddressLocation> addressListNearPoint = _addressLookupEngine.getAddressListNearPoint(lat, lng, 500, 1);
                    if (addressListNearPoint.Count > 0)
                    {
                        bestNearbyAddressLocation = addressListNearPoint[0];
                        haveNearbyAddress = true;
                    }


                    // The four combinations of nearby address and parcel address are handled in
                    // turn; when neither exists, result stays null.
                    if ((haveNearbyAddress) && (haveParcelAddress == false))
                    {
                        result = bestNearbyAddressLocation;
                        foundAddress = true;
                    }
                    else if ((haveNearbyAddress == false) && (haveParcelAddress == true))
                    {
                        result = bestParcelAddressLocation;
                        foundAddress = true;
                    }
                    else if ((haveNearbyAddress == true) && (haveParcelAddress == true))
                    {
                        // haveParcelAddress being true means getAddressFromParcelsBson also set
                        // bestParcel, so the polygon is available for the distance check.
                        GeoCoordinate nearbyAddressLocation = new GeoCoordinate(bestNearbyAddressLocation.Longitude, bestNearbyAddressLocation.Latitude);


                        double Distance = currentGeocoordinate.DistanceToKm(nearbyAddressLocation);

                        double DistanceUpperRoof = bestParcel.ParcelMultiPolygon.DistanceToKm(currentGeocoordinate);

                        // if closer to the parcel than the closest address then use the parcel address
                        if (Distance > DistanceUpperRoof)
                        {
                            result = bestParcelAddressLocation;
                            foundAddress = true;
                        }
                        else // otherwise use the closest address
                        {

                            result = bestNearbyAddressLocation;
                            foundAddress = true;
                            
                        }

                    }
                    else
                    {
                        foundAddress = false;
                    }

                }
                if ((foundAddress) && (result != null))
                {
                    // Fills a missing postcode from nearby parcels, then city and state from the
                    // zipcode, on the same object the lookup returned.
                    FixCityStateFromZip(ref result);
                }

            }
            catch (TimeoutException)
            {
            }
            catch (Exception ex)
            {
                // Other failures become an error status at zero percent; the method still returns
                // whatever result held, which may already be set if the failure came after it was
                // assigned.
                this.OnStatusUpdate(0, true, ex.Message);
            }

            // A TimeoutException is swallowed without any status event, so in that case the caller
            // gets null with no error report.
            return result;
        }


        // Searches through a sorted list of parcels Bson documents (sorted by closest parcel to furthest)
        // Searches for the first address that is nested within the bounds of a parcel
        // if it finds One it returns true and return values by reference { parcelAddressResult , foundParcelLocationResult }
        // if not found returns false with both values as null
        private bool getAddressFromParcelsBson( IEnumerable<BsonDocument> parcelsAsBsonDocument, double lat, double lng, out AddressLocation parcelAddressLocationResult, out ParcelLocation foundParcelLocation)
        {
            // Both out values start as null so a false return always pairs with null outputs.
            bool retVal = false;

            parcelAddressLocationResult = null;
            foundParcelLocation = null;

            foreach (BsonDocument parcelBson in parcelsAsBsonDocument)
            {
                // Documents that do not convert to a ParcelLocation come back null and are
                // skipped.
                ParcelLocation currentParcel = _parcelLookupEngine.getParcelLocationFromBsonDocument(parcelBson);

                if ((retVal == false) && (currentParcel != null))
                {
                    // Looks for at most one address that lies inside this parcel's multipolygon,
                    // near the query point.
                    List<AddressLocation> addressNearByListInMultiPolygon = _addressLookupEngine.getAddressListInMultiPolygonNearPoint(currentParcel.ParcelMultiPolygon, lat, lng, 500, 1);
                    if (addressNearByListInMultiPolygon.Count > 0)
                    {
                        parcelAddressLocationResult = addressNearByListInMultiPolygon[0];
                        // A matched address without a postcode borrows the parcel's own postcode,
                        // written onto the returned address object.
                        if ((string.IsNullOrEmpty(parcelAddressLocationResult.PostCode)) && (currentParcel.parcelAddress != null) && (!string.IsNullOrEmpty(currentParcel.parcelAddress.PostCode)))
                        {
                            parcelAddressLocationResult.PostCode = currentParcel.parcelAddress.PostCode;
                        }
                        foundParcelLocation = currentParcel;
                        retVal = true;
                    }

                    // When no address lies inside the parcel, the parcel's own address is used,
                    // but only if it has both a street number and a street name.
                    if ((!retVal) && (currentParcel.parcelAddress != null))
                    {
                        if ((!string.IsNullOrEmpty(currentParcel.parcelAddress.StreetNumber)) && (!string.IsNullOrEmpty(currentParcel.parcelAddress.StreetName)))
                        {
                            parcelAddressLocationResult = currentParcel.parcelAddress;
                            foundParcelLocation = currentParcel;
                            retVal = true;
                        }

                    }
                }
                // The first parcel that produces an address ends the search; later parcels are not
                // converted.
                if (retVal)
                {
                    break;
                }
            }

            return retVal;
        }


        // Given an Address (with no zipcode) this will call a function to search for a parcel that is near by this point and then calls a function
        // to search the database of parcels to see if it is in one of the parcel bounds and has a zipcode.  If it finds such a parcel and address,
        // it will take the first zipcode of this `parcel and put it in the argument "addressLocation's" zipcode

        private void SearchAddressZipcodeFromParcel(ref AddressLocation addressLocation)
        {

            // The first parcel in the returned order whose own address has a non-empty postcode
            // supplies it; if none does, PostCode is left unchanged.
            IEnumerable<BsonDocument> parcelListNearPointAsEnumerable = _parcelLookupEngine.getParcelListNearPointAsBsonDocumentEnumerable(
                addressLocation.Latitude, addressLocation.Longitude, 0.0, 4);

            if( parcelListNearPointAsEnumerable.Count() > 0)
            {

                foreach (BsonDocument parcelBson in parcelListNearPointAsEnumerable)
                {

                    ParcelLocation currentParcel = _parcelLookupEngine.getParcelLocationFromBsonDocument(parcelBson);

                    // Parcels that fail to convert or carry no address are skipped rather than
                    // ending the search.
                    if ((currentParcel != null) && (currentParcel.parcelAddress != null))
                    {
                        string postcode = currentParcel.parcelAddress.PostCode;
                        
                        if(!string.IsNullOrEmpty(postcode))
                        {
                            addressLocation.PostCode = postcode;
                            break;
                        }


                    }
                }
            }
        }

        #endregion Reverse Geocode


        #region Geocode
        /// <summary>
        /// Returns a AddressLocation from a lookup on the street, city state zip code and a ranking system
        /// </summary>
        /// <param name="street">street address</param>
        /// <param name="city">city name</param>
        /// <param name="state">state or statecode</param>
        /// <param name="zip">zipcode</param>
        /// <param name="maxRecords">maximum records to return</param>
        /// <returns>a list of (reverse geocoded) address locations</returns>
        public List<AddressLocation> Geocode(string street, string city, string state, string zip, int maxRecords)
        {
            
            
            List<AddressLocation> allResults = new List<AddressLocation>();
            string streetNumber = "";
            string street2 = "";

            // Periods and commas become spaces and one pass collapses double spaces, e.g. "12 Main
            // St." becomes "12 Main St"; street and city must not be null, because they are
            // dereferenced here and at the city.Length check without null checks.
            string streetNoSpace = street.Replace(".", " ").Replace(",", " ").Replace("  ", " ").Trim();
            string addressWorkingParams = "";
            if (!string.IsNullOrEmpty(streetNoSpace))
            {
                string[] street1Split = streetNoSpace.Split(' ');
                // Only an all-digit first token counts as a street number, so "12A Main St" has no
                // number and the search block below is skipped, giving an empty result.
                if (street1Split[0].All(char.IsNumber))
                {
                    streetNumber = street1Split[0];
                    street2 = "";
                    for (int i = 1; i < street1Split.Length; i++)
                    {
                        street2 = (street2 + " " + street1Split[i]).Trim();
                    }
                }
                else
                {
                    streetNumber = "";
                    // The unnormalized input is kept here, so periods and commas remain in street2
                    // in this case.
                    street2 = street;
                }

                addressWorkingParams = AddressHelper.GetImportantPartOfAddress(street);
            }

            string state_TwoLetterCode = StateLookup.getAbbreviationForState(state);

            // An empty city skips the city-and-state zipcode lookup and passes an empty list to
            // the address engine.
            List<string> cityStateZipcodes = (city.Length > 0) ? _zipcodeLookupEngine.zipCodesForCityState(city, state_TwoLetterCode, 500) : new List<string>();

            // Both a numeric street number and a non-empty important part are required; otherwise
            // no source is queried and the result is empty.
            if ((!string.IsNullOrEmpty(streetNumber)) && (!string.IsNullOrEmpty(addressWorkingParams)))
            {
                // Each source is queried only when its collection has documents, and the lists are
                // concatenated, address results first.
                if (AddressLookup.DocumentCount > 0) allResults.AddRange(_addressLookupEngine.GeocodeAddress(streetNumber, street2, addressWorkingParams, city, cityStateZipcodes, state_TwoLetterCode, zip, maxRecords));
                if (ParcelLookup.DocumentCount > 0) allResults.AddRange(_parcelLookupEngine.GeocodeAddress(streetNumber, street2, addressWorkingParams, zip, maxRecords));

                // did we find more than one record and are we actually searching a zipcode to compare to
                if ((allResults.Count > 1) && (!string.IsNullOrEmpty(zip)))
                {
                    // Keeps results whose nearest parcel has a postcode exactly equal to zip; when
                    // none match, every result is kept.
                    int matchingZipCodes = 0;
                    int allResultsCount = 0;

                    List<AddressLocation> matchingResults = new List<AddressLocation>();

                    foreach (AddressLocation currentLocation in allResults)
                    {
                        List<ParcelLocation> iteratedParcels = _parcelLookupEngine.getParcelListNearPoint(currentLocation.Latitude, currentLocation.Longitude, 1, 1);
                        if ((iteratedParcels.Count > 0) && (iteratedParcels[0].parcelAddress != null) && (!string.IsNullOrEmpty(iteratedParcels[0].parcelAddress.PostCode)) && (iteratedParcels[0].parcelAddress.PostCode == zip))
                        {
                            matchingResults.Add(currentLocation);
                            matchingZipCodes++;
                        }

                        allResultsCount++;
                        // The count is checked after incrementing, so with maxRecords 2 the loop
                        // stops after examining the third result.
                        if (allResultsCount > maxRecords)
                        {
                            break;
                        }
                    }

                    if (matchingZipCodes > 0)
                    {
                        allResults = matchingResults;
                    }
                }
            }

            List<AddressLocation> results = new List<AddressLocation>();
            // Duplicates are removed by AddressLocation's own equality before the list is cut to
            // maxRecords.
            foreach (AddressLocation currentLocation in allResults.Distinct().Take(maxRecords).ToList())
            {
                
                // FixCityStateFromZip writes to the object Copy returns, and that object is what
                // the result list holds.
                AddressLocation updatedLocation = currentLocation.Copy();
                FixCityStateFromZip(ref updatedLocation);
                

                results.Add(updatedLocation);
            }

            return results;
        }

        #endregion Geocode

        #region GetLocationsInRegion
        public List<ParcelLocation> GetParcelsInRegion( double SouthernLatitude, double WesternLongitude, double NorthernLatitude, double EasternLongitude, int maxRecords)
        {
            // Any exception, including a bad envelope, yields an empty list, so an error and an
            // empty region look the same to the caller.
            List<ParcelLocation> parcels = new List<ParcelLocation>();
            try {
                GeoPolygon envelope = new GeoPolygon(SouthernLatitude, WesternLongitude, NorthernLatitude, EasternLongitude);
                // The south, west, north and east bounds form a polygon that is converted to a
                // multipolygon for an intersection query capped at maxRecords.
                parcels = _parcelLookupEngine.getParcelListIntersectingMultiPolygon( GeoJsonHelper.AsGeoMultiPolygon(envelope), maxRecords);
            } catch  {
                parcels = new List<ParcelLocation>();
            }

            return parcels;
        }


        public List<AddressLocation> GetAddressesInRegion(double SouthernLatitude, double WesternLongitude, double NorthernLatitude, double EasternLongitude, int maxRecords)
        {
            // Same envelope approach and silent empty-list fallback as GetParcelsInRegion, applied
            // to the address collection.
            List<AddressLocation> addresses = new List<AddressLocation>();
            try
            {
                GeoPolygon envelope = new GeoPolygon(SouthernLatitude,WesternLongitude, NorthernLatitude,  EasternLongitude );
                 addresses = _addressLookupEngine.getAddressListIntersectingMultiPolygon( GeoJsonHelper.AsGeoMultiPolygon(envelope),maxRecords);
            }
            catch {
                addresses = new List<AddressLocation>();
            }

            return addresses;
        }


        #endregion GetLocationsInRegion

        #region Utilitites
        private void FixCityStateFromZip( ref AddressLocation addressLocation)
        {
            // A blank postcode is first looked up from nearby parcels; the check below runs again
            // because that search may have filled it.
            if (string.IsNullOrWhiteSpace(addressLocation.PostCode))
            {
                SearchAddressZipcodeFromParcel(ref addressLocation);
            }

            if (!string.IsNullOrWhiteSpace(addressLocation.PostCode))
            {
                FillMissingCityStateFromZip(ref addressLocation);
            }
        }

        private void FillMissingCityStateFromZip(ref AddressLocation addressLocation)
        {
            // A null record leaves the address unchanged.
            ZipCityStateRecord zipInfo = _zipcodeLookupEngine.getCachedCityStateFromZip(addressLocation.PostCode);

            if (zipInfo != null)
            {
                // A non-empty city or state from the zip record overwrites the existing value,
                // even one that is already set; only empty zip fields leave the existing values
                // alone.
                if (!string.IsNullOrEmpty(zipInfo.City))
                {
                    addressLocation.City = zipInfo.City;
                }
                if (!string.IsNullOrEmpty(zipInfo.State ))
                { 
                    addressLocation.State = zipInfo.State;
                }
            }
        }
        #endregion Utilitites

        #region Events

        /// <summary>
        /// Protected virtual, so a subclass can intercept progress; events raised here always carry
        /// this object as sender.
        /// </summary>
        virtual protected void OnStatusUpdate(float percentComplete, bool hasError, string Message)
        {
            StatusUpdateEventArgs e = new StatusUpdateEventArgs();
            e.PercentComplete = percentComplete;
            e.HasError = hasError;
            e.Message = Message;

            if (StatusUpdate != null)
            {
                StatusUpdate(this, e);
            }
        }

        /// <summary>
        /// Subscribers receive events from two routes: engine events keep the engine as sender,
        /// while converter progress and reverse-geocode errors carry this object.
        /// </summary>
        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;

        #endregion Events

        #region Dispose

        public void Dispose()
        {
            // Removal works with a new delegate because delegates compare equal by target and
            // method; the client and database are not touched.
            _parcelLookupEngine.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);
            _addressLookupEngine.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);
            _zipcodeLookupEngine.StatusUpdate -= new EventHandler<StatusUpdateEventArgs>(LookupEngine_StatusUpdate);
        }
        #endregion Dispose
    }
    #region Support Classes
    /// <summary>
    /// A plain record of a setup file's type, its name and whether it is already present in
    /// MongoDB.
    /// </summary>
    public class SetupFileItem
    {
        public string FileType { get; set; }
        public string FileName { get; set; }
        public bool IsInMongoDb { get; set; }
    }
    #endregion Support Classes
}
