// Stand-in for the MongoDB server (mongod): the in-memory databases and the commands the driver sends.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;

namespace MongoServer
{
    /// <summary>
    /// A command failure, sent back as an ok:0 reply with the given error code.
    /// </summary>
    internal class CommandException : Exception
    {
        public int Code { get; }
        public string CodeName { get; }

        public CommandException(int code, string codeName, string message) : base(message)
        {
            Code = code;
            CodeName = codeName;
        }
    }

    /// <summary>
    /// One collection: documents in insertion order, the set of their _id values and the index specs.
    /// Stored documents are never changed, so they can be handed out and cached against. Each
    /// 2dsphere index is backed by a tree of shape envelopes, built when first queried after an insert.
    /// </summary>
    internal class Collection
    {
        public readonly List<BsonDocument> Documents = new List<BsonDocument>();
        public readonly HashSet<BsonValue> Ids = new HashSet<BsonValue>();
        private readonly Dictionary<string, STRtree<int>> geoTrees = new Dictionary<string, STRtree<int>>();
        public readonly List<BsonDocument> Indexes = new List<BsonDocument>
        {
            new BsonDocument { { "v", 2 }, { "key", new BsonDocument("_id", 1) }, { "name", "_id_" } }
        };

        public IEnumerable<string> GeoFields => IndexKeys.Where(k => k.Value == "2dsphere").Select(k => k.Name);

        /// <summary>The key of the collection's text index, or null when it has none.</summary>
        public BsonDocument TextIndexKey => Indexes.Select(i => i["key"].AsBsonDocument).FirstOrDefault(k => k.Any(e => e.Value == "text"));

        private IEnumerable<BsonElement> IndexKeys => Indexes.SelectMany(i => i["key"].AsBsonDocument);

        public void Add(BsonDocument document)
        {
            Ids.Add(document["_id"]);
            Documents.Add(document);
            geoTrees.Clear();
        }

        /// <summary>
        /// The documents (in insertion order) whose shapes at a 2dsphere-indexed field may touch the area.
        /// </summary>
        public IEnumerable<BsonDocument> Touching(string field, Envelope area)
        {
            if (!geoTrees.TryGetValue(field, out var tree))
            {
                geoTrees[field] = tree = new STRtree<int>();
                for (int i = 0; i < Documents.Count; i++)
                {
                    var extent = new Envelope();
                    foreach (Geometry shape in Filter.ValuesAt(Documents[i], field).Select(GeoJson.Stored).Where(g => g != null))
                        extent.ExpandToInclude(shape.EnvelopeInternal);
                    if (!extent.IsNull)
                        tree.Insert(extent, i);
                }
                tree.Build();
            }
            return tree.Query(area).OrderBy(i => i).Select(i => Documents[i]);
        }
    }

    /// <summary>
    /// An open cursor: the remaining results of a find or aggregate, fetched with getMore.
    /// </summary>
    internal class Cursor
    {
        public string Ns;
        public List<BsonDocument> Results;
        public int Position;
    }

    /// <summary>
    /// All databases (name → collection name → collection) and open cursors. Commands run one at a
    /// time under a single lock; each is logged as one line "command db[.collection]".
    /// </summary>
    internal class Store
    {
        private const int MaxWireVersion = 17;
        private const int DefaultFirstBatch = 101;
        private const int BatchBytes = 16 * 1024 * 1024;
        private readonly object sync = new object();
        private readonly Dictionary<string, Dictionary<string, Collection>> databases = new Dictionary<string, Dictionary<string, Collection>>();
        private readonly Dictionary<long, Cursor> cursors = new Dictionary<long, Cursor>();
        private readonly Random random = new Random();

        public BsonDocument Run(BsonDocument command, string db, int connectionId)
        {
            string name = command.ElementCount > 0 ? command.GetElement(0).Name : "";
            BsonValue target = command.ElementCount > 0 ? command[0] : BsonNull.Value;
            string line = name + " " + db + (target.IsString ? "." + target.AsString : "");
            lock (sync)
            {
                BsonDocument reply;
                try
                {
                    reply = Execute(name, command, db, target.IsString ? target.AsString : null, connectionId);
                }
                catch (CommandException ex)
                {
                    reply = Error(ex.Code, ex.CodeName, ex.Message);
                }
                catch (Exception ex)
                {
                    reply = Error(1, "InternalError", ex.Message);
                }
                Console.WriteLine(reply.Contains("errmsg") ? line + " !! " + reply["errmsg"] : line);
                return reply;
            }
        }

