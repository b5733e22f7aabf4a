/*
 * Stands in for a GPS control without live tracking or stored data. Its constructor builds a few
 * real collaborators, so code that reads them gets working objects: a null reverse geocoder, a
 * mile converter, a geofence condition manager, and a status manager with a zero-distance point
 * filter. Every other member returns an empty collection, a fixed default or null, or does
 * nothing, and none of its events is raised here.
 */
using System;
using System.Collections.Generic;
using GMap.NET;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    public class MockGPSControl : IGPSControl, IDisposable
    {
        GeoFenceConditionManager conditionManager;

        public MockGPSControl()
        {
            this.Geocoder = new NullReverseGeocoder();
            this.DistanceConversion = new MileUnitConverter();

            // The inner subscriber list is built with true and wrapped in a dispatch list; the
            // resulting manager is also handed to the PlacemarkerManager below.
            this.conditionManager = new GeoFenceConditionManager(new DispatchCore.UserManager.DispatchSubscriberList(new DispatchCore.UserManager.GatewaySubscriberList(true)));

            // Created with the condition manager and an empty second argument; no reference to it
            // is kept here.
            new PlacemarkerManager(this.conditionManager, "");

            // Must be assigned before the status manager, which receives it together with
            // Geocoder.
            pointFilter = new DistanceGPSPointFilter(0);
            this.SubscriberGPSStatusManager = new SubscriberGPSStatusManager(Geocoder, pointFilter);
        }


        #region IGPSControl Members

        public event Action<PlacemarkerFence> OnPlacemarkerAdded;

        public event Action<PlacemarkerFence> OnPlacemarkerRemoved;

        public IGPSPointFilter GPSPointFilter
        {
            get { return this.pointFilter; }
        }

        public event ConditionMet OnGeofenceConditionMet;

        public event ConditionFinished OnGeofenceConditionFinished;

        public IReverseGeocoder Geocoder { get; private set; }

        public void ClearUsers()
        {
        }

        public SubscriberGPSStatusManager SubscriberGPSStatusManager { get; private set; }

        public GeoFenceConditionManager GeoFenceConditionManager
        {
            get { return conditionManager; }
        }

        /// <summary>
        /// Returns null, so code using the interface must cope with a missing route request
        /// manager.
        /// </summary>
        public RouteRequestManager RouteRequestManager
        {
            get { return null; }
        }

        public void AddPlacemarker(SelvoRix.PlacemarkerData placemarker)
        {
            
        }

        public void RemovePlacemarker(SelvoRix.PlacemarkerData placemarker)
        {
            
        }

        /// <summary>
        /// Each call returns a new empty list, so anything a caller adds to it is not kept.
        /// </summary>
        public List<PlacemarkerFence> GetPlacemarkers()
        {
            return new List<PlacemarkerFence>();
        }

        public List<SelvoRix.ImageOverlayData> GetImageOverlayData()
        {
            return new List<ImageOverlayData>();
        }

        public List<SelvoRix.GeoFenceData> GetGeoFenceData()
        {
            return new List<GeoFenceData>();
        }

        public List<SelvoRix.GPSViewPreset> GetGPSViewPresets()
        {
            return new List<GPSViewPreset>();
        }

        public bool AdvancedFeaturesAllowed
        {
            get;
            set;
        }

        public event GPSSettingsChanged OnGPSSettingsChanged;

        public SelvoRix.IDistanceConvert DistanceConversion
        {
            get;
            set;
        }


        public event GPSUserUpdate OnGPSUserAddDelete;
        public event HistoryEventUpdate OnHistoryEventUpdate;
        public event RouteUpdate OnRouteUpdate;
        public event RouteCallback OnAnyRouteUpdate;

        public IEnumerable<GPSUser> GPSUsers
        {
            // Always empty, and GetGPSUserFor always returns null, so no user is ever tracked;
            // UpdateUserLocation and AddHistoryEvent discard their input.
            get { return new GPSUser[] { }; }
        }

        public GPSUser GetGPSUserFor(User user)
        {
            return null;
        }

        private readonly IGPSPointFilter pointFilter;


        public void UpdateUserLocation(User user, DateTime dt, float lat, float lng, float speed, bool isInfoCurrent)
        {
            return;
        }

        public void AddHistoryEvent(User user, HistoryEventV2 evt)
        {
            return;
        }

        public event GPSFrequencyStatusChanged OnGPSFrequencyStatusChanged;

        public bool ShouldRequestRoutes { get; set; }

        public void Start()
        {
            
        }

        public void Stop()
        {
            
        }

        public void Dispose()
        {
            
        }

        public void RemoveUser(User user)
        {
        }

        #endregion

        #region IGPSControlEnvironment Members

        /// <summary>
        /// The environment settings are fixed: one minute of route tracking, Google_Map as the only
        /// and selected map type, every display flag true, and server-and-cache access.
        /// </summary>
        public double MinutesToTrackRoutes
        {
            get { return 1; }
        }

        public MapType[] MapTypes
        {
            get { return new MapType[]{ MapType.Google_Map }; }
        }

        public MapType SelectedMapType
        {
            get { return MapType.Google_Map; }
        }

        public bool DisplaySelectedUser
        {
            get { return true; }
        }

        public bool DisplayAvailableUsers
        {
            get { return true; }
        }

        public bool DisplayUnavailableUsers
        {
            get { return true; }
        }

        public bool ShowEvents
        {
            get { return true; }
        }

        public bool ShowRoutes
        {
            get { return true; }
        }

        public GMap.NET.AccessMode AccessMode
        {
            get { return GMap.NET.AccessMode.ServerAndCache; }
        }

        /// <summary>
        /// Returns a new GPSFileSettings on each read, so changes made to the returned object are
        /// lost.
        /// </summary>
        public SelvoRix.GPSFileSettings Settings
        {
            get { return new SelvoRix.GPSFileSettings(); }
        }
        #endregion
    }
}
