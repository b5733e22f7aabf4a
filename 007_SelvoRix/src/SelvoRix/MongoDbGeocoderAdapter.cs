/*
 * Adapts a MongoDB-backed address store to the reverse-geocoder interface. It offers forward
 * geocoding, reverse geocoding, and lookups of parcel outlines and address points inside a map
 * rectangle. Each call asks the shared MongoInitializer for its geocoder at call time. That
 * geocoder stays null until the background check succeeds, so every method has a fallback for the
 * missing case. The fallbacks are an empty Address, an Address marked "MongoDb unavailable", or an
 * empty sequence.
 */
using FileLogLib;
using GeoAddressStore;
using GeoAddressStore.MongoDbObjects;
using GMap.NET;
using GPSHandler;
using System;
using System.Collections.Generic;

namespace SelvoRix
{
    public class MongoDbGeocoderAdapter : IReverseGeocoder
    {
        private string _mongoDbHost = "localhost";
        private int _mongoDbPort = 27017;
        private string _mongoDbDatabaseName = "AddressDatabase";
        private MongoInitializer _mongoInitializer;
        /// <summary>
        /// Creating the initializer starts its background check at once, so early calls may find no
        /// geocoder and take the fallback paths.
        /// </summary>
        public MongoDbGeocoderAdapter(string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            _mongoDbHost = mongoDbHost;
            _mongoDbPort = mongoDbPort;
            _mongoDbDatabaseName = mongoDbDatabaseName;

            _mongoInitializer = new MongoInitializer(mongoDbHost, mongoDbPort, mongoDbDatabaseName);
        }

        /// <summary>
        /// Forward geocodes an address. It returns a copy of the input with the coordinates of the
        /// first match, and may replace the street fields with the stored spelling.
        /// addressHasChanged is set on every path.
        /// </summary>
        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            string street = address.Street;
            string city = address.City;
            string state = address.State;
            // The state abbreviation, when present, is preferred over the full state name for the
            // lookup.
            if (!String.IsNullOrEmpty(address.StateAbbreviated))
                state = address.StateAbbreviated;
            string postalCode = address.PostalCode;

            var geoAddressLookup = _mongoInitializer.GetGeocoder();
            // A null geocoder means the background check has not finished, or it found no usable
            // database.
            if (geoAddressLookup == null)
            {
                addressHasChanged = false;
                return new Address();
            }

            // Up to 10 matches are requested, but only the first one is used below.
            var results = geoAddressLookup.Geocode(street, city, state, postalCode, 10);
            
            if (results.Count > 0)
            {
                addressHasChanged = false;
                

                // The copy keeps every input field and takes only latitude and longitude from the
                // first match.
                Address returnAddress = new Address
                {
                    Country = address.Country,
                    County = address.County,
                    State = address.State,
                    StateAbbreviated = address.StateAbbreviated,
                    City = address.City,
                    Street = address.Street,
                    PostalCode = address.PostalCode,
                    Latitude = results[0].Latitude,
                    Longitude = results[0].Longitude,
                    DistanceFromLatLng = address.DistanceFromLatLng,
                };


                // The street is replaced only when both number and name are present, for example
                // "12" and "Main St" give "12 Main St". City, state and postcode are then
                // overwritten only where the match supplies a non-empty value.
                if (!String.IsNullOrEmpty(results[0].StreetNumber) && !String.IsNullOrEmpty(results[0].StreetNameTitleCase))
                {
                    addressHasChanged = true;
                    returnAddress.Street = results[0].StreetNumber + " " + results[0].StreetNameTitleCase;

                    if (!String.IsNullOrEmpty(results[0].CityTitleCase))
                    {
                        returnAddress.City = results[0].CityTitleCase;
                    }

                    if (!String.IsNullOrEmpty(results[0].State))
                    {
                        returnAddress.State = results[0].State;
                    }

                    if (!String.IsNullOrEmpty(results[0].PostCode))
                    {
                        returnAddress.PostalCode = results[0].PostCode;
                    }
                }
                return returnAddress;
            }

            // With no match, the result is an empty Address rather than the input address.
            addressHasChanged = false;
            // no change;
            return new Address();
        }

