/*
 * Implements IReverseGeocoder so that nothing resolves. LocationToAddress returns null,
 * AddressToLocation returns a new empty Address with the changed flag cleared, and rectangle
 * queries return new empty lists.
 */
using System.Collections.Generic;
using GMap.NET;

namespace GPSHandler
{
   public class NullReverseGeocoder : IReverseGeocoder
   {
      public NullReverseGeocoder() { }

      #region IReverseGeocoder Members

      public Address LocationToAddress(GeocodeAccuracyHint hint, Location loc)
      {
         return null;
      }

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         addressHasChanged = false;
         return new Address();
      }

      #endregion

      #region IReverseGeocoder Members

      /// <summary>
      /// Each call builds a fresh list, so a caller may modify the result without affecting later
      /// calls.
      /// </summary>
      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         return new List<GeoPolygon>();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         return new List<GeoLocation>();
      }

      #endregion
   }//end of class
}
