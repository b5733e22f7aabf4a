/*
 * General exception type with a message and an optional inner exception; the one-argument form
 * passes null.
 */
using System;

namespace MapPointInterface
{
    public class MapPointInterfaceException : Exception
    {
        public MapPointInterfaceException(string msg) : this(msg, null) { }
        public MapPointInterfaceException(string msg, Exception e) : base(msg, e) { }
    }
}
