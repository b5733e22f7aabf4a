/*
 * Reads and writes the Zipcodes collection through the base engine's _collection. Loading inserts
 * whatever an IZipcodeProvider yields. Lookups find a city and state by exact zip, through a
 * static cache shared by all instances, or list the zips whose city and optional state contain the
 * given text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
using MongoDB.Driver;

namespace GeoAddressStore.Zipcodes
{
    class ZipcodeLookupEngine : MongoDbLookupEngine,IZipcodeLookupEngine
    {
        public override string CollectionName
        {
            get { return "Zipcodes"; }
        }


        public ZipcodeLookupEngine(MongoClient client, IMongoDatabase database) : base(client, database)
        {

        }

        /// <summary>
        /// InsertMany enumerates the provider's lazy sequence here, so parsing and progress events
        /// happen during this call. A failure is reported as an error status at 0 percent and then
        /// swallowed; documents written before it are not removed.
        /// </summary>
        public void LoadZipcodesFromZipcodeProvider(IZipcodeProvider ZipcodeProvider)

        {
            try
            {

                //Batch insert is faster
                _collection.InsertMany(ZipcodeProvider.ZipcodesAsBsonDocuments());

            }
            catch (Exception e)
            {
                OnStatusUpdate(0, true, e.Message);
                //this will report it, and continue;
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance and never cleared; lookups scan it linearly.
        /// </summary>
        static List<ZipCityStateRecord> cachedZipcodes = new List<ZipCityStateRecord>();

        /// <summary>
        /// A miss queries MongoDB and caches the result even when the zip was not found. Later
        /// calls for that zip then return the empty record without a query.
        /// </summary>
        internal ZipCityStateRecord getCachedCityStateFromZip(string zipCode)
        {
            var retrievedFromCache = cachedZipcodes.Where(z => z.Zip == zipCode).FirstOrDefault();
            if(retrievedFromCache == null)
            {
                var retVal = getCityStateFromZip(zipCode);
                cachedZipcodes.Add(retVal);
                return retVal;
            }
            else
            {
                return retrievedFromCache;
            }
        }

       /// <summary>
       /// Matches Zip as an exact string. When nothing is found, the record has only Zip set, with
       /// City and State null.
       /// </summary>
       ZipCityStateRecord getCityStateFromZip(string zipCode)
        {
            ZipCityStateRecord  zipRecord = new ZipCityStateRecord();
            zipRecord.Zip = zipCode;
            var filter = new BsonDocument("Zip", new BsonDocument("$eq", zipCode));
            var x = _collection.Find(filter).FirstOrDefault();
            if (x != null)
            {
                zipRecord = getZipCityStateFromBsonDocument(x);

            }
            return zipRecord;
        }

        /// <summary>
        /// City and state match case-insensitively as escaped substrings, and a null or empty city
        /// matches every record. For example, city spring with state il matches SPRINGFIELD in IL.
        /// A MaxRecords of 0 means no limit to the driver.
        /// </summary>
        public List<string> zipCodesForCityState(string city, string state, int MaxRecords)
        {
            List<string> retList = new List<string>();
            var filter = new BsonDocument();
            if (string.IsNullOrEmpty(state))
                filter = new BsonDocument("City", new BsonDocument("$regex", string.Format("(?i).*{0}.*", Regex.Escape(city ?? ""))));
            else
                filter = new BsonDocument("$and", new BsonArray() { new BsonDocument("City", new BsonDocument("$regex", string.Format("(?i).*{0}.*", Regex.Escape(city ?? "")))), new BsonDocument("State", new BsonDocument("$regex", string.Format("(?i).*{0}.*", Regex.Escape(state)))) });


            List<ZipCityStateRecord> returns = _collection.Find(filter).Limit(MaxRecords).ToList().Select(bson => getZipCityStateFromBsonDocument(bson)).ToList<ZipCityStateRecord>();

            return returns.Select(z => z.Zip).ToList();
        }

        /// <summary>
        /// Missing fields stay null. City is title-cased and State uppercased, so SPRINGFIELD and
        /// il give Springfield and IL; a non-string value throws from AsString.
        /// </summary>
        ZipCityStateRecord getZipCityStateFromBsonDocument(BsonDocument bsonDoc)
        {
            var zipRecord = new ZipCityStateRecord();
            if (bsonDoc.Names.Contains("City"))
            {
                zipRecord.City = bsonDoc["City"].AsString;
                zipRecord.City = zipRecord.CityTitleCase;
                
            }
            if (bsonDoc.Names.Contains("State"))
            {
                zipRecord.State = bsonDoc["State"].AsString.ToUpper();
            }

            if (bsonDoc.Names.Contains("Zip"))
            {
                zipRecord.Zip = bsonDoc["Zip"].AsString;
            }




            return zipRecord;
        }
    }
}
