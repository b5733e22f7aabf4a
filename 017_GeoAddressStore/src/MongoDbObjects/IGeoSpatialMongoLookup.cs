/*
 * Adds geospatial index creation to the basic collection lookup contract.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System.Reflection.Emit;

namespace GeoAddressStore.MongoDbObjects
{
    public interface IGeoSpatialMongoLookup : IMongoLookup
    {
        void CreateGeoSpatialndex();
    }
}
