namespace GPSHandler
{
   /// <summary>
   /// Holds a latitude and longitude location for performing operations like reverse
   /// geocoding.
   /// </summary>
   public class Location
   {
      /// <summary>
      /// Location of a point.
      /// </summary>
      public Location()
         : this(0, 0)
      { 
      }

      /// <summary>
      /// Location of a point.
      /// </summary>
      public Location(double lat, double lon)
      {
         // Setters are private, so a Location cannot change after construction; the default
         // constructor gives 0,0.
         this.Lat = lat;
         this.Lon = lon;
      }

      /// <summary>
      /// Latitude in Map Cordinates
      /// </summary>
      public double Lat { get; private set; }

      /// <summary>
      /// Longitude in Map Cordinates
      /// </summary>
      public double Lon { get; private set; }
   }
}
