using System;
using System.Collections.Generic;
using GMap.NET;

namespace GPSHandler
{
   /// <summary>
   /// A general purpose reverse geocoder user interface and can operate with
   /// many geocoding sources depending on the network connection string
   /// supplied.
   /// </summary>
   public interface IReverseGeocoder
   {
      /// <summary>
      /// Converts a Decimal Latitude/Longitudonal Location into a human readable
      /// not nearly as computer readable address format.
      /// </summary>
      /// <param name="hint">The desired accuracy indicated in a range from 0.0 to 1.0</param>
      /// <param name="loc">The latitude/longitude value to geocode</param>
      /// <returns>The nearby address of the latitude/longitude location, or null if none
      /// could be determined.</returns>
      /// <exception cref="GeocodingException">If there was an exception reverse geocoding anywhere
      /// along the line.</exception>
      Address LocationToAddress(GeocodeAccuracyHint hint, Location loc);

      /// <summary>
      /// Takes a human readble address and converts it to, sometimes, in both forward and reverse geocoding
      /// services, under/over estimates to the location of where the actual geocoder truly feels is
      /// most accurate for the given address.
      /// </summary>
      /// <param name="address">The address to geocode from an address to a location.</param>
      /// <param name="addressHasChanged">A reference boolean, if the address was geocoded and
      /// was changed, this will be set true.</param>
      /// <returns>An Address if successfully geocoded or null if the address was not understood by the
      /// geocoding service.</returns>
      /// <exception cref="GeocodingException">A geocoding exception will be thrown
      /// when a geocoding error is detected.</exception>
      Address AddressToLocation(Address address, ref bool addressHasChanged);


      /// <summary>
      /// limit caps how many results are returned.
      /// </summary>
      IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit);
      IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit);
   }

   /// <summary>
   /// Response formats a geocoder can request; the CloudMade parser reads only XML.
   /// </summary>
   public enum PayloadFormat
   {
      XML,
      JSON,
      HTML,
      SDF
   }
}
