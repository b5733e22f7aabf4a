/*
 * Resolves a location to an address by first testing it against a fixed list of geofences; when
 * one contains the point, it returns an address whose City is that fence's name. Otherwise it
 * defers to a wrapped IReverseGeocoder. The fence list is copied at construction, so later changes
 * to the caller's collection do not affect lookups. Address-to-location and rectangle queries pass
 * straight through to the wrapped geocoder.
 */
using System;
using GMap.NET;
using System.Collections.Generic;

namespace GPSHandler
{
   public class AreaNameReverseGeocoder : IReverseGeocoder
   {
      private readonly IReverseGeocoder geocoder;
      /// <summary>
      /// Copy of the fences, searched in order; the first fence whose HitTest accepts the point
      /// wins, so overlapping fences resolve to the earlier one.
      /// </summary>
      private readonly List<IGeoFence> areaNames;

      public AreaNameReverseGeocoder(IEnumerable<IGeoFence> values, IReverseGeocoder geocoder)
      {
         if (geocoder == null)
         {
            throw new ArgumentNullException("Geocoder cannot be null");
         }
         if (values == null)
         {
            throw new ArgumentNullException("fences cannot be null");
         }

         foreach (var fence in values)
         {
            if (values == null)
            {
               throw new ArgumentNullException("No fence can be null");
            }
         }

         this.geocoder = geocoder;
         areaNames = new List<IGeoFence>(values);
      }

      /// <summary>
      /// Returns null when no fence contains the location, which LocationToAddress treats as the
      /// signal to ask the wrapped geocoder.
      /// </summary>
      public Address LocationToAddressFromAreaNames(Location location)
      {
         foreach (var fence in areaNames)
         {
            if (fence.HitTest(location.Lat, location.Lon))
            {
               var address = createAddressForFence(fence);
               return address;
            }
         }

         return null;
      }

      private Address createAddressForFence(IGeoFence fence)
      {
         var address = new Address()
         {
            City = fence.Name,
         };
         return address;
      }

      #region IReverseGeocoder Members

      public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
      {
         var address = LocationToAddressFromAreaNames(loc);
         if (address != null)
         {
            return address;
         }

         // A GeocodingException from the wrapped geocoder becomes a null result; any other
         // exception still propagates to the caller.
         try
         {
            return geocoder.LocationToAddress(accuracyHint, loc);
         }
         catch (GeocodingException)
         {
            return null;
         }
      }

      #endregion

      #region IReverseGeocoder Members


      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         return geocoder.AddressToLocation(address, ref addressHasChanged);
      }

      #endregion

      #region IReverseGeocoder Members

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         return geocoder.GetParcelsInRect(rect, limit);
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         return geocoder.GetAddressesInRect(rect, limit);
      }
      #endregion
   }
}
