/*
 * Callback signature reporting an exception for a query result on a given database file.
 */
using System;

namespace DBManagerLib {
    public delegate void ErrorOccurred(DatabaseQueryResult result, DBFileAccessor file, Exception e);
}
