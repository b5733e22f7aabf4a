/*
 * Tracks imported files: checks a path, and records folder, name, timestamp and count.
 */
using MongoDB.Bson;
using System;

namespace GeoAddressStore.MongoDbObjects
{
    public interface IMongoSetupMetaData
    {
        bool IsFileImported(string FilePath);
        void RecordImportedFile(string folder, string fileName, DateTime timeStamp, long count);

    }
}
