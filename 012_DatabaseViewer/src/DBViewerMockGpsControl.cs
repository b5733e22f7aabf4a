/*
 * Supplies an IGPSControl that holds no GPS data. The constructor builds the few real
 * collaborators the interface exposes: a mile-based distance converter, a geofence condition
 * manager, and a subscriber status manager that shares the same point filter. The remaining
 * properties return fixed values, fresh empty collections or null. The events are declared but
 * never raised here, and the methods that take data do nothing. Dispose drops every reference the
 * constructor created.
 */
using GMap.NET;
using GPSHandler;
using System;
using System.Collections.Generic;
using TurboVUi;
using SelvoRix;

namespace DatabaseViewer
{
    public class DBViewerMockGpsControl : IGPSControl
    {
        /// <summary>
        /// The caller supplies this geocoder. SubscriberGPSStatusManager receives the instance held
        /// at construction, so assigning a new one through this setter later does not reach that
        /// manager.
        /// </summary>
        public IReverseGeocoder Geocoder { get; set; }

        public IDistanceConvert DistanceConversion { get; set; }

        public SubscriberGPSStatusManager SubscriberGPSStatusManager { get; private set; }

        public DBViewerMockGpsControl( IReverseGeocoder geocoder )
        {
            Geocoder = geocoder;
            // Distances default to miles; the public setter lets a caller swap in another
            // converter.
            DistanceConversion = new MileUnitConverter();

            // The condition manager gets a new DispatchSubscriberList wrapping a new
            // GatewaySubscriberList created here. GeoFenceConditionManager returns this same
            // instance until Dispose.
            conditionManager = new GeoFenceConditionManager(new DispatchCore.UserManager.DispatchSubscriberList(new DispatchCore.UserManager.GatewaySubscriberList(true)));

            // The filter must be assigned before the next line, because the status manager takes
            // it as an argument. GPSPointFilter then exposes that same object.
            pointFilter = new DistanceGPSPointFilter(0);

            SubscriberGPSStatusManager = new SubscriberGPSStatusManager(Geocoder, pointFilter);
        }

        #region IGPSControl Implementation

        /// <summary>
        /// No route manager exists, so readers of this property get null.
        /// </summary>
        public RouteRequestManager RouteRequestManager { get { return null; } }

        public GeoFenceConditionManager GeoFenceConditionManager { get { return conditionManager; } }

        /// <summary>
        /// Each read returns a new empty array. GetGPSUserFor likewise returns null for any user.
        /// </summary>
        public IEnumerable<GPSUser> GPSUsers { get { return new GPSUser[0]; } }

        public double MinutesToTrackRoutes { get { return 1; } }

        public IGPSPointFilter GPSPointFilter { get { return pointFilter; } }

        /// <summary>
        /// The list offers hybrid and map, and SelectedMapType is always Google_Map.
        /// </summary>
        public MapType[] MapTypes { get { return new[] { MapType.Google_Hybrid, MapType.Google_Map }; } }

        public MapType SelectedMapType { get { return MapType.Google_Map; } }

        public bool DisplaySelectedUser { get { return true; } }

        public bool DisplayAvailableUsers { get { return true; } }

        public bool DisplayUnavailableUsers { get { return true; } }

        public bool ShowEvents { get { return true; } }

        public bool ShowRoutes { get { return true; } }

        public AccessMode AccessMode { get { return AccessMode.ServerAndCache; } }

        /// <summary>
        /// Each read returns a new default object, so changes made to one returned instance are not
        /// seen by the next read.
        /// </summary>
        public GPSFileSettings Settings { get { return new GPSFileSettings(); } }

        /// <summary>
        /// No event declared below is raised anywhere in this class.
        /// </summary>
        public event ConditionMet OnGeofenceConditionMet;

        public event ConditionFinished OnGeofenceConditionFinished;

        public event GPSHandler.Action<PlacemarkerFence> OnPlacemarkerAdded;

        public event GPSHandler.Action<PlacemarkerFence> OnPlacemarkerRemoved;

        public event GPSUserUpdate OnGPSUserAddDelete;

        public event HistoryEventUpdate OnHistoryEventUpdate;

        public event RouteUpdate OnRouteUpdate;

        public event RouteCallback OnAnyRouteUpdate;

        public event GPSFrequencyStatusChanged OnGPSFrequencyStatusChanged;

        public void AddPlacemarker( PlacemarkerData placemarker )
        {
        }

        public void ClearUsers()
        {
        }

        /// <summary>
        /// Only clears references and disposes nothing. Afterwards GeoFenceConditionManager,
        /// GPSPointFilter and the three auto-properties read as null, while the constant members
        /// keep returning their values.
        /// </summary>
        public void Dispose()
        {
            Geocoder = null;
            DistanceConversion = null;
            pointFilter = null;
            conditionManager = null;
            SubscriberGPSStatusManager = null;
        }

        /// <summary>
        /// This and the getters below return a new empty list on every call, so a caller adding to
        /// one result leaves later results empty.
        /// </summary>
        public List<GeoFenceData> GetGeoFenceData()
        {
            return new List<GeoFenceData>();
        }

        public GPSUser GetGPSUserFor( User user )
        {
            return null;
        }

        public List<GPSViewPreset> GetGPSViewPresets()
        {
            return new List<GPSViewPreset>();
        }

        public List<ImageOverlayData> GetImageOverlayData()
        {
            return new List<ImageOverlayData>();
        }

        public List<PlacemarkerFence> GetPlacemarkers()
        {
            return new List<PlacemarkerFence>();
        }

        public void RemovePlacemarker( PlacemarkerData placemarker )
        {
        }

        public void RemoveUser( User user )
        {
        }

        /// <summary>
        /// The update is discarded and no state changes.
        /// </summary>
        public void UpdateUserLocation( User user, DateTime dt, float lat, float lng, float speed, bool isInfoCurrent )
        {
        }

        #endregion //IGPSControl Implementation

        #region Member Variables

        GeoFenceConditionManager conditionManager;

        IGPSPointFilter pointFilter;

        #endregion //Member Variables
    }
}
