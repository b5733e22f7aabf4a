using System;
using System.Collections.Generic;
using System.Linq;
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson;
using MongoDB.Driver;
using GeoAddressStore.Addresses;
using GeoAddressStore.Parcels;

namespace GeoAddressStore.Parcels
{
    ///
    /// Parcel lookup engine for MongoDB using parcel boundary IParcelProvider 
    /// 
    public class ParcelLookupEngine : GeoSpatialMongoDbLookupEngine , IParcelLookupEngine
    {

        #region constructors

        ///
        /// Constructor requires as input an instance of MongoClient and an instance of IMongoDatabase
        /// 
        public ParcelLookupEngine(MongoClient client, IMongoDatabase database) : base(client,  database)
        { }

        #endregion


        #region abstract implementation

        ///
        /// Name of mongoDb collection containing parcel objects
        /// 
        public override string CollectionName => "Parcel";

        ///
        /// Name of MongoDb geoJSon field in teh collection
        /// 
        public override string GeoSpatialColumnName => "ParcelGeography";

        #endregion
            
        #region public methods
       
        ///
        /// Load all Parcels from thee supplied IParcelProvider implementation, e.g. GnafBoundariesParcelProvider
        /// 
        public void LoadParcelsFromParcelProvider(IParcelProvider ParcelProvider)
        {

            try
            {
                // Batch size. The check below uses "r > BulkInserts", so each batch holds
                // BulkInserts + 1 documents (10001), not 10000.
                int BulkInserts = 10000;

                // define BulkWrite options; unsorted to improve performance
                BulkWriteOptions opt = new BulkWriteOptions();
                // With unordered writes the server keeps inserting the rest of a batch after one
                // document fails. Failures are only reported through OnStatusUpdate.
                opt.IsOrdered = false;
                opt.BypassDocumentValidation = false;

                // create a List of WriteMOdels of type BsonDocument for BulkWrite
                List<WriteModel<BsonDocument>> writeList = new List<WriteModel<BsonDocument>>();

                // Counts documents added since the last flush. It is reset together with writeList
                // so the two always agree.
                int r = 0;

                // Since we are recreating or updating the data source, use ParcelsAsBsonDocuments() from the parcelProvider object
                foreach (BsonDocument doc in ParcelProvider.ParcelsAsBsonDocuments(GeoSpatialColumnName, false))
                {
                    // Every document is inserted as new. Running the load twice adds duplicates
                    // unless the collection enforces a unique key.
                    writeList.Add(new InsertOneModel<BsonDocument>(doc));

                    r += 1;

                    if (r > BulkInserts)
                    {
                        // A failed batch is reported and then dropped. The loop continues with the
                        // next batch instead of aborting the whole load.
                        try { _collection.BulkWrite(writeList, opt); } catch (Exception ex) { this.OnStatusUpdate(0, true, ex.Message); };
                        r = 0;
                        writeList.Clear();
                        // Forces a collection after each flush to release the large batch of
                        // BsonDocuments before the next one is built.
                        GC.Collect();
                    }
                 }

 
                // cout = any remaining docs in writerList
                if (writeList.Count > 0)
                {
                    // Flushes the final partial batch. It is skipped when the provider yields
                    // nothing or the count lands exactly on a flush.
                    try { _collection.BulkWrite(writeList, opt); } catch (Exception ex) { this.OnStatusUpdate(0, true, ex.Message); };
                }
             }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); }
        }

        ///
        /// Get the list of Parcel Objects [GeoParcel] within the specified distance of a given point
        /// 
        public List<ParcelLocation> getParcelListNearPoint(double lat, double lng, double distanceMeters, int maxRecords)
        {
            List<ParcelLocation> ParcelList = new List<ParcelLocation>();

            // Any failure, such as a bad filter or a lost connection, is reported and yields the
            // parcels read so far, possibly an empty list. Nothing is thrown to the caller.
            try
            {
                // filter for near point
                BsonDocument NearAPointFilter = NearGeoCoordinateFilter(new GeoCoordinate(lng, lat), distanceMeters);

                // send query to the collection and build a list of parcels from the returned documents
                foreach (BsonDocument bsonDoc in _collection.Find( NearAPointFilter ).Limit( maxRecords ).ToEnumerable())
                { 
                    // Never null here. A document that cannot be read still produces a
                    // ParcelLocation with unset fields.
                    ParcelLocation rs = getParcelLocationFromBsonDocument(bsonDoc);
                    ParcelList.Add(rs);
                }


            }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); };

            return ParcelList;
        }

        ///
        /// Get the list of Parcel Objects [GeoParcel] within the specified distance of a given point, in BSonDocument Form
        /// 
        internal IEnumerable<BsonDocument> getParcelListNearPointAsBsonDocumentEnumerable( double lat, double lng, double distance, int maxRecords)
        {
            // Stays null if building the query throws, so callers must check for null as well as
            // for an empty sequence.
            IEnumerable<BsonDocument> retEnumerable = null;

            try
            {
                // filter for near point
                BsonDocument nearAPointFilter = NearGeoCoordinateFilter(new GeoCoordinate(lng, lat), distance);

                // send query to the collection and obtain an enumerable for returned documents
                retEnumerable = _collection.Find(nearAPointFilter).Limit(maxRecords).ToEnumerable();

            }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); };

            // return the IEnumerable object
            return retEnumerable;

        }

        ///
        /// Get the list of Parcel Objects [GeoParcel] that intersect with the supplied GeoMultiPolygon
        /// Useful for determining capacity output limits for wholesale parcel data
        /// 
        public List<ParcelLocation> getParcelListIntersectingMultiPolygon(GeoMultiPolygon geoMultiPolygon, int maxRecords)
        {
            // Same error contract as getParcelListNearPoint: failures are reported, and a partial
            // or empty list is returned.
            List<ParcelLocation> ParcelList = new List<ParcelLocation>();

            try
            {
                // filter for intersection with multiPolygon
                BsonDocument IntersectsMultiPolygonFilterDef = this.IntersectsMultiPolygonFilter(geoMultiPolygon);

                // send query to the collection and build a list of parcels from the returned documents
                foreach (BsonDocument bsonDoc in _collection.Find(IntersectsMultiPolygonFilterDef).Limit(maxRecords).ToEnumerable())
                {  
                    ParcelLocation rs = getParcelLocationFromBsonDocument(bsonDoc);
                    ParcelList.Add(rs);
                }


            }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); };

            return ParcelList;

        }


        ///
        /// Geocodes a street address to a parcel - since there are typically two "parcels" objects of parcel determined by the "on_title" or "off_title" properties.
        /// For strata titles (e.g. apartments), there may also be a large number of individual parcels for each address.
        /// This function returns a GeoParcel object for each parcel, which will then need to be filtered by other means, e.g. near point
        /// or calcuate used to exclude "off title" plots. 
        /// For non-strata properties, the "on title" parcel will be the main cadastral boundary of the block containing the street address 
        /// mainPropertyName,streetNo and ZipCode are mandatory
        /// The external information used for the geocoding is contained in UnitNoList, StreetActualList and StreetAliasList
        /// These are projected in from the address Objects of the GeoParcel. 
        ///
        ///
        ///     Update = 11/5/19. Default coordinate is now parcel MultiPolygon's "InteriorCoordinate"
        /// 
        public List<AddressLocation> GeocodeAddress(string streetNumber, string streetName, string streetNameImportant, string zip, int maxRecords)
        {
            // Only parcels whose document yields both a geometry and an address are usable. A
            // failure on one parcel aborts the whole loop through the outer catch, returning the
            // results gathered so far.
            List<AddressLocation> parcelAddressList = new List<AddressLocation>();

            try
            {
                // filter for specific address
                BsonDocument fullStreetZipSearchFilter = FullStreetZipSearchFilter(streetNumber, streetName, streetNameImportant, zip);

                // send query to the collection and iterate through the returned documents
                foreach (BsonDocument bsonDoc in _collection.Find(fullStreetZipSearchFilter).Limit(maxRecords).ToEnumerable())
                {
                    ParcelLocation rs = getParcelLocationFromBsonDocument(bsonDoc);

                    // getParcelLocationFromBsonDocument never returns null, so parcels with a
                    // missing geometry or address are skipped here as well.
                    if (rs != null && rs.ParcelMultiPolygon != null && rs.parcelAddress != null)
                    {
                        // geocode coordinates based on interiorCoordinate of PArcelMultiPolygon
                        GeoCoordinate pnt = rs.ParcelMultiPolygon.InteriorCoordinate;

                        // get parcelAddress that was read by getParcelLocationFromBsonDocument()
                        AddressLocation parcelAddresses = rs.parcelAddress;

                        // update coordinates in parcelAddress
                        parcelAddresses.Latitude = pnt.Latitude;
                        // The stored Latitude and Longitude are overwritten with the polygon's
                        // interior coordinate, so the geocoded point lies inside the parcel.
                        parcelAddresses.Longitude = pnt.Longitude;

                        parcelAddressList.Add(parcelAddresses);
                    }
                }

            }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); };

            return parcelAddressList;
        }

        #endregion

        #region internal helpers

        /// <summary>
        /// Create a parcel object from the supplied bsonDocument and a ParcelProvider
        /// </summary>
        /// <param name="bsonDoc">a document returned from Mongo Db containing a full BSon Parcel document from the collection.<param>
        /// Note to self: mongoDB may return a document formatted differently from the base collection. Both are still BsonDocumemts, so it's best to check for values if they exist, rather than to cast directly
        internal ParcelLocation getParcelLocationFromBsonDocument(BsonDocument bsonDoc)
        {
            // Created before the try so that a partly filled object is returned even if reading
            // fails midway.
            ParcelLocation parcelLocation = new ParcelLocation();

            try
            {
                // read multipolygon geometry and Parcel PID
                if (bsonDoc.Names.Contains(GeoSpatialColumnName))
                {
                    var bsonGeoObj = bsonDoc[GeoSpatialColumnName];
                    parcelLocation.ParcelMultiPolygon = GeoJsonHelper.GeoMultiPolygonFromBsonDocument(bsonGeoObj.AsBsonDocument);
                }


                // AsString throws if PARCEL_ID is stored as a non-string type. The outer catch
                // then leaves Parcel_Id null and skips the address read.
                if (bsonDoc.Names.Contains("PARCEL_ID"))
                {
                    parcelLocation.Parcel_Id = bsonDoc["PARCEL_ID"].AsString;
                }

                // load the parcelAddress object - this is now in a separte function as it's easier to maintain
                parcelLocation.parcelAddress = getAddressLocationFromOptimizedBsonDocument(bsonDoc);
                
             }
            catch (Exception ex)
            { this.OnStatusUpdate(0, true, ex.Message); };

              return parcelLocation;
        }

        ///
        /// helper function to read the address associated with a parcel boundary from BSon Document
        /// 
        private AddressLocation getAddressLocationFromOptimizedBsonDocument(BsonDocument bsonDoc)
        {
            // Returns null if any present field has an unexpected BSON type, for example a numeric
            // StreetNumber or an integer Latitude. In that case AsString or AsDouble throws.
            AddressLocation parcelAddress = null;

            try
            {
                parcelAddress = new AddressLocation();
                
                if (bsonDoc.Names.Contains("StreetNumber"))
                    parcelAddress.StreetNumber = bsonDoc["StreetNumber"].AsString; 

                if (bsonDoc.Names.Contains("StreetName"))
                    parcelAddress.StreetName = bsonDoc["StreetName"].AsString; 
                
                if (bsonDoc.Names.Contains("Unit"))
                        parcelAddress.Unit = bsonDoc["Unit"].AsString; 
                
                if (bsonDoc.Names.Contains("PostCode"))
                        parcelAddress.PostCode = bsonDoc["PostCode"].AsString; 
                
                if (bsonDoc.Names.Contains("Latitude"))
                    parcelAddress.Latitude = bsonDoc["Latitude"].AsDouble; 
                
                if (bsonDoc.Names.Contains("Longitude"))
                    parcelAddress.Longitude = bsonDoc["Longitude"].AsDouble;

            }
            catch
            { parcelAddress = null; }

              return parcelAddress;

        }
        # endregion
    }
}
