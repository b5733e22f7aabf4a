/*
 * Satisfies IReverseGeocoder with interface members that all throw NotImplementedException. It
 * adds a separate ReverseGeocode method that takes raw latitude and longitude and returns null for
 * any input.
 */
using System;
using System.Collections.Generic;
using GMap.NET;

namespace GPSHandler
{
   public class MockReverseGeocoder : IReverseGeocoder
   {
      public MockReverseGeocoder(){}

      #region IReverseGeocoder Members

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         throw new NotImplementedException();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }

      public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
      {
         throw new NotImplementedException();
      }

      #endregion

      /// <summary>
      /// This method is not part of the interface, so it is reachable only through a
      /// MockReverseGeocoder reference, not through IReverseGeocoder.
      /// </summary>
      public Address ReverseGeocode(double latitude, double longitude)
      {
         return null;
      }
   }
}