        public static BsonDocument Error(int code, string codeName, string message)
        {
            return new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
        }

        private static BsonDocument Ok(BsonDocument fields = null)
        {
            var reply = fields ?? new BsonDocument();
            reply.Add("ok", 1.0);
            return reply;
        }

        private BsonDocument Execute(string name, BsonDocument command, string db, string collectionName, int connectionId)
        {
            switch (name)
            {
                case "hello":
                case "isMaster":
                case "ismaster":
                    return Ok(new BsonDocument
                    {
                        { "helloOk", true },
                        { name == "hello" ? "isWritablePrimary" : "ismaster", true },
                        { "maxBsonObjectSize", 16 * 1024 * 1024 },
                        { "maxMessageSizeBytes", 48000000 },
                        { "maxWriteBatchSize", 100000 },
                        { "localTime", DateTime.UtcNow },
                        { "connectionId", connectionId },
                        { "minWireVersion", 0 },
                        { "maxWireVersion", MaxWireVersion },
                        { "readOnly", false }
                    });
                case "ping":
                    return Ok();
                case "listDatabases":
                    return Ok(new BsonDocument
                    {
                        { "databases", new BsonArray(databases.Where(d => d.Value.Count > 0).Select(d => new BsonDocument { { "name", d.Key }, { "sizeOnDisk", 0L }, { "empty", false } })) },
                        { "totalSize", 0L }
                    });
                case "find":
                    return Find(command, db, collectionName);
                case "getMore":
                    return GetMore(command, db);
                case "killCursors":
                    return KillCursors(command);
                case "insert":
                    return Insert(command, db, collectionName);
                case "aggregate":
                    return Aggregate(command, db, collectionName);
                case "createIndexes":
                    return CreateIndexes(command, db, collectionName);
                case "drop":
                    return Drop(db, collectionName);
                case "dropDatabase":
                    databases.Remove(db);
                    return Ok(new BsonDocument("dropped", db));
                default:
                    throw new CommandException(59, "CommandNotFound", $"no such command: '{name}'");
            }
        }

        private Collection GetCollection(string db, string name, bool create)
        {
            if (name == null)
                throw new CommandException(73, "InvalidNamespace", "collection name must be a string");
            if (!databases.TryGetValue(db, out var collections))
            {
                if (!create)
                    return null;
                databases[db] = collections = new Dictionary<string, Collection>();
            }
            if (!collections.TryGetValue(name, out var collection) && create)
                collections[name] = collection = new Collection();
            return collection;
        }

        /// <summary>
        /// Supports filter, limit (negative or singleBatch: one batch only), skip and batchSize;
        /// results come in insertion order, or nearest first for a $near filter.
        /// </summary>
        private BsonDocument Find(BsonDocument command, string db, string collectionName)
        {
            Collection collection = GetCollection(db, collectionName, false);
            var filter = new Filter(command.GetValue("filter", new BsonDocument()).AsBsonDocument, collection);
            IEnumerable<BsonDocument> results = collection == null ? Enumerable.Empty<BsonDocument>() : filter.Run(filter.Candidates());
            results = results.Skip(command.GetValue("skip", 0).ToInt32());
            long limit = command.GetValue("limit", 0).ToInt64();
            if (limit != 0)
                results = results.Take((int)Math.Min(Math.Abs(limit), int.MaxValue));
            bool singleBatch = limit < 0 || command.GetValue("singleBatch", false).ToBoolean();
            int batchSize = command.Contains("batchSize") ? command["batchSize"].ToInt32() : DefaultFirstBatch;
            return StartCursor(db + "." + collectionName, results.ToList(), batchSize, singleBatch);
        }

        private BsonDocument StartCursor(string ns, List<BsonDocument> results, int batchSize, bool singleBatch)
        {
            var cursor = new Cursor { Ns = ns, Results = results };
            BsonArray batch = NextBatch(cursor, batchSize);
            long id = 0;
            if (!singleBatch && cursor.Position < results.Count)
            {
                do
                    id = (long)(random.NextDouble() * long.MaxValue);
                while (id == 0 || cursors.ContainsKey(id));
                cursors[id] = cursor;
            }
            return Ok(new BsonDocument("cursor", new BsonDocument { { "firstBatch", batch }, { "id", id }, { "ns", ns } }));
        }

