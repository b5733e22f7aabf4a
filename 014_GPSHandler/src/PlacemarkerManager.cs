/*
 * Keeps the placemarkers stored in a DynamicGpsData.txt settings file in step with geofences
 * registered on a GeoFenceConditionManager. The constructor loads the file and builds one circular
 * fence per stored marker. Add, RemovePlacemarker and Clear then change the persisted list, the
 * in-memory PlacemarkerFence list and the registered fences together, save the file and raise
 * OnPlacemarkerAdded or OnPlacemarkerRemoved. The in-memory list is guarded by locking on itself,
 * while fence registration and events run outside that lock.
 */
using CustomSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// Wrapper class for PlacemarkerData instances, marrying them to their
    /// relevant fences.
    /// </summary>
    public class PlacemarkerFence
    {
        public PlacemarkerFence(PlacemarkerData data, AbstractFenceConditionLogic geofence)
        {
            PlacemarkerData = data;
            Geofence = geofence;
        }

        public PlacemarkerData PlacemarkerData { get; private set; }

        public AbstractFenceConditionLogic Geofence { get; private set; }
    }

    /// <summary>
    /// Holds and manages a collection of all the placemakers we care about.
    /// </summary>
    public class PlacemarkerManager
    {
        /// <summary>
        /// Every fence built by CreateFenceForMarker is added here during load or Add, and removed
        /// again by RemovePlacemarker or Clear.
        /// </summary>
        private readonly GeoFenceConditionManager geofenceManager;
        /// <summary>
        /// Locked on itself for every read or change, including the snapshots handed to callers.
        /// </summary>
        private readonly List<PlacemarkerFence> placemarkers;
        private readonly DynamicGPSFileSettings placemarkerFileSettings;

        public event Action<PlacemarkerFence> OnPlacemarkerAdded;
        public event Action<PlacemarkerFence> OnPlacemarkerRemoved;

        /// <summary>
        /// filepath names a directory, and the settings file name is appended to it. Markers are
        /// loaded before any caller can subscribe, so loading raises no OnPlacemarkerAdded events.
        /// </summary>
        public PlacemarkerManager(GeoFenceConditionManager geofenceManager, string filepath)
        {
            if (geofenceManager == null)
            {
                throw new ArgumentNullException("Geofence condition manager can't be null");
            }
            this.geofenceManager = geofenceManager;
            placemarkers = new List<PlacemarkerFence>();
            placemarkerFileSettings = new DynamicGPSFileSettings(Path.Combine(filepath, "DynamicGpsData.txt"));
            loadPlacemarkers();
        }

        /// <summary>
        /// Reads the file, then for each stored marker builds and registers its fence before adding
        /// the pair to the in-memory list. It does not save the file, because nothing changed.
        /// </summary>
        private void loadPlacemarkers()
        {
            ((FileSettingsSerializer)placemarkerFileSettings).LoadSettings();
            foreach (var marker in placemarkerFileSettings.placemarkers)
            {
                var geoFence = CreateFenceForMarker(marker);
                geofenceManager.Add(geoFence);
                lock (placemarkers)
                {
                    var pf = new PlacemarkerFence(marker, geoFence);
                    placemarkers.Add(pf);
                }
            }
        }

        public IEnumerable<PlacemarkerFence> GetPlacemarkerFences()
        {
            lock (placemarkers)
            {
                return placemarkers.ToArray();
            }
        }

        public void Clear()
        {
            PlacemarkerFence[] array = null;
            lock (placemarkers)
            {
                // Copying and emptying happen in one locked step, so the fence manager and event
                // handlers are never called while the list is locked.
                array = placemarkers.ToArray();
                placemarkers.Clear();
            }

            foreach (var pf in array)
            {
                geofenceManager.Remove(pf.Geofence);
                 this.FirePlacemarkerRemoved(pf);
            }

            // The persisted list is emptied and saved last, after every fence has been
            // unregistered.
            placemarkerFileSettings.placemarkers.Clear();
            ((FileSettingsSerializer)placemarkerFileSettings).SaveSettings();
        }

        private void FirePlacemarkerAdded(PlacemarkerFence markerFence)
        {
            // With no subscribers the event is null and nothing is raised; handlers run on the
            // thread that changed the markers.
            if (OnPlacemarkerAdded != null)
            {
                OnPlacemarkerAdded(markerFence);
            }
        }

        private void FirePlacemarkerRemoved(PlacemarkerFence markerFence)
        {
            if (OnPlacemarkerRemoved != null)
            {
                OnPlacemarkerRemoved(markerFence);
            }
        }

        /// <summary>
        /// Adds a marker + geo fence data, to be tracked when we get GPS coordinates.
        /// </summary>
        /// <param name="data"></param>
        public void Add(PlacemarkerData data)
        {
            // The marker is saved to the file first. The fence is then tracked and registered, and
            // the added event is raised only after the fence is active.
            placemarkerFileSettings.placemarkers.Add(data);
            ((FileSettingsSerializer)placemarkerFileSettings).SaveSettings();

            var geoFence = CreateFenceForMarker(data);
            PlacemarkerFence markerFence = new PlacemarkerFence(data, geoFence);
            lock (placemarkers)
            {
                placemarkers.Add(markerFence);
            }
            geofenceManager.Add(geoFence);
            FirePlacemarkerAdded(markerFence);
        }
        /// <summary>
        /// Removes every tracked pair whose data equals the argument, not just the first. Matches
        /// are collected and removed under one lock and their fences are unregistered outside it.
        /// The file is saved only when something matched; otherwise false is returned and nothing
        /// is written.
        /// </summary>
        public bool RemovePlacemarker(PlacemarkerData data)
        {
            IEnumerable<PlacemarkerFence> removedPlacemarkers = null;
            var removeCount = 0;
            var geoFenceRemoveCount = 0;
            lock (placemarkers)
            {
                removedPlacemarkers = placemarkers.Where(s => data.Equals(s.PlacemarkerData)).ToList();
                removeCount = placemarkers.RemoveAll(s => data.Equals(s.PlacemarkerData));
            }

            foreach (var markerFence in removedPlacemarkers)
            {
                this.geofenceManager.Remove(markerFence.Geofence);
                geoFenceRemoveCount++;
            }

            bool removed = (geoFenceRemoveCount > 0 || removeCount > 0);
            if (removed)
            {
                foreach (var markerFence in removedPlacemarkers)
                {
                    // List.Remove drops one equal entry per matched pair, so two equal stored
                    // markers that matched twice are both removed.
                    placemarkerFileSettings.placemarkers.Remove(markerFence.PlacemarkerData);
                    FirePlacemarkerRemoved(markerFence);
                }
                ((FileSettingsSerializer)placemarkerFileSettings).SaveSettings();
            }

            return removed;
        }

        /// <summary>
        /// A marker with a null or empty ViewName is named after its imageEnum value. The fence is
        /// a circle of RadiusKm around Lat/Lng, wrapped in a composite holding one hit check for
        /// users inside it.
        /// </summary>
        private AbstractFenceConditionLogic CreateFenceForMarker(PlacemarkerData data) 
        {
            // A fresh settings object is built per marker, so SetName below names only this
            // fence's condition.
            FenceConditionFileSettings condFileSettings = new FenceConditionFileSettings(0, new User[] { }, "", FenceType.HIT_TEST, HitTestType.INSIDE);
            var markerName = "";
            if (string.IsNullOrEmpty(data.ViewName))
                markerName = data.imageEnum.ToString();
            else
                markerName = data.ViewName;

            condFileSettings.SetName(markerName);
            // The same circle is shared by the hit check and the composite, so both evaluate one
            // shape built from the marker's Lat, Lng and RadiusKm.
            var fence = new CircleGeoFence("Marker", data.Lat, data.Lng, data.RadiusKm, new GMapsDistanceMeasurer());
            var hitTest = new FenceHitCheck(fence, condFileSettings);

            return new CompositeFenceCheck(fence, condFileSettings, new AbstractFenceConditionLogic[] { hitTest });
        }
    }
}
