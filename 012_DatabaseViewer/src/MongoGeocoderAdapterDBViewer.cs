/*
 * Answers geocoding requests for the viewer from a local MongoDB address store. Forward lookups
 * turn street, city, state and postal code into coordinates, reverse lookups turn a point into an
 * address with its distance, and two rectangle queries return parcel outlines and address points
 * for the map. The store is opened by a MongoInitializerDBViewer created in the constructor, which
 * loads it on a background thread. Each lookup method therefore first asks it for the geocoder and
 * falls back to an empty result while that is still null.
 */
namespace DatabaseViewer
{
    using System.Collections.Generic;
    using GeoAddressStore;
    using GeoAddressStore.Addresses;
    using GeoAddressStore.Parcels;
    using GMap.NET;
    using GPSHandler;
    using SelvoRix;

    public class MongoGeocoderAdapterDBViewer : IReverseGeocoder
    {
        private readonly MongoInitializerDBViewer _mongoInitializerDBViewer;

        private DispatchLicenseSettings _licenseSettings;

        /// <summary>
        /// Null while the background load has not finished or if it ended in an exception; true
        /// once address or parcel data was found, false otherwise.
        /// </summary>
        public bool? MongoDbValid => this._mongoInitializerDBViewer.MongoValid;

        public MongoGeocoderAdapterDBViewer()
        {
            // The load starts here on another thread, so lookups made right after construction see
            // no geocoder.
            this._mongoInitializerDBViewer = new MongoInitializerDBViewer("127.0.0.1", 27017, "ObleRo");
        }

        /// <summary>
        /// Forward-geocodes using only the first match: the input address is copied with that
        /// match's coordinates. When the geocoder is not loaded, the ref flag keeps whatever value
        /// the caller passed.
        /// </summary>
        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            string street = address.Street;
            string city = address.City;
            string state = address.State;

            // The abbreviation, when present, is sent instead of the full state name.
            if (!string.IsNullOrEmpty(address.StateAbbreviated))
            {
                state = address.StateAbbreviated;
            }

            string zip = address.PostalCode;
            
            var geocoder = this._mongoInitializerDBViewer.GetGeocoder();
            if (geocoder == null)
            {
                return new Address { Country = "UnitedStates" };
            }

            var results = geocoder.Geocode(street, city, state, zip, 10);

            if (results.Count > 0)
            {
                addressHasChanged = false;
                var resultsAddress = new Address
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
                        DistanceFromLatLng = address.DistanceFromLatLng
                    };

                // The flag becomes true only when the match has both parts, for example
                // StreetNumber "12" and StreetNameTitleCase "Main St" give Street "12 Main St". A
                // match lacking either keeps the input street, city, state and postcode.
                if (!string.IsNullOrEmpty(results[0].StreetNumber) && !string.IsNullOrEmpty(results[0].StreetNameTitleCase))
                {
                    addressHasChanged = true;
                    resultsAddress.Street = results[0].StreetNumber + " " + results[0].StreetNameTitleCase;
                    if (!string.IsNullOrEmpty(results[0].CityTitleCase))
                    {
                        resultsAddress.City = results[0].CityTitleCase;
                    }
                    if (!string.IsNullOrEmpty(results[0].State))
                    {
                        resultsAddress.State = results[0].State;                               
                    }
                    if (!string.IsNullOrEmpty(results[0].PostCode)) 
                    {
                        resultsAddress.PostalCode = results[0].PostCode;
                    }
                }

                return resultsAddress;
            }

