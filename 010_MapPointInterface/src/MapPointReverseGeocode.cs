/*
 * Wraps a MapPoint COM application for address and coordinate lookups. The constructor attaches to
 * a running instance if there is one, or else launches a new one, then hides it and takes it out
 * of user control. Lookups all go through the application's active map, and reverse lookups go to
 * either the simple or the multi-step search. Failure text builds up in
 * MapPointUnavailableException, and a static counter tallies failed starts across all instances.
 * Dispose quits MapPoint only if this object launched it.
 */
using System;
using System.Linq;
using MapPoint;

namespace MapPointInterface
{
    ////////////////////////////////////////////////////////////////////
    // MapPoint reverse geocode lookup.
    ////////////////////////////////////////////////////////////////////
    public class MapPointReverseGeocode : IDisposable
    {
        #region Variables

        MapPoint.Application app;
        MapRegion mapRegion;
        private bool _isInitialized = false;
        /// <summary>
        /// Set only when this object launched MapPoint itself, so Dispose never quits an instance
        /// another program was already running.
        /// </summary>
        private bool _ownsApp = false;
        /// <summary>
        /// Static, so it counts failed starts across every instance and is never reset here.
        /// </summary>
        public static int MapPointInitFailureCount;
        private string _mapPointUnavailableException = "";

        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
        }
        public string MapPointUnavailableException
        {
            get
            {
                return _mapPointUnavailableException;
            }
        }
        #endregion

        public MapPointReverseGeocode(MapRegion mapRegion)
        {
            this.mapRegion = mapRegion;
            // A false result means neither attach nor launch worked; exceptions thrown while
            // configuring the application reach the caller as MapPointNotAvailableException.
            _isInitialized = InitializeMapPoint();
        }

        #region Disposal

        /// <summary>
        /// Finalizer and explicit disposal share one path.
        /// </summary>
        ~MapPointReverseGeocode() { this.Dispose(); }
        public void Dispose()
        {
            // Suppressing first means a finalizer that already ran does not run again after an
            // explicit Dispose.
            GC.SuppressFinalize(this);

            try
            {
                if (app != null && _ownsApp)
                {
                    // Marks the active map as saved before Quit, so unsaved changes to it do not
                    // hold up the quit.
                    app.ActiveMap.Saved = true;
                    app.Quit();
                }
            }
            catch { }

            // Cleared even when we did not own the app, so this object drops its reference either
            // way.
            app = null;
        }

        #endregion

        #region Methods

        private bool InitializeMapPoint()
        {
            try
            {
                // Repeated calls reuse an existing application and report success without
                // reattaching.
                if (app == null)
                {
                    app = GetMapPointApp();
                    if (app == null) { return false; }
                    app.Visible = false;
                    app.UserControl = false;
                    return true;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including setting Visible or UserControl on the new app, is
                // rethrown wrapped with the original as its inner exception.
                throw new MapPointNotAvailableException(e);
            }
        }

        private MapPoint.Application GetMapPointApp()
        {
            // launch MapPoint for Windows
            bool success = false;
            _mapPointUnavailableException = "";

            try
            {
                // A null path asks for an already running MapPoint; an instance found this way is
                // not owned.
                MapPoint.Application app = Microsoft.VisualBasic.Interaction.GetObject(null, "MapPoint.Application") as MapPoint.Application;
                if (app != null)
                {
                    success = true;
                    return app;
                }
            }
            catch (Exception e)
            {
                _mapPointUnavailableException = _mapPointUnavailableException + " : " + e.Message;
            }

            try
            {
                // Reached only when attaching failed; launching a new process makes this object
                // its owner.
                object objApp = Microsoft.VisualBasic.Interaction.CreateObject("MapPoint.Application", "");
                if (objApp != null)
                {
                    MapPoint.Application app = objApp as MapPoint.Application;
                    if (app != null)
                    {
                        success = true;
                        _ownsApp = true;
                        return app;
                    }
                }
            }
            catch (Exception e)
            {
                _mapPointUnavailableException = _mapPointUnavailableException + " : " + e.Message;
            }

            if (!success)
            {
                MapPointInitFailureCount++;
                // The prefix goes in front of the collected messages: if both attempts fail with
                // messages A and B, the text becomes "MapPoint is not available : A : B".
                _mapPointUnavailableException = "MapPoint is not available" + _mapPointUnavailableException;
            }

            return null;
        }

        /// <summary>
        /// Maps this library's region to MapPoint's; any other value throws.
        /// </summary>
        private MapPoint.GeoMapRegion GetRegion(MapRegion region)
        {
            if (region == MapRegion.NorthAmerica) { return MapPoint.GeoMapRegion.geoMapNorthAmerica; }
            if (region == MapRegion.Europe) { return MapPoint.GeoMapRegion.geoMapEurope; }
            throw new Exception("MapRegion not supported: " + region.ToString());
        }

        /// <summary>
        /// Find exact latitude and longitude from address.
        /// Warning: This lookup can be pretty accurate, esp. for PO Boxes (reportedly), but
        ///  very innacurate for other house numbers (reportedly).
        /// </summary>
        /// <param name="addy"></param>
        /// <returns></returns>
        public LatLng FindLocationFromAddress(StreetAddress addy)
        {
            // Takes the first match MapPoint returns, passing an empty string as the third
            // argument.
            var location = app.ActiveMap.FindAddressResults
                (addy.Street, addy.City, "", addy.Region, addy.PostalCode, addy.Country)
                .Cast<MapPoint.Location>().FirstOrDefault();

            // Null when MapPoint finds no match for the address.
            if (location == null) { return null; }
            return new LatLng(location.Latitude, location.Longitude);
        }

        /// <summary>
        /// Find street address from exact latitude and longitude,
        /// using 'Quick and Simple Search' method.
        /// </summary>
        /// <param name="latlng"></param>
        /// <returns></returns>
        public StreetAddress FindAddressFromLocation(LatLng latlng)
        {
            // Defaults to the single-point lookup.
            return FindAddressFromLocation(latlng, SearchMethod.QuickAndSimple);
        }

        /// <summary>
        /// Find street address from exact latitude and longitude,
        /// specififying a search method.
        /// </summary>
        /// <param name="latlng"></param>
        /// <param name="searchMethod">The type of search used for attaining an address from the location.</param>
        /// <returns></returns>
        public StreetAddress FindAddressFromLocation(LatLng latlng, SearchMethod searchMethod)
        {
            MapPoint.StreetAddress addy = null;

            if (searchMethod == SearchMethod.QuickAndSimple)
            {
                addy = SimpleLookup.FindAddressSimple(app.ActiveMap, latlng);
            }
            else if (searchMethod == SearchMethod.NotSoQuickButMayBeBetterQuestionMark)
            {
                // Errors from the multi-step search are written to the console and give a null
                // result.
                try
                {
                    addy = ComplexLookup.ReverseLookupComplex(app.ActiveMap, latlng);
                }
                catch (Exception e) { Console.WriteLine(e); }
            }

            if (addy != null)
            {
                // Strips the enum-name prefix from the country, so a value named geoCountryX
                // becomes "X".
                string country = (addy.Country.ToString() ?? "").Replace("geoCountry", "");
                return new StreetAddress
                    (addy.City, addy.Region, addy.PostalCode, addy.Street, country);
            }
            // Null when neither search found an address.
            return null;
        }
        #endregion

    }
}
