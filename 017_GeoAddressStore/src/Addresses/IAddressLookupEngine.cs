/*
 * Contracts for loading addresses: an engine that consumes a provider, and a provider yielding
 * BSON documents keyed by a caller-named coordinate field.
 */
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;

namespace GeoAddressStore.Addresses
{
    public interface IAddressLookupEngine : IGeoSpatialMongoLookup
    {
        void LoadAddressRecordsFromAddressProvider(IAddressProvider AddressProvider);

    }

    public interface IAddressProvider
    {
        event EventHandler<StatusUpdateEventArgs> StatusUpdate;

        IEnumerable<BsonDocument> AddressRecordsAsBsonDocuments(string geoSpatialColumnName);

    }
}
