/*
 * Forwards every IReverseGeocoder call unchanged to an inner geocoder held in the settable
 * Geocoder property. Assigning a new geocoder takes effect on the next call, so the implementation
 * can be swapped while holders of this wrapper keep the same instance. The inner geocoder must be
 * non-null before any call, or the forwarding line throws NullReferenceException.
 */
using System.Collections.Generic;
using GMap.NET;
using GPSHandler;

namespace DatabaseViewer
{
    public class ReverseGeocodeWrapper : IReverseGeocoder
    {
        IReverseGeocoder geocoder;

        public IReverseGeocoder Geocoder
        {
            get { return geocoder; }
            set { geocoder = value; }
        }

        public ReverseGeocodeWrapper(IReverseGeocoder geocoder)
        {
            this.Geocoder = geocoder;
        }


        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            return Geocoder.AddressToLocation(address, ref addressHasChanged);
        }

        public IEnumerable<GeoLocation> GetAddressesInRect(GMap.NET.RectLatLng rect, int limit)
        {
            return Geocoder.GetAddressesInRect(rect, limit);
        }

        public IEnumerable<GeoPolygon> GetParcelsInRect(GMap.NET.RectLatLng rect, int limit)
        {
            return Geocoder.GetParcelsInRect(rect, limit);
        }


        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            return Geocoder.LocationToAddress(accuracyHint, loc);
        }
    }

}
