using System;
using System.Collections.Generic;
using System.Linq;
using GMap.NET;

namespace SelvoRix
{
    /// <summary>
    /// The GPS part of the dispatch settings file: how positions are filtered, tracked and shown,
    /// and the presets, image overlays and geofences of the map.
    /// </summary>
    public class GPSFileSettings
    {
        /// <summary>
        /// A position closer than this to the last one counts as the same place.
        /// </summary>
        public double GPSErrorThresholdFeet = 50;

        /// <summary>
        /// A user not heard from for longer than this is stale.
        /// </summary>
        public double GPSUpdateFrequencySeconds = 120;
        public double MinutesToTrackRoutes = 30;
        public bool ShowRoutes = true;
        public bool ShowEvents = true;
        public bool shouldRequestRoutes = true;
        public MapType SelectedMapType = MapType.Google_Map;
        public bool DisplaySelectedUser = true;
        public bool DisplayAvailableUsers = true;
        public bool DisplayUnavailableUsers = false;
        public AccessMode AccessMode = AccessMode.ServerAndCache;
        public DistanceUnit SpeedUnits = DistanceUnit.Mile;

        public MapType[] allowedMapTypes = (MapType[])Enum.GetValues(typeof(MapType));
        public GPSViewPreset[] presets = new GPSViewPreset[0];
        public ImageOverlayData[] imageOverlays = new ImageOverlayData[0];
        public GeoFenceData[] geoFences = new GeoFenceData[0];
        public GlobalGeoFenceData globalFence = new GlobalGeoFenceData();
        public ReverseGeocodingSettings ReverseGeocoding = new ReverseGeocodingSettings();

        /// <summary>
        /// The subscribers licensed for GPS, as many of them as the licence allows, in this order.
        /// </summary>
        public SubscriberRangeSettings[] LicenseSubscribers = new SubscriberRangeSettings[0];

        public List<MapType> AllowedMapTypesCopy
        {
            get { return new List<MapType>(allowedMapTypes); }
        }

        public List<GPSViewPreset> PresetsCopy
        {
            get { return new List<GPSViewPreset>(presets); }
        }

        public List<ImageOverlayData> ImageOverlayData
        {
            get { return new List<ImageOverlayData>(imageOverlays); }
        }

        public List<GeoFenceData> GeoFenceData
        {
            get { return new List<GeoFenceData>(geoFences); }
        }

        public GlobalGeoFenceData GlobalFence
        {
            get { return globalFence; }
        }

        /// <summary>
        /// Whether the fence is the one that covers the whole map.
        /// </summary>
        public static bool isGlobalFence(GeoFenceData data)
        {
            return data is GlobalGeoFenceData;
        }

        public void AddPreset(GPSViewPreset preset)
        {
            InsertPreset(presets.Length, preset);
        }

        public void InsertPreset(int index, GPSViewPreset preset)
        {
            List<GPSViewPreset> list = PresetsCopy;
            list.Insert(index, preset);
            presets = list.ToArray();
        }

        public void RemovePreset(GPSViewPreset preset)
        {
            presets = Array.FindAll(presets, p => p != preset);
        }

        public void AddImageOverlay(ImageOverlayData overlay)
        {
            imageOverlays = ImageOverlayData.Concat(new[] { overlay }).ToArray();
        }

        public bool RemoveImageOverlay(ImageOverlayData overlay)
        {
            int count = imageOverlays.Length;
            imageOverlays = Array.FindAll(imageOverlays, o => o != overlay);
            return imageOverlays.Length < count;
        }

        public void AddGeofence(GeoFenceData fence)
        {
            geoFences = GeoFenceData.Concat(new[] { fence }).ToArray();
        }

        public void RemoveGeofence(GeoFenceData fence)
        {
            geoFences = Array.FindAll(geoFences, f => f != fence);
        }

        /// <summary>
        /// Drops the defaults that the constructor puts in, so that a loaded file does not keep
        /// them: the allowed map types.
        /// </summary>
        public void ClearDefaults()
        {
            allowedMapTypes = new MapType[0];
        }

        /// <summary>
        /// Brings values read from an older file up to date: a file that names no allowed map
        /// types allows them all.
        /// </summary>
        public void UpdateOldData()
        {
            if (allowedMapTypes.Length == 0)
            {
                allowedMapTypes = (MapType[])Enum.GetValues(typeof(MapType));
            }
        }
    }
}
