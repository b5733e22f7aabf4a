/*
 * Stores address documents in a MongoDB collection and answers spatial and text lookups against
 * it. Loading streams BSON documents from an address provider and writes them in large unordered
 * bulk inserts. Each query asks a base-class helper for a filter, caps the result count with
 * Limit, turns every returned document into an AddressLocation and drops those lacking a street
 * number or street name. Failures are reported through OnStatusUpdate instead of being thrown, so
 * a query that fails returns an empty list.
 */
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson;
using MongoDB.Driver;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAddressStore.Addresses
{
    public class AddressLookupEngine : GeoSpatialMongoDbLookupEngine, IAddressLookupEngine
    {
        /// <summary>
        /// The geospatial field name is passed to the provider during loading and read back in
        /// getAddressLocationFromBsonDocument, so both sides use the same key.
        /// </summary>
        public override string CollectionName { get { return "Address"; } }
        public override string GeoSpatialColumnName { get { return "AddressCoordinate"; } }

        public AddressLookupEngine(MongoClient client, IMongoDatabase database) : base(client, database)
        {
        }

        /// <summary>
        /// Documents are buffered, and the buffer is flushed once the counter passes batchInterval.
        /// Because the counter is incremented before the check, each full batch holds 100,001
        /// inserts.
        /// </summary>
        public void LoadAddressRecordsFromAddressProvider(IAddressProvider AddressProvider)
        {
            try
            {
                int batchCounter = 0;
                int batchInterval = 100000;
                // With an unordered bulk write, MongoDB keeps inserting the rest of a batch after
                // one document fails; the driver then raises a single exception for the batch.
                BulkWriteOptions bwOptions = new BulkWriteOptions { IsOrdered = false, BypassDocumentValidation = false };
                List<WriteModel<BsonDocument>> batchInsertRecords = new List<WriteModel<BsonDocument>>();
                foreach (BsonDocument wrkBsonDocument in AddressProvider.AddressRecordsAsBsonDocuments(this.GeoSpatialColumnName))
                {
                    WriteModel<BsonDocument> wrkInsertOne = new InsertOneModel<BsonDocument>(wrkBsonDocument);
                    batchInsertRecords.Add(wrkInsertOne);
                    batchCounter++;
                    if (batchCounter > batchInterval)
                    {
                        try
                        {
                            _collection.BulkWrite(batchInsertRecords, bwOptions);
                        }
                        catch (Exception ex)
                        {
                            // A failed batch is reported and loading continues; its records are
                            // not retried, because the buffer is cleared below either way.
                            base.OnStatusUpdate(0, true, ex.Message);
                        }
                        batchCounter = 0;
                        batchInsertRecords.Clear();
                        // Forces a collection once the batch references are cleared, so the
                        // flushed documents can be reclaimed before the next batch builds up.
                        GC.Collect();
                    }
                }

                // write the remainder records
                if (batchInsertRecords.Count > 0)
                {
                    try
                    {
                        _collection.BulkWrite(batchInsertRecords, bwOptions);
                    }
                    catch (Exception ex)
                    {
                        base.OnStatusUpdate(0, true, ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception raised while enumerating the provider ends the load: batches
                // already written stay in the collection, and the unflushed buffer is discarded.
                OnStatusUpdate(0, true, ex.Message);
            }

        }

        /// <summary>
        /// Callers pass latitude before longitude, but GeoCoordinate takes longitude first.
        /// Documents are filtered after Limit, so fewer than maxRecords can come back even when
        /// more matches exist.
        /// </summary>
        public List<AddressLocation> getAddressListInMultiPolygonNearPoint(GeoMultiPolygon geoMultiPolygon, double lat, double lng, double distanceMeters, int maxRecords)
        {
            List<AddressLocation> wrkList = new List<AddressLocation>();
            try
            {
                BsonDocument searchFilter = InMultiPolygonNearGeoCoordinateFilter(geoMultiPolygon, new GeoCoordinate(lng, lat), distanceMeters);
                IEnumerable<BsonDocument> bsonDocumentEnum = _collection.Find(searchFilter).Limit(maxRecords).ToEnumerable();
                wrkList = getAddressListFromSearchResults(bsonDocumentEnum);
            }
            catch (Exception ex)
            {
                OnStatusUpdate(0, true, ex.Message);
            }
            return wrkList;
        }

        public List<AddressLocation> getAddressListIntersectingMultiPolygon(GeoMultiPolygon geoMultiPolygon, int maxRecords)
        {
            List<AddressLocation> wrkList = new List<AddressLocation>();
            try
            {
                BsonDocument searchFilter = IntersectsMultiPolygonFilter(geoMultiPolygon);
                // ToEnumerable is lazy, so the query actually runs inside
                // getAddressListFromSearchResults. wrkList is replaced only if that call succeeds.
                IEnumerable<BsonDocument> bsonDocumentEnum = _collection.Find(searchFilter).Limit(maxRecords).ToEnumerable();
                wrkList = getAddressListFromSearchResults(bsonDocumentEnum);
            }
            catch (Exception ex)
            {
                OnStatusUpdate(0, true, ex.Message);
            }
            return wrkList;
        }


        public List<AddressLocation> getAddressListNearPoint(double lat, double lng, double maxDistanceMeters, int maxRecords)
        {
            List<AddressLocation> wrkList = new List<AddressLocation>();
            try
            {
                BsonDocument searchFilter = NearGeoCoordinateFilter(new GeoCoordinate(lng, lat), maxDistanceMeters);
                IEnumerable<BsonDocument> bsonDocumentEnum = _collection.Find(searchFilter).Limit(maxRecords).ToEnumerable();
                wrkList = getAddressListFromSearchResults(bsonDocumentEnum);
            }
            catch (Exception ex)
            {
                OnStatusUpdate(0, true, ex.Message);
            }
            return wrkList;
        }

        /// <summary>
        /// Keeps only documents where both StreetNumber and StreetName are non-empty; a conversion
        /// error in any document propagates to the caller's catch.
        /// </summary>
        public List<AddressLocation> getAddressListFromSearchResults(IEnumerable<BsonDocument> bsonDocEnum)
        {
            List<AddressLocation> wrkList = new List<AddressLocation>();
            foreach (BsonDocument wrkBsonDoc in bsonDocEnum)
            {
                AddressLocation wrkAddress = getAddressLocationFromBsonDocument(wrkBsonDoc);
                if (!string.IsNullOrEmpty(wrkAddress.StreetNumber) && !string.IsNullOrEmpty(wrkAddress.StreetName))
                {
                    wrkList.Add(wrkAddress);
                }
            }

            return wrkList;
        }

        /// <summary>
        /// The base helper combines all the address parts into one filter. The loop only copies the
        /// already-filtered list, so a failure at any point still returns an empty list.
        /// </summary>
        public List<AddressLocation> GeocodeAddress(string streetNumber, string streetName, string streetNameImportant, string city, List<string> cityZipcodes, string state, string zip, int maxRecords)
        {
            List<AddressLocation> wrkList = new List<AddressLocation>();
            try
            {
                BsonDocument searchFilter = FullStreetCityStateZipSearchFilter(streetNumber, streetName, streetNameImportant, city, cityZipcodes, state, zip);
                IEnumerable<BsonDocument> bsonDocumentEnum = _collection.Find(searchFilter).Limit(maxRecords).ToEnumerable();
                foreach (AddressLocation wrkAddress in getAddressListFromSearchResults(bsonDocumentEnum))
                {
                    wrkList.Add(wrkAddress);
                }

            }
            catch (Exception ex)
            {
                OnStatusUpdate(0, true, ex.Message);
            }
            return wrkList;
        }

        /// <summary>
        /// A missing field leaves the default (0 or ""), while a present field of the wrong BSON
        /// type makes AsDouble or AsString throw. Coordinates are read in GeoJSON order: index 0 is
        /// longitude and index 1 is latitude.
        /// </summary>
        public AddressLocation getAddressLocationFromBsonDocument(BsonDocument bsonDoc)
        {
            AddressLocation wrkAddress = new AddressLocation();
            if (bsonDoc.Names.Contains(GeoSpatialColumnName))
            {
                var wrkGeospatial = bsonDoc[GeoSpatialColumnName];
                wrkAddress.Longitude = wrkGeospatial["coordinates"][0].AsDouble;
                wrkAddress.Latitude = wrkGeospatial["coordinates"][1].AsDouble;
            }

            if (bsonDoc.Names.Contains("StreetNumber"))
            {
                wrkAddress.StreetNumber = bsonDoc["StreetNumber"].AsString;
            }
            if (bsonDoc.Names.Contains("StreetName"))
            {
                wrkAddress.StreetName = bsonDoc["StreetName"].AsString;
            }
            if (bsonDoc.Names.Contains("Unit"))
            {
                wrkAddress.Unit = bsonDoc["Unit"].AsString;
            }
            if (bsonDoc.Names.Contains("City"))
            {
                wrkAddress.City = bsonDoc["City"].AsString;
            }
            if (bsonDoc.Names.Contains("State"))
            {
                wrkAddress.State = bsonDoc["State"].AsString;
            }
            if (bsonDoc.Names.Contains("PostCode"))
            {
                wrkAddress.PostCode = bsonDoc["PostCode"].AsString;
            }
            return wrkAddress;
        }


    }

}
