/*
 * Wraps any failure while attaching to or configuring MapPoint, under a fixed message.
 */
using System;

namespace MapPointInterface
{
    public class MapPointNotAvailableException : Exception
    {
        public MapPointNotAvailableException(Exception inner)
            : base("MapPoint is not available", inner)
        {
        }
    }
}
