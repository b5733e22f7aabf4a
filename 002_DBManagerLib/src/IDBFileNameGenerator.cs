/*
 * Contract that maps a date to a database file name.
 */
using System;

namespace DBManagerLib {
    public interface IDBFileNameGenerator {
        String GetDBNameFor(DateTime date);
    }

}
