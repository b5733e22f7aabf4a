/*
 * Collection upkeep contract: drop and recreate the collection, build a text index, report the
 * document count.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System.Reflection.Emit;

namespace GeoAddressStore.MongoDbObjects
{
    public interface IMongoLookup
    {
        void DropReAddCollection();
        void CreateTextIndex();
        long DocumentCount { get; }
    }
}
