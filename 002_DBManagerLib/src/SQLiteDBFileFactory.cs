/*
 * Creates SQLite file accessors for a path and day, and prepares one by reporting whether its
 * connection is valid; an accessor that is not an SQLiteDBFile raises ArgumentException.
 */
using System;

namespace DBManagerLib
{
    public class SQLiteDBFileFactory : DBFileFactory
    {
        public DBFileAccessor CreateDBFile(string filepath, DateTime fileDay)
        {
            return new SQLiteDBFile(filepath, fileDay);
        }

        public bool PrepareDBFile(DBFileAccessor dbFile)
        {
            if (dbFile is SQLiteDBFile)
            {
                var p = (SQLiteDBFile)dbFile;
                return p.ConnectionIsValid;
            }
            throw new ArgumentException("SQlite factory passed invalid type of file handle to prepare.");
        }

    }
}
