/*
 * Implements IReverseGeocoder without any lookup: LocationToAddress returns null for every
 * location, and the other members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GMap.NET;

namespace GPSHandler
{
   public class BingMapsReverseGeocoding : IReverseGeocoder
   {
      public BingMapsReverseGeocoding()
      {
         APIKey = "YOUR_BING_MAPS_API_KEY";
      }

      public string APIKey { get; set; }

      /// <summary>
      /// Callers receive the same null that the interface uses for "no address found", so they must
      /// already handle that case.
      /// </summary>
      public Address LocationToAddress(GeocodeAccuracyHint hint, Location loc)
      {
         return null;

      }

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         addressHasChanged = false;
         throw new NotImplementedException();
      }

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }
   }
}
