/*
 * Contract for one database file: existence and row count, querying rows or a count, inserting
 * objects, transaction start and end, closing, and upkeep of its full-text index and notes table.
 * It extends IDisposable and also redeclares Dispose next to Close.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DBManagerLib {
    // Manages a single file
    public interface DBFileAccessor : IDisposable {
        String GetFileID();
        bool FileExists { get; }
        List<DBObject> QueryDatabase(SQLiteDatabaseQuery query, DBManager manager, List<long> primaryKeyList);
        DatabaseOffsetInfo QueryDatabaseCount(SQLiteDatabaseQuery query, DBManager manager);
        void StartTransaction();
        void EndTransaction();
        void Close();
        void Dispose();
        int Insert(DBObject obj, HashSet<FieldInfo> queryableFields);
        long Count { get; }
        void RepopulateFtsIndex(List<string> queryableFields);
        void FixNotesTable();
        bool CheckNotesTableExists();
    }
}
