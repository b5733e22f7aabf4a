using System;
using System.Collections.Generic;
using System.Linq;
using GPSHandler;
using FileLogLib;
using MapPointInterface;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// This class retrieves the appropriate geocoder instance which will be used in the application.
    /// </summary>
    public class GeocoderFactory
    {   
        /// <summary>
        /// Gets any instance which implements IReverseGeocode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IReverseGeocoder GetReverseGeocoder(DispatchLicenseSettings licenseSettings, ReverseGeocodingSettings reverseGeocodingSettings, string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            // Stays the result whenever no case below replaces it, including
            // ReverseGeocoderType.NONE and any enum value the switch does not list.
            IReverseGeocoder reverseGeocoder = new BlankReverseGeocoder();

            // If demo, use the demo implementation.
            if (licenseSettings.IsDemo)
            {
                // The demo check comes before the settings are read, so a demo license ignores the
                // selected geocoder type entirely.
                reverseGeocoder = new DemoGeocoderAdapter();
                return reverseGeocoder;
            }

            ReverseGeocoderType type = reverseGeocodingSettings.SelectedReverseGeocoderType;

            switch (type)
            {
                case ReverseGeocoderType.NONE:
                    break;
                case ReverseGeocoderType.MAPPOINT:
                    // Each product-specific adapter is built in its own non-inlined method, so the
                    // assembly behind it is only loaded when that case actually runs.
                    reverseGeocoder = GetMapPointReverseGeocoder();
                    break;
                case ReverseGeocoderType.MONGODB:
                    // A configured database geocoder still falls back to the blank one unless the
                    // license enables reverse geocoding.
                    reverseGeocoder = TryGetMongoDBReverseGeocoder(licenseSettings, mongoDbHost, mongoDbPort, mongoDbDatabaseName);
                    break;
                case ReverseGeocoderType.MAPTITUDE:
                    reverseGeocoder = GetMaptitudeReverseGeocoder();
                    break;
            }

            return reverseGeocoder;
        }

        //Required for cases when the MapPoint assembly is missing
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IReverseGeocoder GetMapPointReverseGeocoder()
        {
            return new DatabaseViewer.MapPointGeocoderAdapterDBViewer();
        }

        //Required for cases where there is no mongoDB running, because some people have not left a mongoDB server running...
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IReverseGeocoder TryGetMongoDBReverseGeocoder(DispatchLicenseSettings licenseSettings, string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            IReverseGeocoder reverseGeocoder = new BlankReverseGeocoder();
            if (licenseSettings.ReverseGeocoding)
            {
                // Only the host, port and database name are passed here; no connection is
                // attempted in this method.
                reverseGeocoder = new MongoDbGeocoderAdapter(mongoDbHost, mongoDbPort, mongoDbDatabaseName);
            }
            return reverseGeocoder;
        }

        //Required for cases when the Maptitude assembly is missing
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IReverseGeocoder GetMaptitudeReverseGeocoder()
        {
            // Creating the adapter starts the background probe at once, so each call to this
            // method starts another probe thread.
            MaptitudeGeocoderAdapter  geocoder = new MaptitudeGeocoderAdapter();

            return geocoder;
        }

        #region Pinging Geocoders

        //These arrays will represent all the warnings/their text from all of the geocoders.
        public static SystemWarningType[] allWarnings = new SystemWarningType[] { };
        /// <summary>
        /// Shared static lists with no locking, so any reader and writer on different threads must
        /// coordinate themselves.
        /// </summary>
        public static List<Tuple<SystemWarningType, string>> currentWarnings = new List<Tuple<SystemWarningType, string>>();
        #endregion
    }
}