        /// <summary>
        /// Up to batchSize documents (0: no count limit) and about 16 MiB, but at least one document.
        /// </summary>
        private static BsonArray NextBatch(Cursor cursor, int batchSize)
        {
            var batch = new BsonArray();
            long bytes = 0;
            while (cursor.Position < cursor.Results.Count && (batchSize <= 0 || batch.Count < batchSize))
            {
                BsonDocument document = cursor.Results[cursor.Position];
                bytes += document.ToBson().Length;
                if (batch.Count > 0 && bytes > BatchBytes)
                    break;
                batch.Add(document);
                cursor.Position++;
            }
            return batch;
        }

        private BsonDocument GetMore(BsonDocument command, string db)
        {
            long id = command["getMore"].ToInt64();
            if (!cursors.TryGetValue(id, out var cursor))
                throw new CommandException(43, "CursorNotFound", $"cursor id {id} not found");
            BsonArray batch = NextBatch(cursor, command.GetValue("batchSize", 0).ToInt32());
            if (cursor.Position >= cursor.Results.Count)
            {
                cursors.Remove(id);
                id = 0;
            }
            return Ok(new BsonDocument("cursor", new BsonDocument { { "nextBatch", batch }, { "id", id }, { "ns", cursor.Ns } }));
        }

        private BsonDocument KillCursors(BsonDocument command)
        {
            var killed = new BsonArray();
            var notFound = new BsonArray();
            foreach (BsonValue id in command.GetValue("cursors", new BsonArray()).AsBsonArray)
                (cursors.Remove(id.ToInt64()) ? killed : notFound).Add(id);
            return Ok(new BsonDocument { { "cursorsKilled", killed }, { "cursorsNotFound", notFound }, { "cursorsAlive", new BsonArray() }, { "cursorsUnknown", new BsonArray() } });
        }

        /// <summary>
        /// Adds an ObjectId _id (first) where missing; a duplicate _id (11000) or an unreadable
        /// geometry in a 2dsphere-indexed field (16755) becomes a write error, and an ordered insert
        /// stops at the first one.
        /// </summary>
        private BsonDocument Insert(BsonDocument command, string db, string collectionName)
        {
            Collection collection = GetCollection(db, collectionName, true);
            bool ordered = command.GetValue("ordered", true).ToBoolean();
            var writeErrors = new BsonArray();
            int inserted = 0;
            BsonArray documents = command.GetValue("documents", new BsonArray()).AsBsonArray;
            for (int i = 0; i < documents.Count; i++)
            {
                BsonDocument document = documents[i].AsBsonDocument;
                if (!document.Contains("_id"))
                    document.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                string problem = collection.Ids.Contains(document["_id"])
                    ? $"E11000 duplicate key error collection: {db}.{collectionName} index: _id_ dup key: {{ _id: {document["_id"]} }}"
                    : GeoKeyProblem(collection, document);
                if (problem != null)
                {
                    writeErrors.Add(new BsonDocument { { "index", i }, { "code", problem.StartsWith("E11000") ? 11000 : 16755 }, { "errmsg", problem } });
                    if (ordered)
                        break;
                    continue;
                }
                collection.Add(document);
                inserted++;
            }
            var reply = new BsonDocument("n", inserted);
            if (writeErrors.Count > 0)
                reply.Add("writeErrors", writeErrors);
            return Ok(reply);
        }

        private static string GeoKeyProblem(Collection collection, BsonDocument document)
        {
            foreach (string field in collection.GeoFields)
            {
                string problem = Filter.ValuesAt(document, field).Take(1).Select(GeoJson.StoredProblem).FirstOrDefault();
                if (problem != null)
                    return $"Can't extract geo keys: {field}: {problem}";
            }
            return null;
        }

        /// <summary>
        /// Only the pipeline shape CountDocuments sends: $match, optional $skip/$limit, then a $group
        /// on a constant _id whose fields are all {$sum: number}.
        /// </summary>
        private BsonDocument Aggregate(BsonDocument command, string db, string collectionName)
        {
            Collection collection = GetCollection(db, collectionName, false);
            IEnumerable<BsonDocument> results = collection?.Documents ?? new List<BsonDocument>();
            foreach (BsonValue stageValue in command["pipeline"].AsBsonArray)
            {
                BsonElement stage = stageValue.AsBsonDocument.GetElement(0);
                switch (stage.Name)
                {
                    case "$match":
                        var filter = new Filter(stage.Value.AsBsonDocument, collection);
                        if (filter.HasNear)
                            throw new CommandException(2, "BadValue", "$geoNear, $near, and $nearSphere are not allowed in this context");
                        results = filter.Run(results).ToList();
                        break;
                    case "$skip":
                        results = results.Skip(stage.Value.ToInt32()).ToList();
                        break;
                    case "$limit":
                        results = results.Take(stage.Value.ToInt32()).ToList();
                        break;
                    case "$group":
                        results = Group(stage.Value.AsBsonDocument, results.Count());
                        break;
                    default:
                        throw new CommandException(40324, "Location40324", $"Unrecognized pipeline stage name: '{stage.Name}' (not served by this stand-in)");
                }
            }
            BsonDocument cursorOptions = command.GetValue("cursor", new BsonDocument()).AsBsonDocument;
            return StartCursor(db + "." + collectionName, results.ToList(), cursorOptions.GetValue("batchSize", DefaultFirstBatch).ToInt32(), false);
        }

