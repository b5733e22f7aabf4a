using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using GMap.NET;

namespace GPSHandler
{
   /// <summary>
   /// This class acts as a connector between ReverseGeocoder and the CloudMade reverse geocoding
   /// server.
   /// </summary>
   public class CloudMadeReverseGeocoder : IReverseGeocoder
   {
      #region Default Server
      const string DEFAULT_SERVER = "http://beta.geocoding.cloudmade.com/v3/";
      #endregion

      public CloudMadeReverseGeocoder()
      {
         // XML is the default because ParseAddressFrom only understands the XML response; other
         // formats would fail to parse.
         PayloadFormat = PayloadFormat.XML;
         APIKey = "YOUR_CLOUDMADE_API_KEY";
      }

      /// <summary>
      /// Every request to the server must be identified with the API key.
      /// </summary>
      public string APIKey { get; set; }

      #region Url Builder
      /// <summary>
      /// This method builds up the url for all requests.  Using lat lng fields.
      /// </summary>
      private string BuildURL(double lat, double lon)
      {
         var stringFormat = GetStringForPayloadFormat(PayloadFormat);

         // The API key is placed in the URL path, so every request carries it.
         return DEFAULT_SERVER + APIKey + "/api/geo.location.search.2?" +
         //Set the return format
         "format=" + stringFormat + "&" +
         //Select which data source(s) to search from.
         "source=" + DataSource + "&" +
         //enc The encoding that is used to encode the result data. It must be followed
         //by the name of an encoding or code page such as ISO-8859-1, UTF-16 or Shift_JIS. If not specified, 
         //UTF-8 is assumed. See the xml or list item formats for further documentation.
         "enc=" + EncodingFormat + "&" +
         //limit The maximum number of objects that will be returned. 
         // If not specified, the default limit is 10.
         "limit=" + MaxResultsToReturn.ToString() + "&" +
         //the search
         "q=[latitude=" + lat.ToString(CultureInfo.InvariantCulture) + "]" + "[longitude=" + lon.ToString(CultureInfo.InvariantCulture) + "]";
      }

      private string DataSource
      {
         get { return "OSM"; }
      }

      private int MaxResultsToReturn
      {
         get { return 10; }
      }

      private string EncodingFormat
      {
         get { return "UTF-8"; }
      }
      #endregion

      #region Payload Property
      public PayloadFormat PayloadFormat { get; set; }
      #endregion

      #region PayloadFormat String Converter
      /// <summary>
      /// Converts the payload format to the string used in the request.
      /// </summary>
      /// <param name="format">The desired return payload</param>
      private string GetStringForPayloadFormat(PayloadFormat format)
      {
         switch (format)
         {
            case PayloadFormat.XML:
               return "xml";
            case PayloadFormat.JSON:
               return "json";
            case PayloadFormat.HTML:
               return "html";
            case PayloadFormat.SDF:
               return "sdf";
            default:
               // Guards against enum values added to PayloadFormat without a matching request
               // string.
               throw new NotImplementedException("Unrecognized format type: " + format.ToString());
         }//end switch
      }
      #endregion

      /// <summary>
      /// A request to the server based on latitude and longitude.
      /// </summary>
      public string Request(double lat, double lng)
      {
         var reqUrl = BuildURL(lat, lng);
         return Request(reqUrl);
      }

      /// <summary>
      /// Performs a string request to the server.
      /// </summary>
      string Request(string url)
      {
         var request = new WebClient();
         string result = request.DownloadString(url);
         return result;
      }

