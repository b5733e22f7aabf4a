using System;
using CustomSerializer;

namespace DBManagerLib
{
    /// <summary>
    /// Convert DateTime objects to our format for storing "times" in the db.
    /// Product of being object agnostic.
    /// </summary>
    public class DateTimeDBConverter : DBObjectConverter
    {

        /// <summary>
        /// The object must be a DateTime; any other type fails at the cast with
        /// InvalidCastException.
        /// </summary>
        public String Serialize(Object obj)
        {
            return SQLiteDBFile.DateTimeToString((DateTime)obj);
        }

        public Object Unserialize(String s)
        {
            return DateTime.Parse(s);
        }

        public String GetDBDataType()
        {
            return "TEXT";
        }

    }

}
