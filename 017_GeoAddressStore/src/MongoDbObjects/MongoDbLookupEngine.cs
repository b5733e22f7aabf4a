/*
 * Holds the client, database and collection handle for one named collection and reports errors
 * through the StatusUpdate event. The constructor reads the abstract CollectionName before any
 * subclass constructor body runs, so overrides must return a value that does not depend on
 * subclass fields.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;

namespace GeoAddressStore.MongoDbObjects
{
    public abstract class MongoDbLookupEngine : IMongoLookup
    {
        protected internal MongoClient _client = null;
        protected internal IMongoDatabase _database = null;
        protected internal IMongoCollection<BsonDocument> _collection = null;
        public abstract string CollectionName { get; }
        /// <summary>
        /// Each read runs a server count with an empty filter, which matches every document.
        /// </summary>
        public long DocumentCount { get { return _collection.CountDocuments(new BsonDocument()); } }
        internal MongoDbLookupEngine(MongoClient client, IMongoDatabase database)
        {
            try
            {
                _client = client;
                _database = database;
                _collection = _database.GetCollection<BsonDocument>(CollectionName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;
        /// <summary>
        /// Dropping removes the data and every index; the handle is refetched, and indexes such as
        /// the text and 2dsphere ones must be recreated afterwards.
        /// </summary>
        public void DropReAddCollection()
        {
            _database.DropCollection(CollectionName);
            _collection = _database.GetCollection<BsonDocument>(CollectionName);
        }
        public void CreateTextIndex()
        {
            try
            {
                // The wildcard "$**" text index covers every string field, which the $text clauses
                // in the geospatial filters rely on.
                var keys = Builders<BsonDocument>.IndexKeys.Text("$**");
                var options = new CreateIndexModel<BsonDocument>(keys);
                _collection.Indexes.CreateOne(options);
            }
            catch (Exception ex)
            {
                OnStatusUpdate(0, true, ex.Message);
            }
        }

        /// <summary>
        /// With no subscribers the null-conditional call does nothing, so reported errors are then
        /// lost.
        /// </summary>
        protected virtual void OnStatusUpdate(float  percentComplete, bool hasError, string Message)
        {
            StatusUpdateEventArgs e = new StatusUpdateEventArgs() { PercentComplete = percentComplete, HasError = hasError, Message = Message };
            StatusUpdate?.Invoke(this, e);
        }
    }
}
