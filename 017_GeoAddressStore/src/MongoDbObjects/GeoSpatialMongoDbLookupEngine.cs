/*
 * Builds MongoDB query filters for address and geospatial lookups against the collection inherited
 * from MongoDbLookupEngine, with each subclass naming the geometry field through
 * GeoSpatialColumnName. Most methods only assemble and return a BsonDocument filter for callers to
 * pass to a query. IndexGeometryIsValid and CreateGeoSpatialndex are the two members that contact
 * the server. The $near filters need the 2dsphere index from CreateGeoSpatialndex, and the $text
 * clauses need a text index such as the one from the base CreateTextIndex, so both indexes should
 * exist before these filters are run.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace GeoAddressStore.MongoDbObjects
{
    public abstract class GeoSpatialMongoDbLookupEngine : MongoDbLookupEngine
    {
        /// <summary>
        /// Field holding the GeoJSON geometry; every spatial filter here and the 2dsphere index
        /// target this one field.
        /// </summary>
        public abstract string GeoSpatialColumnName { get; }


        internal GeoSpatialMongoDbLookupEngine(MongoClient client, IMongoDatabase database) : base(client, database)
        { }

        /// <summary>
        /// Makes user text match literally inside the $regex patterns below; null stays null and
        /// interpolates as empty, giving "(?i).*.*", which matches any string value.
        /// </summary>
        private static string EscapeRegex(string value)
        {
            return value == null ? null : Regex.Escape(value);
        }

        //The filters
        public bool IndexGeometryIsValid(BsonDocument bsonDocument)
        {
            // Probes the geometry by running a real $geoIntersects query, limited to one document;
            // any exception counts as invalid, so a server or connection failure also returns
            // false.
            bool isValid = false;
            try
            {
                var filter = new BsonDocument(GeoSpatialColumnName,
                new BsonDocument("$geoIntersects",
                        new BsonDocument("$geometry", bsonDocument)));
                var cursor = _collection.Find(filter, null).Limit(1);
                // Enumerating the cursor is what sends the query; the returned document is ignored
                // and only whether the call threw matters.
                foreach (var x in cursor.ToEnumerable())
                {
                    break;
                }
                isValid = true;
            }
            catch (Exception ex)
            {
                isValid = false;
            }
            return isValid;
        }
        /// <summary>
        /// Index failures are reported through StatusUpdate with 0 percent and the error flag
        /// instead of being thrown, so callers must subscribe to see them.
        /// </summary>
        public void CreateGeoSpatialndex()
        {
            try
            {
                var keys = Builders<BsonDocument>.IndexKeys.Geo2DSphere(GeoSpatialColumnName);
                var options = new CreateIndexModel<BsonDocument>(keys);
                _collection.Indexes.CreateOne(options);
            }
            catch (Exception ex)
            {
                base.OnStatusUpdate(0, true, ex.Message);
            }
        }
        /// <summary>
        /// With a GeoJSON point, $maxDistance is read in meters and the server returns matches
        /// sorted nearest first; $minDistance 0 keeps the point's own location in range.
        /// </summary>
        protected internal BsonDocument NearGeoCoordinateFilter(GeoCoordinate geoCoordinate, double distanceMeters)
        {
            var filter = new BsonDocument(GeoSpatialColumnName,
                                    new BsonDocument("$near",
                                        new BsonDocument { { "$geometry",  GeoJsonHelper.AsCustomBsonDocument(geoCoordinate) }, //Point
                                                            { "$maxDistance", distanceMeters }, {"$minDistance", 0 } }));
            return filter;
        }
        /// <summary>
        /// All clauses are ANDed: exact street number, $text search on streetName, then
        /// case-insensitive substring matches. An empty stored City, State or PostCode acts as a
        /// wildcard, and the city clause also passes when PostCode is in cityZipcodes. For example,
        /// with city "Springfield" and cityZipcodes ["62701"], a document with City "" and PostCode
        /// "62701" passes that clause.
        /// </summary>
        protected internal BsonDocument FullStreetCityStateZipSearchFilter(string streetNumber, string streetName, string streetNameImportant, string city, List<string> cityZipcodes, string state, string postCode)
        {
            // A null or empty street number drops the number clause by delegating to the
            // street-name-only variant, which is otherwise identical.
            if (string.IsNullOrEmpty(streetNumber))
                return this.StreetNameCityStateZipSearchFilter(streetName, streetNameImportant, city, cityZipcodes, state, postCode);
            var filter = new BsonDocument("$and", new BsonArray {
                    new BsonDocument("StreetNumber", new BsonDocument("$eq", streetNumber)),
                    new BsonDocument("$text", new BsonDocument("$search", streetName)),
                    new BsonDocument("StreetName", new BsonDocument("$regex", $"(?i).*{EscapeRegex(streetNameImportant)}.*")),
                    new BsonDocument("$or", new BsonArray { new BsonDocument("City", new BsonDocument("$regex", $"(?i).*{EscapeRegex(city)}.*")),
                                                            new BsonDocument("City", new BsonDocument("$eq", "")),
                                                             this.CityZipcodesFilter(cityZipcodes),
                                                            new BsonDocument("PostCode", new BsonDocument("$eq", ""))}),
                    new BsonDocument("$or", new BsonArray{new BsonDocument("State", new BsonDocument("$regex", $"(?i).*{EscapeRegex(state)}.*")),
                                                          new BsonDocument("State", new BsonDocument("$eq", ""))}),
                    new BsonDocument("$or", new BsonArray{new BsonDocument("PostCode", new BsonDocument("$regex", $"(?i).*{EscapeRegex(postCode)}.*")),
                                                          new BsonDocument("PostCode", new BsonDocument("$eq", ""))})
                });
            return filter;
        }

        /// <summary>
        /// Same clauses as FullStreetCityStateZipSearchFilter without the StreetNumber equality, so
        /// every house number on a matching street passes.
        /// </summary>
        protected internal BsonDocument StreetNameCityStateZipSearchFilter(string streetName, string streetNameImportant, string city, List<string> cityZipcodes, string state, string postCode)
        {
            var filter = new BsonDocument("$and", new BsonArray
                    {
                        new BsonDocument("$text", new BsonDocument("$search", streetName)),
                        new BsonDocument("StreetName", new BsonDocument("$regex", $"(?i).*{EscapeRegex(streetNameImportant)}.*")),
                        new BsonDocument("$or", new BsonArray { new BsonDocument("City", new BsonDocument("$regex", $"(?i).*{EscapeRegex(city)}.*")),
                                                                new BsonDocument("City", new BsonDocument("$eq", "")),
                                                                this.CityZipcodesFilter(cityZipcodes),
                                                                new BsonDocument("PostCode", new BsonDocument("$eq", ""))}),
                        new BsonDocument("$or", new BsonArray {
                                  new BsonDocument("State", new BsonDocument("$regex", $"(?i).*{EscapeRegex(state)}.*")),
                                  new BsonDocument("State", new BsonDocument("$eq", ""))}),
                        new BsonDocument("$or", new BsonArray {
                                 new BsonDocument("PostCode", new BsonDocument("$regex", $"(?i).*{EscapeRegex(postCode)}.*")),
                                 new BsonDocument("PostCode", new BsonDocument("$eq", ""))})
                    });
            return filter;
        }

        /// <summary>
        /// A null list throws in the foreach. An empty list gives $in [], which matches nothing, so
        /// the enclosing $or then depends on its other branches.
        /// </summary>
        protected internal BsonDocument CityZipcodesFilter(List<string> cityZipcodes)
        {
            var zipArray = new BsonArray();
            foreach (var zip in cityZipcodes)
            {
                zipArray.Add(zip);
            }
            var inFilter = new BsonDocument("$in", zipArray);
            var finaFilter = new BsonDocument("PostCode", inFilter);
            return finaFilter;
        }
        /// <summary>
        /// Postcode-only counterpart of the city/state search. It keeps the number, $text and
        /// street regex clauses, and a stored empty PostCode still passes.
        /// </summary>
        protected internal BsonDocument FullStreetZipSearchFilter(string streetNumber, string streetName, string streetNameImportant, string postCode)
        {
            if (string.IsNullOrEmpty(streetNumber))
                return this.StreetNameZipSearchFilter(streetName, streetNameImportant, postCode);
            var filter = new BsonDocument("$and", new BsonArray {
                    new BsonDocument("StreetNumber", new BsonDocument("$eq", streetNumber)),
                    new BsonDocument("$text", new BsonDocument("$search", streetName)),
                    new BsonDocument("StreetName", new BsonDocument("$regex", $"(?i).*{EscapeRegex(streetNameImportant)}.*")),
                    new BsonDocument("$or", new BsonArray { new BsonDocument("PostCode", new BsonDocument("$regex", $"(?i).*{EscapeRegex(postCode)}.*")),
                                                            new BsonDocument("PostCode", new BsonDocument("$eq", ""))})
                });
            return filter;
        }
        protected internal BsonDocument StreetNameZipSearchFilter(string streetName, string streetNameImportant, string postCode)
        {
            var filter = new BsonDocument("$and", new BsonArray
                    {
                        new BsonDocument("$text", new BsonDocument("$search", streetName)),
                        new BsonDocument("StreetName", new BsonDocument("$regex", $"(?i).*{EscapeRegex(streetNameImportant)}.*")),
                        new BsonDocument("$or", new BsonArray { new BsonDocument("PostCode", new BsonDocument("$regex", $"(?i).*{EscapeRegex(postCode)}.*")),
                                                                new BsonDocument("PostCode", new BsonDocument("$eq", ""))})
                    });
            return filter;
        }

        /// <summary>
        /// Requires both containment in the multipolygon and a position within distance of the
        /// point, read as meters because the point is GeoJSON; results come back sorted nearest
        /// first.
        /// </summary>
        protected internal BsonDocument InMultiPolygonNearGeoCoordinateFilter(GeoMultiPolygon geoMultiPolygon, GeoCoordinate geoCoordinate, double distance)
        {
            var filter = new BsonDocument("$and", new BsonArray{   new BsonDocument(GeoSpatialColumnName,
                                      new BsonDocument("$geoWithin",
                                      new BsonDocument("$geometry", GeoJsonHelper.AsCustomBsonDocument(geoMultiPolygon)))), //Polygon
                                    new BsonDocument(GeoSpatialColumnName,
                                    new BsonDocument("$near",
                                            new BsonDocument { { "$geometry",  GeoJsonHelper.AsCustomBsonDocument(geoCoordinate) }, //Point
                                                        { "$maxDistance", distance }, { "$minDistance", 0 } }))});
            return filter;
        }
        /// <summary>
        /// $geoIntersects matches geometries sharing any point with the multipolygon, while
        /// $geoWithin above requires the whole geometry to lie inside it.
        /// </summary>
        protected internal BsonDocument IntersectsMultiPolygonFilter(GeoMultiPolygon geoMultiPolygon)
        {
            var filter = new BsonDocument(GeoSpatialColumnName,
                               new BsonDocument("$geoIntersects",
                               new BsonDocument("$geometry", GeoJsonHelper.AsCustomBsonDocument(geoMultiPolygon))));
            return filter;
        }
    }
}
