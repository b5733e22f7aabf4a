/*
 * Supplies zipcode records as BSON documents for loading and raises status update events.
 */
using MongoDB.Bson;
using System;
using System.Collections.Generic;

namespace GeoAddressStore.Zipcodes
{
    public interface IZipcodeProvider
    {
        event EventHandler<StatusUpdateEventArgs> StatusUpdate;
        IEnumerable<BsonDocument> ZipcodesAsBsonDocuments();
    }
}