      /// <summary>
      /// Parses an XML address string returned from the server.
      /// </summary>
      public List<Address> ParseAddressFrom(string cloudmadeXML)
      {
         var doc = new XmlDocument();
         // A null resolver stops the document from fetching external entities or DTDs while
         // loading.
         doc.XmlResolver = null;
         doc.LoadXml(cloudmadeXML);

         //Determines if the geocode was successful or was there a reason for no geocode response.
         if (WasRequestSuccessful(doc))
         {
            // Each Array node under places becomes one Address, so an empty places list yields an
            // empty list.
            var rootNode = doc.SelectNodes("Response/places/Array");
            var resultAddresses = new List<Address>();
            foreach (XmlNode child in rootNode)
            {
               var address = new Address();
               address.Country = valueOfNode(child, "country");
               address.State = valueOfNode(child, "state");
               address.City = valueOfNode(child, "city");
               // Missing parts become empty text in the concatenation, so a result with no number
               // reads as " Main St".
               address.Street = valueOfNode(child, "streetNumber") + " " 
                              + valueOfNode(child, "street");
               // -1 marks a coordinate that was missing or could not be parsed.
               address.Latitude = doubleValueOfNode(child, "position/lat", -1);
               address.Longitude = doubleValueOfNode(child, "position/lon", -1);
               resultAddresses.Add(address);
            }

            return resultAddresses;
         }
         else
         {
            // A failed status is turned into a GeocodingException, using the server message when
            // one is given.
            string reason = GetMessage(doc);
            if (string.IsNullOrEmpty(reason))
            {
               reason = "Search failed, no reason given.";
            }

            throw new GeocodingException(reason);
         }

      }

      /// <summary>
      /// Reads out the double value of the childnode name.  If cannot be assigned, default
      /// value is used instead.
      /// </summary>
      private double doubleValueOfNode(XmlNode parent, string nodeTag, double defaultValue)
      {
         var node = parent.SelectSingleNode(nodeTag);

         if (node != null && node.FirstChild != null)
         {
            try
            {
               // The server sends dot-decimal values, so they are parsed with the invariant
               // culture.
               return Double.Parse(node.FirstChild.Value, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
         }

         return defaultValue;
      }

      /// <summary>
      /// Reads out the string value of the childnode name.  If cannot be assigned,
      /// null is returned instead.
      /// </summary>
      /// <returns>String value of node, otherwise returns null</returns>
      private string valueOfNode(XmlNode parent, string nodeTag)
      {
         var node = parent.SelectSingleNode(nodeTag);

         if (node != null && node.FirstChild != null)
         {
            return node.FirstChild.Value;
         }

         return null;
      }

      /// <summary>
      /// Gets the error/success message from the xml
      /// </summary>
      private string GetMessage(XmlDocument doc)
      {
         // If the response has no status node, valueOfNode receives null and throws.
         var statusNode = doc.SelectSingleNode("Response/status");
         return valueOfNode(statusNode, "message");
      }

      /// <summary>
      /// Determines if a request was successful on the server from the payload
      /// of the response.
      /// </summary>
      /// <param name="doc">The cloudmade response of an address</param>
      /// <returns>True if successful, false otherwise</returns>
      private bool WasRequestSuccessful(XmlDocument doc)
      {
         var statusNode = doc.SelectSingleNode("Response/status");
         // A missing or unparsable success flag counts as failure.
         return BoolValueOfNode(statusNode, "success", false);
      }

      /// <summary>
      /// Gets the bool value of the node.  If unsuccessful, the default value is used instead.
      /// </summary>
      private bool BoolValueOfNode(XmlNode node, string childNodeName, bool defaultValue)
      {
         var childNode = node.SelectSingleNode(childNodeName);
         if (childNode != null && childNode.FirstChild != null)
         {
            try
            {
               return Boolean.Parse(childNode.FirstChild.Value);
            }
            catch
            {
            }
         }

         return defaultValue;
      }

      #region IReverseGeocoder Members

      public Address LocationToAddress(GeocodeAccuracyHint hint, Location loc)
      {         
         var url = BuildURL(loc.Lat, loc.Lon);
         string result = "";

         try
         {
            result = Request(url);
         }
         catch (Exception e)
         {
            // Any network error is wrapped so callers only need to catch GeocodingException.
            throw new GeocodingException("Failed to contact server.", e);
         }

         // Takes the first result; an empty places list is reported as a GeocodingException.
         var addresses = ParseAddressFrom(result);
         if (addresses.Count == 0)
         {
            throw new GeocodingException("No address found for the location.");
         }
         return addresses[0];
      }

      public Address AddressToLocation(Address address, ref bool addressHasChanged)
      {
         throw new NotImplementedException();
      }

      #endregion

      #region IReverseGeocoder Members

      public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }

      public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
      {
         throw new NotImplementedException();
      }
      #endregion
   }//end of class
}