            addressHasChanged = false;
            return new Address { Country = "UnitedStates" };
        }

        /// <summary>
        /// Reverse-geocodes the point to the single address the store returns. Its state code goes
        /// into StateAbbreviated while County and State are left empty, and an empty street number
        /// leaves Street starting with a space.
        /// </summary>
        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            var geocoder = this._mongoInitializerDBViewer.GetGeocoder();
            if (geocoder == null)
            {
                return new Address { Country = "UnitedStates" };
            }

            var results = geocoder.ReverseGeocode(loc.Lat, loc.Lon);

            if (results != null)
            {
                var resultsAddress = new Address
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

                // calculate distance to show
                // its important this is done after the resultsAddress is set with the lat,lon above
                var p1 = new GeoCoordinate(loc.Lon, loc.Lat);
                // Both points are built longitude first, so the distance is taken between the
                // requested point and the matched address with the same argument order.
                var resultLocationPoint = new GeoCoordinate(results.Longitude, results.Latitude);
                resultsAddress.DistanceFromLatLng = p1.DistanceToKm(resultLocationPoint);
                    
               return resultsAddress;
            }

            return new Address { Country = "UnitedStates" };
        }

        /// <summary>
        /// As an iterator this does no work, not even the geocoder check, until enumeration starts;
        /// each ring of each parcel polygon becomes its own GeoPolygon.
        /// </summary>
        IEnumerable<GPSHandler.GeoPolygon> IReverseGeocoder.GetParcelsInRect(RectLatLng rect, int limit)
        {
            var geocoder = this._mongoInitializerDBViewer.GetGeocoder();
            if (geocoder == null)
            {
                yield break;
            }

            // The region call receives the rectangle's bottom latitude and left longitude first,
            // then its top latitude and right longitude.
            var topLeftLat = rect.LocationRightBottom.Lat;
            var topLeftLng = rect.LocationTopLeft.Lng;
            var bottomRightLat = rect.LocationTopLeft.Lat;
            var bottomRightLng = rect.LocationRightBottom.Lng;

            List<ParcelLocation> results = geocoder.GetParcelsInRegion(topLeftLat, topLeftLng, bottomRightLat, bottomRightLng, limit);

            foreach (var parcel in results)
            {
                foreach (var polygon in parcel.ParcelMultiPolygon.Polygons)
                {
                    var gpsPolygon = new GPSHandler.GeoPolygon();
                    foreach(var extGeoCoord in polygon.ExteriorGeoCoordinates) 
                    {
                        gpsPolygon.Points.Add(new GPSHandler.GeoLocation { Lat = extGeoCoord.Latitude, Lon = extGeoCoord.Longitude });
                    }

                    // The exterior ring comes before the polygon's holes, so one polygon with two
                    // holes yields three GeoPolygons in that order.
                    yield return gpsPolygon;

                    // mongodb polygon exterior ring contains the holes but we should draw them too
                    foreach (var holes in polygon.Holes)
                    {
                        var gpsHolePolygon = new GPSHandler.GeoPolygon();
                         foreach(var holeCoord in holes) 
                         {
                               gpsHolePolygon.Points.Add(new GPSHandler.GeoLocation { Lat = holeCoord.Latitude, Lon = holeCoord.Longitude });
                         }
                         yield return gpsHolePolygon;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same corner mapping as GetParcelsInRect, passes limit through to the store and
        /// yields one point per returned address.
        /// </summary>
        public IEnumerable<GPSHandler.GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
        {
            var geocoder = this._mongoInitializerDBViewer.GetGeocoder();
            if (geocoder == null)
            {
                yield break;
            }

            var topLeftLat = rect.LocationRightBottom.Lat;
            var topLeftLng = rect.LocationTopLeft.Lng;
            var bottomRightLat = rect.LocationTopLeft.Lat;
            var bottomRightLng = rect.LocationRightBottom.Lng;

            List<AddressLocation> results = geocoder.GetAddressesInRegion(topLeftLat, topLeftLng, bottomRightLat, bottomRightLng, limit);

            foreach (AddressLocation addressLocation in results)
            {
                yield return new GPSHandler.GeoLocation { Lat = (addressLocation.Latitude), Lon = (addressLocation.Longitude) };
            }
        }
     }
}
