/*
 * Exception for database errors, with a message and an optional inner exception.
 */
using System;

namespace DBManagerLib
{
    public class DatabaseException : Exception
    {
        public DatabaseException(string msg) : this(msg, null)
        { }

        public DatabaseException(string msg, Exception e) : base(msg, e)
        { }
    }
}
