/*
 * An exception carrying a message and, optionally, the exception that caused it.
 */
using System;

namespace GPSHandler
{
    public class ReverseGeocodingException : Exception
    {
        public ReverseGeocodingException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passes e to the base constructor, so callers see it as InnerException.
        /// </summary>
        public ReverseGeocodingException(string message, Exception e) : base(message, e)
        {
        }
    }
}
