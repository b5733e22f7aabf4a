/*
 * Contract for converting an object to and from a string, and for naming the database column type
 * it uses.
 */
using System;

namespace DBManagerLib {
    public interface DBObjectConverter {
        String Serialize(Object obj);
        Object Unserialize(String s);
        String GetDBDataType();
    }

}
