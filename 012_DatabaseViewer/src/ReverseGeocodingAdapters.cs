/*
 * Adapts two external geocoding engines to IReverseGeocoder, each with a matching initializer that
 * starts its engine on a background thread as soon as it is created. Until that thread stores a
 * ready geocoder, the adapter's calls throw GeocodingException, with a message that says
 * "initializing" while the thread runs and "unavailable" once it has ended without success. When a
 * geocoder is ready, coordinates are turned into an Address; engine exceptions are wrapped in
 * GeocodingException. The Valid properties report null before a result, then true or false.
 * Neither adapter supports area searches: both return empty parcel and address sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MapPointInterface;
using GPSHandler;
using GMap.NET;
using FileLogLib;
using MaptitudeReverseGeocoder;

namespace DatabaseViewer
{
    public class MapPointGeocoderAdapterDBViewer : IReverseGeocoder
    {
        /// <summary>
        /// Null while the initializer hasn't reached a result, then true or false.
        /// </summary>
        public bool? MapPointValid
        {
            get { return mapPointInitializer.MapPointValid; }
        }

        readonly MapPointInitializerDBViewer mapPointInitializer;
        /// <summary>
        /// The background initialization starts here, so a lookup made right after construction
        /// usually gets the "initializing" exception.
        /// </summary>
        public MapPointGeocoderAdapterDBViewer()
        {
            // the following is by design - don't need the region independence of the MapPoint geocoder.  Maybe should change the name, but cba right now.
            mapPointInitializer = new MapPointInitializerDBViewer(MapRegion.NorthAmerica);
        }

        /// <summary>
        /// Fast maps to QuickAndSimple and Precise to NotSoQuickButMayBeBetterQuestionMark; any
        /// other value throws ArgumentException, which FindAddressFromLocation raises before its
        /// try block, so it is not wrapped in GeocodingException.
        /// </summary>
        SearchMethod GetSearchMethodFor(GeocodeAccuracyHint accuracyHint) {
            switch (accuracyHint)
            {
                case GeocodeAccuracyHint.Fast:
                    return SearchMethod.QuickAndSimple;
                case GeocodeAccuracyHint.Precise:
                    return SearchMethod.NotSoQuickButMayBeBetterQuestionMark;
                default:
                    throw new ArgumentException("Unknown type " + accuracyHint.ToString());
            }
        }

        Address FindAddressFromLocation(MapPointReverseGeocode geocoder, GeocodeAccuracyHint accuracyHint, double latitude, double longitude)
        {
            SearchMethod m = GetSearchMethodFor(accuracyHint);
            LatLng latlon = new LatLng(latitude, longitude);
            try
            {
                StreetAddress address = geocoder.FindAddressFromLocation(latlon, m);
                if (address != null)
                {
                    // The returned Address carries the coordinates that were passed in, not any
                    // position the engine reports.
                    return CreateAddressFrom(address, latitude, longitude);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new GeocodingException("MapPoint failed to retrieve address.", ex);
            }
        }

        /// <summary>
        /// Has three outcomes: an address or null from a ready geocoder, or a GeocodingException
        /// whose message tells "initializing" from "unavailable" by the initializer's ThreadRunning
        /// flag.
        /// </summary>
        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            MapPointReverseGeocode geocoder = mapPointInitializer.GetGeocoder();
            if (geocoder != null)
            {
                return FindAddressFromLocation(geocoder, accuracyHint, loc.Lat, loc.Lon);
            }
            else
            {
                if (mapPointInitializer.ThreadRunning)
                {
                    throw new GeocodingException("MapPoint is initializing.");
                }
                else
                {
                    throw new GeocodingException("MapPoint is unavailable.");
                }
            }
        }

        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            // Always reported as unchanged by this adapter.
            addressHasChanged = false;
            MapPointReverseGeocode geocoder = mapPointInitializer.GetGeocoder();
            if (geocoder != null)
            {
                try
                {
                    // Falls back to the state abbreviation when the full state name is empty.
                    string state = String.IsNullOrEmpty(address.State) ? address.StateAbbreviated : address.State;
                    StreetAddress addr = new StreetAddress(address.City, state, address.PostalCode, address.Street, address.Country);
                    LatLng latlon = geocoder.FindLocationFromAddress(addr);
                    if (latlon == null)
                    {
                        return null;
                    }
                    else
                    {
                        // Only the coordinates are filled; the other Address fields keep their
                        // defaults.
                        return new Address { Latitude = latlon.Lat, Longitude = latlon.Lon };
                    }
                }
                catch (Exception ex)
                {
                    throw new GeocodingException("MapPoint failed to retrieve location.", ex);
                }

            }
            else
            {
                if (mapPointInitializer.ThreadRunning)
                {
                    throw new GeocodingException("MapPoint is initializing.");
                }
                else
                {
                    throw new GeocodingException("MapPoint is unavailable.");
                }
            }
        }

        private Address CreateAddressFrom(StreetAddress streetAddress, double lat, double lon)
        {

            return new Address
            {
                Country = streetAddress.Country,
                City = streetAddress.City,
                State = streetAddress.Region,
                PostalCode = streetAddress.PostalCode,
                Street = streetAddress.Street,
                Latitude = lat,
                Longitude = lon
            };
        }


        /// <summary>
        /// This engine offers no area search, so both rectangle queries return empty sequences
        /// whatever the rectangle or limit.
        /// </summary>
        public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
        {
            return new GeoPolygon[0];
        }

        public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
        {
            return new GeoLocation[0];
        }
    }

    /// <summary>
    /// Creates a MapPoint geocoder on a background thread. GetGeocoder returns null until that
    /// thread has stored an initialized instance, and it stays null if initialization fails or is
    /// skipped.
    /// </summary>
    public class MapPointInitializerDBViewer
    {
        readonly Thread thread;
        readonly MapRegion region;
        MapPointReverseGeocode geocoder;
        bool? mapPointValid = null;
        public bool? MapPointValid
        {
            get { return mapPointValid; }
            private set { mapPointValid = value; }
        }
        bool threadRunning = false;

        public MapPointInitializerDBViewer(MapRegion region)
        {
            this.region = region;
            // ThreadRunning is set before Start, so a caller that checks right after construction
            // sees "initializing" and not "unavailable".
            thread = new Thread(Run);
            thread.Name = "MapPointInit_ObleRo";
            // A background thread doesn't keep the process alive if initialization is still
            // running at exit.
            thread.IsBackground = true;
            ThreadRunning = true;
            thread.Start();
        }

        public bool ThreadRunning
        {
            get { return threadRunning; }
            private set { threadRunning = value; }
        }
        public MapPointReverseGeocode GetGeocoder()
        {
            return geocoder;
        }

        void Run()
        {
            try
            {
                // Tried only when the engine reports no earlier init failures; otherwise the
                // geocoder stays null, MapPointValid stays null and ThreadRunning becomes false,
                // so callers get "unavailable".
                if (MapPointReverseGeocode.MapPointInitFailureCount == 0)
                {
                    geocoder = new MapPointReverseGeocode(region);
                    if (geocoder == null)
                    {
                        MapPointValid = false;
                        FileLog.Error("MapPointNotAvailable.");
                    }
                    else if (!geocoder.IsInitialized)
                    {
                        MapPointValid = false;
                        FileLog.Error("MapPointNotAvailable: '" + geocoder.MapPointUnavailableException + "'");
                        // The uninitialized instance is dropped, so GetGeocoder keeps returning
                        // null.
                        geocoder = null;
                    }
                    else if (geocoder.IsInitialized)
                    {
                        MapPointValid = true;
                    }
                }
            }
            catch (MapPointNotAvailableException e)
            {
                MapPointValid = false;
                FileLog.Error("MapPointNotAvailable: '" + e.Message + "'");
            }
            finally
            {
                // Cleared whether initialization succeeded, failed or was skipped, which turns the
                // adapters' "initializing" message into "unavailable" when no geocoder was stored.
                ThreadRunning = false;
            }

        }
    }
    public class MaptitudeGeocoderAdapterDBViewer : IReverseGeocoder
    {
        public bool? MaptitudeValid
        {
            get { return maptitudeInitializer.MaptitudeValid; }
        }

        readonly MaptitudeInitializerDBViewer maptitudeInitializer;
        /// <summary>
        /// Starts the Maptitude background initialization at once, just as the MapPoint adapter
        /// does.
        /// </summary>
        public MaptitudeGeocoderAdapterDBViewer()
        {
            maptitudeInitializer = new MaptitudeInitializerDBViewer();
        }

        SearchMethod GetSearchMethodFor(GeocodeAccuracyHint accuracyHint)
        {
            switch (accuracyHint)
            {
                case GeocodeAccuracyHint.Fast:
                    return SearchMethod.QuickAndSimple;
                case GeocodeAccuracyHint.Precise:
                    return SearchMethod.NotSoQuickButMayBeBetterQuestionMark;
                default:
                    throw new ArgumentException("Unknown type " + accuracyHint.ToString());
            }
        }
        
        /// <summary>
        /// With a ready geocoder, the same Address instance passed in is returned and
        /// addressHasChanged is set to false; without one, the same "initializing" and
        /// "unavailable" exceptions as LocationToAddress are thrown.
        /// </summary>
        public Address AddressToLocation(Address address, ref bool addressHasChanged)
        {
            addressHasChanged = false;
            MaptitudeReverseGeocode geocoder = maptitudeInitializer.GetGeocoder();
            if (geocoder != null)
            {
                try
                {
                    string state = String.IsNullOrEmpty(address.State) ? address.StateAbbreviated : address.State;
                    StreetAddress addr = new StreetAddress(address.City, state, address.PostalCode, address.Street, address.Country);
                    Address returnAddress = address;
                    return returnAddress;
                }
                catch (Exception ex)
                {
                    throw new GeocodingException("DBViewer Maptitude failed to retrieve location.", ex);
                }

            }
            else
            {
                if (maptitudeInitializer.ThreadRunning)
                {
                    throw new GeocodingException("DBViewer Maptitude is initializing.");
                }
                else
                {
                    throw new GeocodingException("DBViewer Maptitude is unavailable.");
                }
            }
        }

        /// <summary>
        /// Looks the coordinates up directly; a null result gives null, and any engine exception is
        /// wrapped in GeocodingException.
        /// </summary>
        Address FindAddressFromLocation(MaptitudeReverseGeocode geocoder, GeocodeAccuracyHint accuracyHint, double latitude, double longitude)
        {
            try
            {
                MaptitudeAddress address = geocoder.ReverseGeocode(latitude, longitude);
                if (address != null)
                {
                    return CreateAddressFrom(address, latitude, longitude);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new GeocodingException("DBViewer Maptitude failed to retrieve address.", ex);
            }
        }

        /// <summary>
        /// Maps Maptitude's PostCode to PostalCode and its Address text to Street, and keeps the
        /// coordinates passed in.
        /// </summary>
        private Address CreateAddressFrom(MaptitudeAddress streetAddress, double lat, double lon)
        {

            return new Address
            {
                Country = streetAddress.Country,
                City = streetAddress.City,
                State = streetAddress.State,
                PostalCode = streetAddress.PostCode,
                Street = streetAddress.Address,
                Latitude = lat,
                Longitude = lon
            };
        }

        /// <summary>
        /// Behaves like the MapPoint version: an address or null when ready, or GeocodingException
        /// with an "initializing" or "unavailable" message.
        /// </summary>
        public Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc)
        {
            MaptitudeReverseGeocode geocoder = maptitudeInitializer.GetGeocoder();
            if (geocoder != null)
            {
                return FindAddressFromLocation(geocoder, accuracyHint, loc.Lat, loc.Lon);
            }
            else
            {
                if (maptitudeInitializer.ThreadRunning)
                {
                    throw new GeocodingException("DBViewer Maptitude is initializing.");
                }
                else
                {
                    throw new GeocodingException("DBViewer Maptitude is unavailable.");
                }
            }
        }

        public IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit)
        {
            return new GeoPolygon[0];
        }

        public IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit)
        {
            return new GeoLocation[0];
        }
    }

    /// <summary>
    /// Creates and initializes a Maptitude geocoder on a background thread; the field that
    /// GetGeocoder returns is set only after the engine reports it is ready to reverse geocode.
    /// </summary>
    public class MaptitudeInitializerDBViewer
    {
        readonly Thread thread;
        MaptitudeReverseGeocode geocoder;
        bool? maptitudeValid = null;
        public bool? MaptitudeValid
        {
            get { return maptitudeValid; }
            private set { maptitudeValid = value; }
        }
        bool threadRunning = false;

        public MaptitudeInitializerDBViewer()
        {
            thread = new Thread(Run);
            thread.Name = "MaptitudeInit_ObleRo_DBViewer";
            thread.IsBackground = true;
            // Set before Start, so callers see "initializing" from construction onward.
            ThreadRunning = true;
            FileLog.Debug("Attempting to initialize DBViewer Maptitude Reverse Geocoder");
            thread.Start();
        }

        public bool ThreadRunning
        {
            get { return threadRunning; }
            private set { threadRunning = value; }
        }
        public MaptitudeReverseGeocode GetGeocoder()
        {
            return geocoder;
        }

        void Run()
        {
            try
            {
                if (MaptitudeReverseGeocode.MaptitudeInitFailureCount == 0)
                {
                    // This local shadows the field, so a partly initialized instance is never
                    // visible through GetGeocoder; the field is assigned only on success.
                    MaptitudeReverseGeocode geocoder = new MaptitudeReverseGeocode();
                    
                    if (geocoder == null)
                    {
                        FileLog.Error("DBViewer MaptitudeNotAvailable.");
                    }
                    else
                    {
                        FileLog.Debug("DBViewer Maptitude Begin Init.");
                        geocoder.Init();
                        FileLog.Debug("DBViewer Maptitude Init Complete.");
                        if (geocoder.ReadyToReverseGeocode == true)
                        {
                            FileLog.Debug("DBViewer Maptitude Initialized.");
                            this.geocoder = geocoder;
                            MaptitudeValid = true;
                        }
                        else
                        {
                            // When both an error message and an exception are present, both are
                            // logged.
                            if (geocoder.HasErrorMessage || geocoder.HasException)
                            {
                                if (geocoder.HasErrorMessage)
                                {
                                    FileLog.Error("DBViewer Maptitude Error: '" + geocoder.LastErrorMessage + "'");
                                }
                                if (geocoder.HasException)
                                {
                                    FileLog.Error("DBViewer Maptitude Exception: '" + geocoder.LastException.Message + "'");
                                }
                            }
                            else
                            {
                                FileLog.Error("DBViewer Maptitude Invalid.  Unknown Reason.");
                            }
                            // Clears only the local; the field was never assigned, so GetGeocoder
                            // keeps returning null.
                            geocoder = null;
                            MaptitudeValid = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FileLog.Error("DBViewer Maptitude Ex: '" + e.Message + "'");
            }
            finally
            {
                ThreadRunning = false;
            }

        }
    }
}
