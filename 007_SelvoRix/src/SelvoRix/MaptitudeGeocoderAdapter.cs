/*
 * Adapts a Maptitude reverse geocoder to the application's IReverseGeocoder interface. Each
 * adapter owns a MaptitudeInitializer, whose constructor starts a background thread that probes
 * Maptitude and publishes a geocoder only once that geocoder reports it is ready. Every operation
 * first asks the initializer for that geocoder. When none is available yet, the operation throws
 * GeocodingException, and the message tells a maptitude probe that is still running apart from one
 * that has finished without a usable geocoder. LocationToAddress turns a coordinate into an
 * Address through FindAddressFromLocation and CreateAddressFrom.
 */
using GMap.NET;
using GPSHandler;
using MaptitudeReverseGeocoder;
using MapPointInterface;
using System;
using System.Collections.Generic;

namespace SelvoRix
{
    public class MaptitudeGeocoderAdapter : IReverseGeocoder
    {
        /// <summary>
        /// Creating this initializer starts its probe thread at once, so constructing an adapter
        /// begins probing Maptitude and each adapter runs its own probe.
        /// </summary>
        readonly MaptitudeInitializer maptitudeInitializer;

        public MaptitudeGeocoderAdapter()
        {
            maptitudeInitializer = new MaptitudeInitializer();
        }

        /// <summary>
        /// Three-state readiness: false means the probe failed or produced no geocoder, true means
        /// it is ready, and null means a geocoder exists but is not yet ready.
        /// </summary>
        public bool? ReadySuccess
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // if more than 0, failure, so stop trying
                int failures = MaptitudeReverseGeocode.MaptitudeInitFailureCount;
                // The failure count is static on MaptitudeReverseGeocode, so a failure recorded
                // anywhere makes every adapter report false without consulting its own
                // initializer.
                if (failures > 0)
                {
                    return false;
                }
                //otherwise, we could get a geocoder
                MaptitudeReverseGeocode geocoder = maptitudeInitializer.GetGeocoder();

                // The initializer assigns its geocoder only after Init has run, and it clears the
                // geocoder when the probe fails, so null here covers both a probe still running
                // and a failed probe.
                if (geocoder == null)
                {
                    return false;
                }

                // The probe keeps a geocoder only if it was ready at that moment; readiness is
                // read again here on each call.
                if (geocoder.ReadyToReverseGeocode)
                {
                    return true;
                }
                else
                {
                    //un-determined
                    return null;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            addressHasChanged = false;
            if (maptitudeInitializer.GetGeocoder() != null)
            {
                Address geoCodedAddress = address;
                try
                {
                    string state = !string.IsNullOrEmpty(address.State) ? address.State : address.StateAbbreviated;
                    StreetAddress streetAddress = new StreetAddress(address.City, state, address.PostalCode, address.Street, address.Country);
                    return geoCodedAddress;
                }
                catch (Exception ex)
                {
                    throw new GeocodingException(MapPointStringConstants.ErrorProcessingMapPointAddressToLocation, ex);
                }
            }
            else
            { 
                // ThreadRunning is cleared in the probe's finally block, so it stays true only
                // until the probe ends, whether the probe succeeded or failed.
                if (maptitudeInitializer.ThreadRunning)
                {
                    throw new GeocodingException("unable to perform AddressToLocation operation. Maptitude is still initializing");
                }
                throw new GeocodingException(MapPointStringConstants.MapPointIsNotActive);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
        {
            return new GeoLocation[] { };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
        {
            return new GeoPolygon[] { };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            MaptitudeReverseGeocode geocoder = maptitudeInitializer.GetGeocoder();

            if (geocoder != null)
            {
                // The coordinate is split into latitude and longitude, and both are forwarded to
                // the Maptitude lookup.
                return FindAddressFromLocation(geocoder, accuracyHint, loc.Lat, loc.Lon);
            }
            else
            {
                if (maptitudeInitializer.ThreadRunning)
                {
                    throw new GeocodingException("unable to perform LocationToAddress operation. Maptitude is still initializing");
                }
                throw new GeocodingException(MapPointStringConstants.MapPointIsNotActive);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Address FindAddressFromLocation(MaptitudeReverseGeocode geocoder,
            GeocodeAccuracyHint accuracyHint, double latitude, double longitude)
        {
            try
            {
                MaptitudeAddress streetAddress = geocoder.ReverseGeocode(latitude, longitude);
                // A lookup that finds nothing returns null rather than throwing, so callers of
                // LocationToAddress must handle a null Address.
                if (streetAddress != null)
                {
                    return CreateAddressFrom(streetAddress, latitude, longitude);
                }
                else
                {
                    //We chose not to throw an exception in this case
                    //A flag could be set in the address object to signal no result was found
                    return null;
                }
            }
            catch (Exception ex)
            {
                // This wraps every exception raised in the try block, including any from
                // CreateAddressFrom, in a single GeocodingException that keeps the original
                // exception as its inner exception.
                throw new GeocodingException(MapPointStringConstants.MapPointLocationToAddressFailed, ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Address CreateAddressFrom(MaptitudeAddress streetAddress, double lat, double lon)
        {
            // Latitude and Longitude are the queried coordinates, not a position taken from the
            // matched address. For example, a query at (40.1, -75.2) yields an Address carrying
            // exactly those values.
            Address address = new Address()
            {
                Country = streetAddress.Country,
                City = streetAddress.City,
                State = streetAddress.State,
                PostalCode = streetAddress.PostCode,
                Street = streetAddress.Address,
                Latitude = lat,
                Longitude = lon
            };
            return address;
        }
    }
}
