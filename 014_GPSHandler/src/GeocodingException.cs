using System;

namespace GPSHandler
{
   /// <summary>
   /// GeocodingException
   /// </summary>
   public class GeocodingException : Exception
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public GeocodingException(string msg)
         : this(msg, null)
      {
         
      }


      /// <summary>
      /// Constructor
      /// </summary>
      public GeocodingException(string msg, Exception innerException)
         : base(msg, innerException)
      {
         
      }
   }
}
