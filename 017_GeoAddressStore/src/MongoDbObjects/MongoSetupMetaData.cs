using System;
using System.IO;
using MongoDB.Bson;
using MongoDB.Driver;

namespace GeoAddressStore.MongoDbObjects
{
    /// <summary>
    /// Records in the SetupMetaData collection which archives were loaded, when, and how many
    /// documents each added.
    /// </summary>
    public class MongoSetupMetaData : MongoDbLookupEngine, IMongoSetupMetaData
    {
        public override string CollectionName => "SetupMetaData";

        public MongoSetupMetaData(MongoClient client, IMongoDatabase database) : base(client, database) { }

        /// <summary>
        /// True when a load of the file, by its folder and name, is recorded.
        /// </summary>
        public bool IsFileImported(string FilePath)
        {
            var filter = new BsonDocument("$and", new BsonArray {
                    new BsonDocument("Folder", new BsonDocument("$eq", Path.GetDirectoryName(FilePath))),
                    new BsonDocument("FileName", new BsonDocument("$eq", Path.GetFileName(FilePath))) });
            return _collection.Find(filter).Limit(1).Any();
        }

        public void RecordImportedFile(string folder, string fileName, DateTime timeStamp, long count)
        {
            var record = new AddressSettingsFile { TimeStamp = $"{timeStamp:u}", Folder = folder, FileName = fileName, Count = count };
            _collection.InsertOne(record.ToBsonDocument());
        }
    }
}
