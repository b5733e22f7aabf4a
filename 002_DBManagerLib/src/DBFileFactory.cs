/*
 * Contract for creating a database file accessor for a path and day, and for preparing that
 * accessor.
 */
using System;

namespace DBManagerLib {
    public interface DBFileFactory {
        DBFileAccessor CreateDBFile(String dbfilePath, DateTime fileDay);
        bool PrepareDBFile(DBFileAccessor dbFile);
    }
}
