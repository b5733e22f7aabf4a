/*
 * Implements IReverseGeocoder with results that never fail. Any location yields an address with
 * empty text fields that echoes the input coordinates, any address yields a new empty Address, and
 * rectangle queries yield empty sequences.
 */
using System.Collections.Generic;
using System.Linq;
using GMap.NET;

namespace GPSHandler
{
   public class BlankReverseGeocoder : IReverseGeocoder
   {
      public BlankReverseGeocoder() {}

      #region IReverseGeocoder Members

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         addressHasChanged = false;
         return new Address();
      }

      /// <summary>
      /// Text fields are empty strings rather than null, so callers can format them without null
      /// checks. DistanceFromLatLng is set to 1, and Latitude and Longitude copy loc; for example,
      /// (12.5, -3.0) comes back unchanged.
      /// </summary>
      public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
      {
         return new Address
                                    {
                                       City = "",
                                       Country = "",
                                       County = "",
                                       DistanceFromLatLng = 1,
                                       Latitude = loc.Lat,
                                       Longitude = loc.Lon,
                                       PostalCode = "",
                                       State = "",
                                       StateAbbreviated = "",
                                       Street = ""
                                    };
      }

      #endregion

      #region IReverseGeocoder Members

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         return Enumerable.Empty<GeoPolygon>();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         return Enumerable.Empty<GeoLocation>();
      }

      #endregion
   }
}
