/*
 * Keeps per-user GPS state: location reports from radios and clients become history events, route
 * segments between consecutive fixes, geofence checks and a fresh/stale status, and most of these
 * changes are re-raised as this class's events. Data enters through UpdateUserLocation and goes to
 * AddHistoryEvent, which feeds the geofence condition manager, drops points the distance filter
 * rejects, adds segments to the user's RoutePath and asks the RouteRequestManager to resolve them;
 * resolved routes return through RouteCallback and replace their segment. A one-second timer
 * compares each user's last fix time with the configured frequency to flag stale users. Settings
 * are applied once by LoadSettings from the constructor, after the managers it uses exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using DispatchCore.UserManager;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using TurboVUi;
using SelvoRix;


namespace GPSHandler
{
    /// <summary>
    /// The DefaultGPSControl controls the gps user updates and maintains state information for
    /// all user's gps data.
    /// </summary>
    public class DefaultGPSControl : IGPSControl, IDisposable
    {
        public event Action<PlacemarkerFence> OnPlacemarkerAdded;
        public event Action<PlacemarkerFence> OnPlacemarkerRemoved;
        public event ConditionMet OnGeofenceConditionMet;
        public event ConditionFinished OnGeofenceConditionFinished;
        public event GPSUserUpdate OnGPSUserAddDelete;
        public event HistoryEventUpdate OnHistoryEventUpdate;
        public event RouteUpdate OnRouteUpdate;
        public event RouteCallback OnAnyRouteUpdate;
        /// <summary>
        /// Raised from the timer callback each time a user switches between FRESH and STALE, with
        /// that user as argument.
        /// </summary>
        public event GPSFrequencyStatusChanged OnGPSFrequencyStatusChanged;

        /// <summary>
        /// Builds with default file settings, a fresh subscriber list, a NullReverseGeocoder and an
        /// empty data directory, then defers to the main constructor.
        /// </summary>
        public DefaultGPSControl():
            this(new GPSFileSettings(), new DispatchSubscriberList(new GatewaySubscriberList(true)), new NullReverseGeocoder(), "")
        {
            /* Delegates to a Main Constructor */
        }

        public DefaultGPSControl(GPSFileSettings gpsFileSettings, DispatchSubscriberList subscriberList, IReverseGeocoder reverseGeocoder, string allUsersDataDir)
        {
            // A null subscriber list or geocoder throws before any manager is created or the timer
            // is started.
            if (subscriberList == null)
            {
                throw new ArgumentNullException("Subscriber list cannot be null");
            }
            if (reverseGeocoder == null)
            {
                throw new ArgumentNullException("Reverse geocoder cannot be null");
            }
            this.Geocoder = reverseGeocoder;
            string applicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            this.geofenceData = new List<GeoFenceData>();
            this.imageOverlays = new List<ImageOverlayData>();
            this.gpsViewPresets = new List<GPSViewPreset>();

            // System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms, so the
            // staleness check runs alongside location updates.
            this.gpsLastUpdateTimer = new Timer(1000.0); /* update every 1 seconds */
            this.gpsLastUpdateTimer.Elapsed += this.gpsLastUpdateTimer_Elapsed;
            this.gpsLastUpdateTimer.Start();

            this.AdvancedFeaturesAllowed = true;

            this.gpsUserHash = new UserHash<GPSUser>();

            this.geofenceLogicManager = new GeoFenceConditionManager(subscriberList);
            this.geofenceLogicManager.OnFenceConditionAdded += this.geofenceLogicManager_OnFenceConditionAdded;
            this.geofenceLogicManager.OnFenceConditionRemove += geofenceLogicManager_OnFenceConditionRemove;
            // The placemarker manager is given the condition manager; LoadPlacemarkerFences later
            // registers each placemarker's geofence with it.
            this.placemarkerManager = new PlacemarkerManager(this.geofenceLogicManager, allUsersDataDir);
            this.placemarkerManager.OnPlacemarkerAdded += placemarkerManager_OnPlacemarkerAdded;
            this.placemarkerManager.OnPlacemarkerRemoved += placemarkerManager_OnPlacemarkerRemoved;
            // The threshold is configured in feet but the filter works in kilometres, e.g. 100 ft
            // becomes about 0.0305 km.
            this.pointFilter = new DistanceGPSPointFilter(feetToKilometers(gpsFileSettings.GPSErrorThresholdFeet));
            // The status manager shares the same filter instance that AddHistoryEvent uses through
            // GPSPointFilter.
            this.gpsStatusManager = new SubscriberGPSStatusManager(this.Geocoder, this.pointFilter);

            this.routeRequestManager = new RouteRequestManager();
            // Has to come after routeRequestManager and placemarkerManager are created, because
            // LoadSettings sets ShouldResolveRoute and reads the placemarker fences.
            this.LoadSettings(gpsFileSettings);

            this.routeRequestManager.OnAnyRouteResolved += routeRequestManager_OnAnyRouteResolved;
        }

        #region Unit Measurements

        private static double feetToKilometers(double feet)
        {
            // Dividing by feet per kilometre: 3280.84 ft gives 1.0 km, 1640.42 ft gives 0.5 km.
            double feetInKm = 3280.84; /* Dist in Feet / 3280.84 = 1 km */
            return feet / feetInKm;
        }

        #endregion

        #region GPS Point Filter

        public IGPSPointFilter GPSPointFilter
        {
            get
            {
                return this.pointFilter;
            }
        }

        #endregion

        #region SubscriberGPSStatusManager

        public SubscriberGPSStatusManager SubscriberGPSStatusManager
        {
            get
            {
                return this.gpsStatusManager;
            }
        }

        #endregion

        private void placemarkerManager_OnPlacemarkerRemoved(PlacemarkerFence marker)
        {
            // Detaches the fence's condition events before listeners hear of the removal, so it no
            // longer raises OnGeofenceConditionMet or OnGeofenceConditionFinished.
            this.UnloadFenceConditionLogic(marker.Geofence);

            if (this.OnPlacemarkerRemoved != null)
            {
                this.OnPlacemarkerRemoved(marker);
            }
        }

        private void placemarkerManager_OnPlacemarkerAdded(PlacemarkerFence marker)
        {
            // Hooks the new fence's condition events before relaying the add.
            this.LoadFenceConditionLogic(marker.Geofence);

            if (this.OnPlacemarkerAdded != null)
            {
                this.OnPlacemarkerAdded(marker);
            }
        }

        #region IGPSControl Members

        /// <summary>
        /// Reverse geocoder to resolve latitude and longitude points back to
        /// someone's address.
        /// </summary>
        public IReverseGeocoder Geocoder { get; private set; }

        public void ClearUsers()
        {
            GPSUser[] oldUsers = null;
            // The snapshot and the clear happen under one lock; status tracking is cleared and a
            // single REMOVE event with the whole snapshot is raised outside the lock, even when
            // the table was empty.
            lock (this.gpsUserHash)
            {
                oldUsers = this.gpsUserHash.GetValues();
                this.gpsUserHash.Clear();
            }
            this.SubscriberGPSStatusManager.Clear();

            if (this.OnGPSUserAddDelete != null)
            {
                this.OnGPSUserAddDelete(UpdateType.REMOVE, oldUsers);
            }
        }

        public void RemoveUser(TurboVUi.User user)
        {
            GPSUser val = null;
            bool valueWasRemoved = false;
            // Reading and removing under the same lock makes the reported value the one removed;
            // the REMOVE event fires only when Remove returned true.
            lock (this.gpsUserHash)
            {
                val = this.gpsUserHash[user];
                valueWasRemoved = this.gpsUserHash.Remove(user);
            }
            if (valueWasRemoved && this.OnGPSUserAddDelete != null)
            {
                this.OnGPSUserAddDelete(UpdateType.REMOVE, new GPSUser[] { val });
            }
        }

        /// <summary>
        /// Wraps a placemarker as a circular geofence: a hit-test condition that triggers when
        /// inside, named after ViewName or, when that is null or empty, the text of imageEnum,
        /// around a circle centred on Lat/Lng with RadiusKm as radius.
        /// </summary>
        private AbstractFenceConditionLogic CreateFenceForMarker(PlacemarkerData data)
        {
            FenceConditionFileSettings temp = new FenceConditionFileSettings(
                0,
                new User[] { },
                "",
                FenceType.HIT_TEST,
                HitTestType.INSIDE);
            string name = "";

            if (string.IsNullOrEmpty(data.ViewName))
            {
                name = data.imageEnum + "";
            }
            else
            {
                name = data.ViewName;
            }
            temp.SetName(name);

            var rad = new CircleGeoFence("Marker", data.Lat, data.Lng, data.RadiusKm, new GMapsDistanceMeasurer());
            var fenceHit = new FenceHitCheck(rad, temp);

            // The composite holds the single hit check as its only child condition.
            return new CompositeFenceCheck(rad, temp, new AbstractFenceConditionLogic[] { fenceHit });
        }

        public List<PlacemarkerFence> GetPlacemarkers()
        {
            // Placemarkers whose MapBubble is None are left out of the result.
            return this.placemarkerManager.GetPlacemarkerFences().Where(p => p.PlacemarkerData.MapBubble != MapBubble.None).ToList();
        }

        public List<GeoFenceData> GetGeoFenceData()
        {
            // Returns a new list, so adding to or removing from the result leaves the stored list
            // unchanged.
            var fenceData = new List<GeoFenceData>();
            fenceData.AddRange(this.geofenceData);

            return fenceData;
        }

        public List<ImageOverlayData> GetImageOverlayData()
        {
            // Same copy-on-read as GetGeoFenceData.
            var imgOverlay = new List<ImageOverlayData>();
            imgOverlay.AddRange(this.imageOverlays);

            return imgOverlay;
        }

        public List<GPSViewPreset> GetGPSViewPresets()
        {
            // Same copy-on-read as GetGeoFenceData.
            var presets = new List<GPSViewPreset>();
            presets.AddRange(this.gpsViewPresets);

            return presets;
        }

        public void AddPlacemarker(PlacemarkerData placemarker)
        {
            this.placemarkerManager.Add(placemarker);
        }

        public void RemovePlacemarker(PlacemarkerData placemarker)
        {
            this.placemarkerManager.RemovePlacemarker(placemarker);
        }

        #endregion

        private void geofenceLogicManager_OnFenceConditionRemove(AbstractFenceConditionLogic fenceCondition)
        {
            // Relays the condition manager's remove notification so the removed logic is detached
            // from this class's handlers.
            this.UnloadFenceConditionLogic(fenceCondition);
        }

        private void geofenceLogicManager_OnFenceConditionAdded(AbstractFenceConditionLogic fenceCondition)
        {
            // Relays the condition manager's add notification so the new logic's events are
            // forwarded.
            this.LoadFenceConditionLogic(fenceCondition);
        }

        #region Geofence Properties

        public GeoFenceConditionManager GeoFenceConditionManager
        {
            get
            {
                return this.geofenceLogicManager;
            }
        }

        #endregion

        #region Update

        public void UpdateUserLocation(User user, DateTime dt, float lat, float lng, float speed, bool isInfoCurrent)
        {
            if (user == null)
            {
                throw new ArgumentNullException("Cannot pass null user.");
            }

            // Only single radios (not groups) and clients are tracked; reports for anything else
            // return without effect.
            if ((user.isMototrboRadio && !user.isGroup) || user.isClient)
            {
                // A fix with latitude or longitude exactly 0 is treated as no position and
                // skipped.
                if (lat != 0 && lng != 0)
                {
                    /* Update most recent position for this user */
                    /* Add to the history of the user */
                    speed = Math.Max(0, speed);

                    // Non-current data creates a history event only the first time a user is seen;
                    // once the user exists, such reports neither move the route nor change the
                    // map.
                    var createEvent = (isInfoCurrent) ||
                        (!isInfoCurrent && this.GetGPSUserFor(user) == null); /* If we aren't current and we don't know about this user yet, we need to add an event. */
                    // SpecifyKind marks the time as UTC without converting it, so dt must already
                    // be UTC because the timer compares it against DateTime.UtcNow.
                    var gpsEvent = new GPSHistoryEventV2(DateTime.SpecifyKind(dt, DateTimeKind.Utc), user, 0, 0, lat, lng, speed);
                    if (createEvent)
                    {
                        this.AddHistoryEvent(user, gpsEvent);
                    }

                    // Status is tracked for every created event, and for non-current data only
                    // while the status manager has no entry for this user.
                    if (createEvent || (this.SubscriberGPSStatusManager.GetStatus(user) == null))
                    {
                        /* Track position in geocode status manager */
                        this.SubscriberGPSStatusManager.TrackStatus(gpsEvent);
                    }
                }
                
            }
        }

        #endregion

        /// <summary>
        /// Check to see if any gps updates are currently considered stale.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gpsLastUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            /* Need to know how frequent all subscribers are updating 
             * if any subscriber hasn't updated in more than all other updates, it's stale */
            /* Tracking gps status
                * Add a subscriber, when a subscribers updates, use the time to track how
                * long since the last update...if > some configurable setting, then that
                * subscriber is considered stale. */
            foreach (var user in this.GPSUsers)
            {
                // A user without any point starts at double.MaxValue seconds, so it is always
                // STALE.
                var seconds = double.MaxValue;
                if (user.MostRecentPoint != null)
                {
                    seconds = (DateTime.UtcNow - user.MostRecentPoint.TimeStamp).TotalSeconds;
                }

                var gpsState = GPSFrequency.FRESH;
                // Strictly greater: with a 30 s setting, a point 30 s old stays FRESH and one 31 s
                // old becomes STALE.
                if (seconds > this.gpsUpdateFrequencySeconds)
                {
                    gpsState = GPSFrequency.STALE;
                }

                // Listeners hear only transitions, not every tick; the new status is written on
                // the user object from the timer thread.
                if (gpsState != user.GPSFrequencyStatus)
                {
                    user.GPSFrequencyStatus = gpsState;
                    if (this.OnGPSFrequencyStatusChanged != null)
                    {
                        this.OnGPSFrequencyStatusChanged(user);
                    }
                }
            }
        }

        #region route request manager

        public RouteRequestManager RouteRequestManager
        {
            get
            {
                return this.routeRequestManager;
            }
        }

        private void routeRequestManager_OnAnyRouteResolved(MapRoute route, RouteRequest request)
        {
            // Relays every resolved route with its request to OnAnyRouteUpdate listeners.
            if (this.OnAnyRouteUpdate != null)
            {
                this.OnAnyRouteUpdate(route, request);
            }
        }

        #endregion

        public bool AdvancedFeaturesAllowed { get; set; }

        #region fence handling

        private void fenceCheck_OnConditionMet(FenceConditionState state)
        {
            // Forwards a condition-met state from any hooked fence logic to OnGeofenceConditionMet
            // listeners.
            if (this.OnGeofenceConditionMet != null)
            {
                this.OnGeofenceConditionMet(state);
            }
        }

        private void fenceCheck_OnConditionFinished(FenceConditionState state)
        {
            // Forwards a condition-finished state from any hooked fence logic to
            // OnGeofenceConditionFinished listeners.
            if (this.OnGeofenceConditionFinished != null)
            {
                this.OnGeofenceConditionFinished(state);
            }
        }

        #endregion

        public static bool ImportOfflineMap(string offlineSQLiteCachePath)
        {
            // Memory and both persistent tile caches are emptied before the import; the result is
            // the importer's success flag.
            ClearMapDatabase();
            /* Clear the gpsMap */
            GMaps.Instance.MemoryCache.Clear();
            return GMaps.Instance.ImportFromGMDB(offlineSQLiteCachePath);
        }

        public static void ClearMapDatabase()
        {
            GMaps.Instance.MemoryCache.Clear();
            PureImageCache[]
            cacheArray = new PureImageCache[2];
            cacheArray[0] = GMaps.Instance.PrimaryCache;
            cacheArray[1] = GMaps.Instance.SecondaryCache;
            /* Clear the gpsMap */

            foreach (PureImageCache cache in cacheArray)
            { 
                // A cutoff of DateTime.MaxValue makes every stored tile older than it, so each
                // cache is emptied.
                cache.DeleteOlderThan(DateTime.MaxValue, null);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Stops and releases the timer so no further staleness checks are started, then
            // disposes the route manager.
            this.gpsUserHash.Clear();
            this.gpsLastUpdateTimer.Stop();
            this.gpsLastUpdateTimer.Dispose();
            this.routeRequestManager.Dispose();
        }

        #endregion

        #region Distance Conversions

        /// <summary>
        /// Set by LoadSettings from SpeedUnits to a mile or kilometre converter.
        /// </summary>
        public IDistanceConvert DistanceConversion { get; private set; }

        #endregion

        #region Default GPS Settings


        /// <summary>
        /// Load Settings
        /// </summary>
        /// <param name="settings"></param>

        private void LoadSettings(GPSFileSettings settings)
        {
            // minutesToTrackRoutes is the window handed to each new RoutePath;
            // MinutesToTrackRoutes below is the public copy of the same value.
            this.gpsUpdateFrequencySeconds = settings.GPSUpdateFrequencySeconds;
            this.minutesToTrackRoutes = settings.MinutesToTrackRoutes;
            this.ShowRoutes = settings.ShowRoutes;
            this.ShowEvents = settings.ShowEvents;
            this.SelectedMapType = settings.SelectedMapType;
            this.DisplaySelectedUser = settings.DisplaySelectedUser;
            this.DisplayUnavailableUsers = settings.DisplayUnavailableUsers;
            this.DisplayAvailableUsers = settings.DisplayAvailableUsers;
            this.MapTypes = settings.AllowedMapTypesCopy.ToArray();
            this.MinutesToTrackRoutes = settings.MinutesToTrackRoutes;
            this.AccessMode = settings.AccessMode;
            this.Settings = settings;
            // Existing condition logic is detached and the manager emptied before anything is
            // reloaded, so applying settings again does not stack duplicate conditions.
            this.UnloadFenceConditions();
            // Users already tracked get the new route window here; users created later get it from
            // GetOrCreateGPSUser.
            foreach (GPSUser user in this.gpsUserHash.GetValues())
            {
                user.RouteHistory.MinutesToTrackRoutes = settings.MinutesToTrackRoutes;
            }

            this.routeRequestManager.ShouldResolveRoute = settings.shouldRequestRoutes;

            // Only Mile and Kilometer are supported; any other unit aborts construction with
            // NotImplementedException.
            switch (settings.SpeedUnits)
            {
                case DistanceUnit.Mile:
                    this.DistanceConversion = new MileUnitConverter();
                    break;
                case DistanceUnit.Kilometer:
                    this.DistanceConversion = new KilometerUnitConverter();
                    break;
                default:
                    throw new NotImplementedException("Unhandled unit type " + settings.SpeedUnits.ToString());
            }

            // Placemarker fences are registered first, then presets, geofence and overlay copies,
            // and last the condition logic built from geofence data and the global fence.
            this.LoadPlacemarkerFences();
            this.LoadGPSViewPresets(settings);
            this.LoadGeofenceData(settings);
            this.LoadImageOverlayData(settings);
            this.LoadAllFenceConditions(settings);
        }


        private void LoadPlacemarkerFences()
        {
            // Registers each placemarker's geofence with the condition manager.
            foreach (var p in this.placemarkerManager.GetPlacemarkerFences())
            {
                this.geofenceLogicManager.Add(p.Geofence);
            }
        }


        private void LoadGPSViewPresets(GPSFileSettings settings)
        {
            this.gpsViewPresets.Clear();
            foreach (GPSViewPreset t in settings.PresetsCopy)
            {
                // Each preset is constructed anew from the settings' entry rather than stored by
                // reference.
                this.gpsViewPresets.Add(new GPSViewPreset(t));
            }
        }

        private void LoadImageOverlayData(GPSFileSettings settings)
        {
            this.imageOverlays.Clear();
            foreach (var data in settings.ImageOverlayData)
            {
                this.imageOverlays.Add(new ImageOverlayData(data));
            }
        }

        private void LoadGeofenceData(GPSFileSettings settings)
        {
            this.geofenceData.Clear();
            foreach (var data in settings.GeoFenceData)
            {
                // Stores clones, so edits to the settings' geofence objects after loading do not
                // reach this list.
                this.geofenceData.Add((GeoFenceData)data.Clone());
            }
        }

        private void UnloadFenceConditions()
        {
            // Detaches every current logic from this class's handlers, then empties the manager.
            foreach (AbstractFenceConditionLogic logic in this.geofenceLogicManager.ToArray())
            {
                this.UnloadFenceConditionLogic(logic);
            }

            this.geofenceLogicManager.Clear();
        }

        private void UnloadFenceConditionLogic(AbstractFenceConditionLogic checker)
        {
            // Removing a handler that was never added has no effect in C#, so this can be called
            // for any logic.
            checker.OnConditionMet -= this.fenceCheck_OnConditionMet;
            checker.OnConditionFinished -= this.fenceCheck_OnConditionFinished;
        }

        private void LoadFenceCondition(FenceConditionFileSettings temp, GeoFenceData fence)
        {
            // Builds one condition logic for one condition setting of a fence, hooks its events,
            // then registers it with the manager.
            var builder = new FenceConditionLogicBuilder();
            /* take a geo fence data object and create a fence condition logic suitable for geofence  checking in this application */
            var logic = builder.GetFenceLogicFor(fence, temp);
            this.LoadFenceConditionLogic(logic);
            this.geofenceLogicManager.Add(logic);
        }

        private void LoadFenceConditionLogic(AbstractFenceConditionLogic logic)
        {
            // Removing before adding keeps exactly one subscription per event even when the same
            // logic is loaded twice, so each condition raises each event once.
            logic.OnConditionFinished -= this.fenceCheck_OnConditionFinished;
            logic.OnConditionMet -= this.fenceCheck_OnConditionMet;

            logic.OnConditionMet += this.fenceCheck_OnConditionMet;
            logic.OnConditionFinished += this.fenceCheck_OnConditionFinished;
        }

        private void LoadAllFenceConditions(GPSFileSettings settings)
        {
            // Each condition of each geofence becomes its own logic: a fence with three conditions
            // yields three logics; the global fence's conditions follow.
            foreach (GeoFenceData fence in settings.GeoFenceData)
            {
                foreach (FenceConditionFileSettings temp in fence.FenceConditionData)
                {
                    this.LoadFenceCondition(temp, fence);
                }
            }

            foreach (FenceConditionFileSettings temp in settings.globalFence.FenceConditionData)
            {
                this.LoadFenceCondition(temp, settings.globalFence);
            }
        }


        
        #endregion


        #region GPS users

        #region IGPSControl Members

        public IEnumerable<GPSUser> GPSUsers
        {
            get
            {
                //Forcing the enumeration is intentional, to  make this thread-safe...
                return this.gpsUserHash.GetValues();
            }
        }

        public GPSUser GetGPSUserFor(User user)
        {
            // Returns null rather than throwing for an unknown user; UpdateUserLocation relies on
            // that null to spot first-time users.
            if (this.gpsUserHash.ContainsKey(user))
            {
                return this.gpsUserHash[user];
            }
            else
            {
                return null;
            }
        }

        #endregion

        private GPSUser GetOrCreateGPSUser(User user)
        {
            // On first sight a user gets a RoutePath with the current route window, handlers for
            // route and history changes, a table entry and then one ADD event.
            var gpsUser = this.GetGPSUserFor(user);
            if (gpsUser == null)
            {
                var history = new RoutePath(this.minutesToTrackRoutes);
                gpsUser = new GPSUser(user, history);

                /* Track certain things in about the user's history. */
                gpsUser.OnUserGPSRouteAdded += this.gpsUser_OnUserGPSRouteAdded;
                gpsUser.OnUserGPSRouteModified += this.gpsUser_OnUserGPSRouteModified;
                gpsUser.OnUserGPSRouteRemoved += this.gpsUser_OnUserGPSRouteRemoved;

                gpsUser.OnUserHistoryEventRemoved += this.gpsUser_OnUserHistoryEventRemoved;

                gpsUserHash[user] = gpsUser;

                if (this.OnGPSUserAddDelete != null)
                {
                    this.OnGPSUserAddDelete(UpdateType.ADD, new GPSUser[] { gpsUser });
                }
            }
            return gpsUser;
        }

        private void gpsUser_OnUserHistoryEventRemoved(GPSUser user, GPSPositionedHistoryEvent state)
        {
            if (this.OnHistoryEventUpdate != null)
            {
                // Relays a history event the user dropped as a REMOVE update.
                this.OnHistoryEventUpdate(UpdateType.REMOVE, user, state);
            }
        }

        private void gpsUser_OnUserGPSRouteModified(GPSUser user, GPSRoute oldRoute, GPSRoute newRoute)
        {
            if (this.OnRouteUpdate != null)
            {
                // Relays a changed route as CHANGE with both old and new route.
                this.OnRouteUpdate(UpdateType.CHANGE, user, oldRoute, newRoute);
            }
        }

        private void gpsUser_OnUserGPSRouteRemoved(GPSUser user, GPSRoute route)
        {
            // Any pending route request for the dropped segment is cancelled before listeners hear
            // of the removal.
            this.routeRequestManager.CancelRouteReqeustFor(route);
            if (this.OnRouteUpdate != null)
            {
                this.OnRouteUpdate(UpdateType.REMOVE, user, route, null);
            }
        }

        private void gpsUser_OnUserGPSRouteAdded(GPSUser user, GPSRoute route)
        {
            if (this.OnRouteUpdate != null)
            {
                // An added route is passed as both the old and the new route.
                this.OnRouteUpdate(UpdateType.ADD, user, route, route);
            }
        }

        private void AddHistoryEvent(User user, HistoryEventV2 evt)
        {
            /* Adds the history event to the history manager, but the GPS user path manager
             * will schedule routes between points. */
            GPSUser gpsUser = this.GetOrCreateGPSUser(user);

            /* Unpack the event */
            if (evt is GPSHistoryEventV2)
            {
                GPSHistoryEventV2 hevt = (GPSHistoryEventV2)evt;
                // Geofence conditions see every GPS event, including out-of-order and filtered
                // ones, before any route logic runs.
                this.geofenceLogicManager.UpdateConditions(hevt);
                PointLatLng gpsPoint = new PointLatLng(hevt.lat, hevt.lon);
                TimestampGPSPoint currentPoint = new TimestampGPSPoint(gpsPoint, hevt.timestamp, hevt);

                /* Check to see if we should discard this point or not */
                TimestampGPSPoint oldPoint = gpsUser.RouteHistory.GetPreviousPointFromTimestamp(hevt.timestamp);
                // Points not after the last update only reach the geofence check above; they never
                // change the route or the most recent point.
                bool isAfterCurrent = gpsUser.RouteHistory.IsAfterLastUpdate(hevt.timestamp);
                bool shouldKeepPoint = true;

                if (oldPoint != null)
                {
                    // The filter gets previous and new coordinates plus speed; with no previous
                    // point the fix is always kept.
                    shouldKeepPoint = !this.GPSPointFilter.DiscardPoint(oldPoint.Point.Lat, oldPoint.Point.Lng, currentPoint.Point.Lat, currentPoint.Point.Lng, hevt.speed);
                }

                if (isAfterCurrent)
                {
                    if (shouldKeepPoint)
                    {
                        /* Add route to routehistory */
                        if (oldPoint != null)
                        {
                            // The segment runs from the previous point's position and time to the
                            // new fix; both ends carry the new event as state.
                            var request = new GPSRoute(new List<TimestampGPSPoint>() { 
                            new TimestampGPSPoint(oldPoint.Point, oldPoint.TimeStamp, hevt),
                            new TimestampGPSPoint(gpsPoint, hevt.timestamp, hevt)
                        });
                            /* Add the route to the history of the user,
                             * the path manager will track all of the pertainent 
                             * information about the routes for us,
                             * or remove it if it should be discarded. */
                            var oldRoute = gpsUser.RouteHistory.Add(request);
                            /* Figure out the new route since we know it will contain the times and
                             * locations of the two.  */
                            var routeReq = new RouteRequest(request, this.RouteCallback, new GPSUserState(gpsUser, evt));

                            // The request carries this user and event as state, which
                            // RouteCallback reads back when the route resolves.
                            this.routeRequestManager.RequestRoute(routeReq);

                            /* If we did remove this point from the route history, we need to
                             * request the route for it, as well, so that it is handled. */
                            if (oldRoute != null)
                            {
                                // RouteHistory.Add may hand back a route it displaced; that one is
                                // requested again with its own start event as state so it is
                                // resolved too.
                                var request2 = new RouteRequest(oldRoute, this.RouteCallback, new GPSUserState(gpsUser, (HistoryEventV2)oldRoute.StartPoint.State));
                                this.routeRequestManager.RequestRoute(request2);
                            }
                        }
                        else
                        {
                            // A user's first kept point becomes a single-point route; no route
                            // request is made since there is nothing to join.
                            var request = new GPSRoute(new List<TimestampGPSPoint>() { 
                            new TimestampGPSPoint(gpsPoint, hevt.timestamp, hevt)
                        });
                            /* Add the route to the history of the user,
                             * the path manager will track all of the pertainent 
                             * information about the routes for us,
                             * or remove it if it should be discarded. */
                            gpsUser.RouteHistory.Add(request);
                        }

                        /* Used for updating map tracker */
                        var state = new GPSPositionedHistoryEvent(hevt.timestamp, hevt, gpsPoint);
                        // Listeners get an ADD for every kept point, whether or not a segment was
                        // created.
                        if (this.OnHistoryEventUpdate != null)
                        {
                            this.OnHistoryEventUpdate(UpdateType.ADD, gpsUser, state);
                        }


                        /* Set the most recent point for this user. */
                        gpsUser.MostRecentPoint = currentPoint;
                    }
                    else /* If we discarded the point, we want to update the LastUpdate */
                    {
                        // A discarded point keeps the old position but takes the new time, so the
                        // timer still sees the user as reporting and does not mark it STALE.
                        gpsUser.MostRecentPoint = new TimestampGPSPoint(gpsUser.MostRecentPoint.Point, hevt.timestamp, gpsUser.MostRecentPoint.State);
                    }
                }
            }
        }

        #endregion

        #region Route Request Callback

        private void RouteCallback(MapRoute route, RouteRequest request)
        {
            // State is a GPSUserState here because both route requests built in AddHistoryEvent
            // set it.
            var gpsUser = ((GPSUserState)request.State).gpsUser;
            var gpsRoute = request.Route;
            var pointsList = new List<TimestampGPSPoint>();
            // No route, or one with fewer than two points, falls back to a straight segment
            // between the request's start and end.
            if (route == null || route.Points.Count < 2)
            {
                /* Just join the points with a straight line */
                pointsList.Add(request.Start);
                pointsList.Add(request.End);
            }
            else
            {
                /* Add all the points on the path */
                foreach (var point in route.Points)
                {
                    // Intermediate points are stamped with local DateTime.Now and no state; only
                    // the start and end keep the real fix times.
                    pointsList.Add(new TimestampGPSPoint(point, DateTime.Now, null));
                }
                /* Now even the route out */
                pointsList.Insert(0, request.Start);
                pointsList.Add(request.End);
            }

            var newRoute = new GPSRoute(pointsList);
            // Replaces the original segment in the user's history with the resolved one.
            gpsUser.RouteHistory.UpdateRoute(newRoute, gpsRoute);
        }

        #endregion


        #region properties

        public double MinutesToTrackRoutes { get; private set; }

        public MapType[] MapTypes { get; private set; }

        public MapType SelectedMapType { get; private set; }

        public bool DisplaySelectedUser { get; private set; }

        public bool DisplayAvailableUsers { get; private set; }

        public bool DisplayUnavailableUsers { get; private set; }

        public bool ShowEvents { get; private set; }

        public bool ShowRoutes { get; private set; }

        public double PlacemarkerRadiusMiles { get; private set; }

        public AccessMode AccessMode { get; private set; }

        /// <summary>
        /// The settings object last passed to LoadSettings, kept by reference.
        /// </summary>
        public GPSFileSettings Settings { get; private set; }



        /* Responsible for storing updates from all gps users. */
        private readonly UserHash<GPSUser> gpsUserHash;
        private readonly GeoFenceConditionManager geofenceLogicManager;
        private readonly RouteRequestManager routeRequestManager;
        private readonly PlacemarkerManager placemarkerManager;
        private readonly IGPSPointFilter pointFilter;
        private readonly SubscriberGPSStatusManager gpsStatusManager;
        private readonly Timer gpsLastUpdateTimer;
        /// <summary>
        /// Staleness threshold in seconds, compared in the timer callback.
        /// </summary>
        private double gpsUpdateFrequencySeconds;
        /// <summary>
        /// Route window in minutes handed to each new RoutePath.
        /// </summary>
        private double minutesToTrackRoutes;

        /// <summary>
        /// Clones of the settings' geofences, read only through copies from GetGeoFenceData.
        /// </summary>
        private readonly List<GeoFenceData> geofenceData;

        private readonly List<ImageOverlayData> imageOverlays;

        private readonly List<GPSViewPreset> gpsViewPresets;




        #endregion
    }

    /// <summary>
    /// Keeps track of a gps user in relation to its route request.
    /// </summary>
    class GPSUserState
    {
        /// <summary>
        /// The user whose route the request belongs to; RouteCallback reads it back after casting
        /// the request's State.
        /// </summary>
        public GPSUser gpsUser { get; private set; }
        public HistoryEventV2 evt { get; private set; }

        public GPSUserState(GPSUser user, HistoryEventV2 evt)
        {
            this.gpsUser = user;
            this.evt = evt;
        }
    }
}
