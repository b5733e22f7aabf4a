using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using GMap.NET;

namespace GPSHandler
{
   /// <summary>
   /// A reverse geocoding implementation of Geonames.
   /// </summary>
   public class GeonamesReverseGeocoder : IReverseGeocoder
   {
      /// <summary>
      /// Plain HTTP endpoint; Server can be changed after construction to point elsewhere.
      /// </summary>
      private const string DEFAULT_SERVER = "http://api.geonames.org/";
      private const string serviceName = "extendedFindNearby";

      public GeonamesReverseGeocoder()
      {
         Server = DEFAULT_SERVER;
         UserName = "YOUR_GEONAMES_USERNAME";
      }

      public string Server { get; set; }

      /// <summary>
      /// Each request to the Geonames service must have a username as
      /// a validation.
      /// </summary>
      public string UserName { get; set; }

      #region URL Builder
      /// <summary>
      /// Constructs the url request based on a lat/lng value.
      /// </summary>
      private string BuildURL(double lat, double lng)
      {
         string serviceRequest = Server + serviceName + "?";
         // Coordinates are rounded to four decimals, about 11 m of latitude; for example 40.712776
         // becomes 40.7128. The format uses the invariant culture for the decimal separator.
         string latLng = "lat=" + string.Format(CultureInfo.InvariantCulture, "{0:0.0000}", lat) + "&";
         latLng += "lng=" + string.Format(CultureInfo.InvariantCulture, "{0:0.0000}", lng) + "&";
         // The username is appended last and is required by the service on every request.
         string username = "username=" + UserName;

         return serviceRequest + latLng + username;
      }
      #endregion

      /// <summary>
      /// Required for http requests.
      /// </summary>
      public string Request(double lat, double lng)
      {
         string url = BuildURL(lat, lng);
         return Request(url);
      }

      /// <summary>
      /// This is a blocking function that does http request to the server.
      /// </summary>
      private string Request(string url)
      {
         var request = new WebClient();
         string result = request.DownloadString(url);
         return result;
      }

      /// <summary>
      /// Searches the passed in node tag and returns the string value if can be read out.
      /// </summary>
      private string valueOfNode(XmlNode parent, string nodeTag)
      {
         XmlNode node = parent.SelectSingleNode(nodeTag);

         if (node != null && node.FirstChild != null)
         {
            return node.FirstChild.Value;
         }

         return null;
      }

      /// <summary>
      /// Searches the passed in node tag and returns the double value if can be read out.
      /// </summary>
      private double doubleValueOfNode(XmlNode parent, string nodeTag, double defaultValue)
      {
         XmlNode node = parent.SelectSingleNode(nodeTag);

         if (node != null && node.FirstChild != null)
         {
            try
            {
               return double.Parse(node.FirstChild.Value, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
         }

         return defaultValue;

      }

      /// <summary>
      /// Returns the address from the first node of addresses found.
      /// </summary>
      private Address parseAddressNode(XmlDocument document)
      {
         // An empty Address is returned when the response has no address node, so callers get
         // all-null fields rather than null.
         var address = new Address();

         const string addressPath = "geonames/address";
         XmlNodeList addresses = document.SelectNodes(addressPath);

         if (addresses != null && addresses.Count > 0)
         {
            var firstAddress = addresses[0];
            address.Street = valueOfNode(firstAddress, "streetNumber") + 
                             " " + valueOfNode(firstAddress, "street");
            // 0 marks a coordinate that was missing or could not be parsed.
            address.Latitude = doubleValueOfNode(firstAddress, "lat", 0);
            address.Longitude = doubleValueOfNode(firstAddress, "lng", 0);
            address.DistanceFromLatLng = doubleValueOfNode(firstAddress, "distance", 0);
            address.PostalCode = valueOfNode(firstAddress, "postalcode");
            address.City = valueOfNode(firstAddress, "placename");
            address.StateAbbreviated = valueOfNode(firstAddress, "adminCode1");
            address.State = valueOfNode(firstAddress, "adminName1");
            // Country holds the two-letter country code here, not the country name.
            address.Country = valueOfNode(firstAddress, "countryCode");
            address.County = valueOfNode(firstAddress, "adminName2");
         }

         return address;
      }

      #region IReverseGeocoder Members

      public Address LocationToAddress(GeocodeAccuracyHint hint, Location loc)
      {
         var results = new Address();
         string url = BuildURL(loc.Lat, loc.Lon);

         string response = null;
         try
         {
            response = Request(url);
         }
         catch
         {
            // The original network exception is not kept as the inner exception.
            throw new GeocodingException("Failed to reach reverse geocoding server.");
         }

         var doc = new XmlDocument();
         doc.XmlResolver = null;
         // Malformed XML is ignored, leaving results as the empty Address created above.
         try
         {
            doc.LoadXml(response);
            results = parseAddressNode(doc);
         }
         catch
         {
         }

         // results is never null at this point, since parseAddressNode always returns an instance.
         if (results == null)
         {
            throw new GeocodingException("Reverse geocoding service busy or unavilable.");
         }

         return results;
      }

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         addressHasChanged = false;
         throw new System.NotImplementedException();
      }

      #endregion

      #region IReverseGeocoder Members

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         throw new System.NotImplementedException();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         throw new System.NotImplementedException();
      }

      #endregion
   }//end of class
}