        /// <summary>
        /// Reverse geocodes a point to the nearest stored address. The Country field carries the
        /// text "MongoDb unavailable" when there is no geocoder or no result.
        /// </summary>
        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            var geoAddressLookup = _mongoInitializer.GetGeocoder();
            if (geoAddressLookup == null)
            {
                return new Address
                {
                    Country = "MongoDb unavailable"
                };
            }

            var results = geoAddressLookup.ReverseGeocode(loc.Lat, loc.Lon);
            
            if (results != null)
            {
                // The stored state goes into StateAbbreviated, and State and County are left
                // empty. An empty street number leaves the street with a leading space.
                Address returnAddress = new Address
                {
                    Country = results.Country,
                    County = "",
                    State = "",                    
                    StateAbbreviated = results.State,
                    City = results.CityTitleCase,
                    Street = results.StreetNumber + " " + results.StreetNameTitleCase,
                    PostalCode = results.PostCode,
                    Latitude = results.Latitude,
                    Longitude = results.Longitude
                };

                // Both points are built with longitude first, so the argument order matches for
                // the distance calculation.
                var point2 = new GeoCoordinate(loc.Lon, loc.Lat);
                var point1 = new GeoCoordinate((double)results.Longitude, (double)results.Latitude);

                // Distance in kilometres between the queried point and the matched record, so
                // callers can judge how close the match is.
                returnAddress.DistanceFromLatLng = point2.DistanceToKm(point1);

                return returnAddress;
            }

            return new Address
            {
                Country = "MongoDb unavailable"
            };
        }

        /// <summary>
        /// This is an explicit interface implementation, reachable only through IReverseGeocoder.
        /// It is a lazy iterator, so the geocoder is fetched on the first MoveNext and not when the
        /// method is called.
        /// </summary>
        IEnumerable<GPSHandler.GeoPolygon> IReverseGeocoder.GetParcelsInRect(GMap.NET.RectLatLng rect, int limit)
        {
            var geoAddressLookup = _mongoInitializer.GetGeocoder();
            if (geoAddressLookup != null)
            {
                // The region is passed as bottom latitude, left longitude, top latitude, right
                // longitude.
                var results = geoAddressLookup.GetParcelsInRegion(rect.LocationRightBottom.Lat, rect.LocationTopLeft.Lng, rect.LocationTopLeft.Lat, rect.LocationRightBottom.Lng, limit);

                foreach (var parcel in results)
                {
                    // Each polygon yields its exterior ring and then each hole as a separate
                    // GeoPolygon. One polygon with two holes therefore gives three GeoPolygons,
                    // which are indistinguishable by type.
                    foreach (var polygon in parcel.ParcelMultiPolygon.Polygons)
                    {
                        // exterior rings
                        GPSHandler.GeoPolygon gpsPolygon = new GPSHandler.GeoPolygon();
                        foreach (var pt in polygon.ExteriorGeoCoordinates)
                        {
                            gpsPolygon.Points.Add(new GPSHandler.GeoLocation { Lat = pt.Latitude, Lon = pt.Longitude });
                        }
                        yield return gpsPolygon;

                        // holes in polygon
                        foreach (var innerRing in polygon.Holes)
                        {
                            GPSHandler.GeoPolygon gpsPolygonHole = new GPSHandler.GeoPolygon();
                            foreach (var pt in innerRing)
                            {
                                gpsPolygonHole.Points.Add(new GPSHandler.GeoLocation { Lat = pt.Latitude, Lon = pt.Longitude });
                            }
                            yield return gpsPolygonHole;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields one point per stored address in the rectangle, up to limit. If no geocoder
        /// is available, the sequence is empty.
        /// </summary>
        public IEnumerable<GPSHandler.GeoLocation> GetAddressesInRect(GMap.NET.RectLatLng rect, int limit)
        {
            var geoAddressLookup = _mongoInitializer.GetGeocoder();
            if (geoAddressLookup != null)
            {
                var results = geoAddressLookup.GetAddressesInRegion(rect.LocationRightBottom.Lat, rect.LocationTopLeft.Lng, rect.LocationTopLeft.Lat, rect.LocationRightBottom.Lng, limit);

                foreach (var parcel in results)
                {
                    yield return new GeoLocation { Lat = parcel.Latitude, Lon = parcel.Longitude };
                }
            }
        }
    }
}