        private static List<BsonDocument> Group(BsonDocument spec, int count)
        {
            BsonValue id = spec.GetValue("_id", BsonNull.Value);
            if (id.IsString && id.AsString.StartsWith("$") || id.IsBsonDocument)
                throw new CommandException(2, "BadValue", "only a constant $group _id is served by this stand-in");
            var group = new BsonDocument("_id", id);
            foreach (BsonElement field in spec.Where(e => e.Name != "_id"))
            {
                BsonValue sum = field.Value.IsBsonDocument ? field.Value.AsBsonDocument.GetValue("$sum", BsonNull.Value) : BsonNull.Value;
                if (!sum.IsNumeric)
                    throw new CommandException(2, "BadValue", $"only {{$sum: number}} is served by this stand-in ({field.Name})");
                if (sum.IsDouble)
                    group.Add(field.Name, sum.AsDouble * count);
                else
                {
                    long total = sum.ToInt64() * count;
                    group.Add(field.Name, total >= int.MinValue && total <= int.MaxValue ? (BsonValue)(int)total : total);
                }
            }
            return count == 0 ? new List<BsonDocument>() : new List<BsonDocument> { group };
        }

        /// <summary>
        /// Keeps each spec (with v:2 added); an identical spec again is a no-op, a clash of name or
        /// key is an error, and a new 2dsphere index fails if a stored geometry cannot be read.
        /// </summary>
        private BsonDocument CreateIndexes(BsonDocument command, string db, string collectionName)
        {
            bool created = GetCollection(db, collectionName, false) == null;
            Collection collection = GetCollection(db, collectionName, true);
            int before = collection.Indexes.Count;
            foreach (BsonValue value in command["indexes"].AsBsonArray)
            {
                BsonDocument spec = value.AsBsonDocument.DeepClone().AsBsonDocument;
                BsonDocument key = spec["key"].AsBsonDocument;
                string name = spec["name"].AsString;
                if (!spec.Contains("v"))
                    spec.InsertAt(0, new BsonElement("v", 2));
                BsonDocument sameName = collection.Indexes.FirstOrDefault(i => i["name"] == name);
                BsonDocument sameKey = collection.Indexes.FirstOrDefault(i => i["key"].Equals(key));
                if (sameName != null && sameName["key"].Equals(key))
                    continue;
                if (sameName != null)
                    throw new CommandException(86, "IndexKeySpecsConflict", $"An existing index has the same name as the requested index but a different key: {name}");
                if (sameKey != null)
                    throw new CommandException(85, "IndexOptionsConflict", $"Index already exists with a different name: {sameKey["name"]}");
                if (key.Any(e => e.Value == "text") && collection.TextIndexKey != null)
                    throw new CommandException(85, "IndexOptionsConflict", "only one text index per collection allowed");
                foreach (BsonElement geo in key.Where(e => e.Value == "2dsphere"))
                {
                    var probe = new Collection();
                    probe.Indexes.Add(new BsonDocument("key", new BsonDocument(geo.Name, "2dsphere")));
                    string problem = collection.Documents.Select(d => GeoKeyProblem(probe, d)).FirstOrDefault(p => p != null);
                    if (problem != null)
                        throw new CommandException(16755, "Location16755", problem);
                }
                collection.Indexes.Add(spec);
            }
            return Ok(new BsonDocument { { "createdCollectionAutomatically", created }, { "numIndexesBefore", before }, { "numIndexesAfter", collection.Indexes.Count } });
        }

        /// <summary>
        /// Dropping a missing collection succeeds too; a database left with no collection is no longer listed.
        /// </summary>
        private BsonDocument Drop(string db, string collectionName)
        {
            Collection collection = GetCollection(db, collectionName, false);
            if (collection != null)
                databases[db].Remove(collectionName);
            var reply = new BsonDocument("ns", db + "." + collectionName);
            if (collection != null)
                reply.Add("nIndexesWas", collection.Indexes.Count);
            return Ok(reply);
        }
    }
}
