/*
 * Declares the shared contracts of the GPS code: delegate types for change notices about route
 * histories, per-user routes and history points, geofence conditions, stop states and settings,
 * plus the enums and interfaces that other classes implement or consume. IGPSControl gathers the
 * map control's events, managers, display flags and its placemarker, geofence and overlay
 * accessors behind one disposable interface. The filter, geocoder and route resolver interfaces
 * are the pluggable points. SubscriberGPSStatus asks IGPSPointFilter whether a fix counts as
 * movement, and SubscriberGPSStatusManager asks IReverseGeocoder for addresses.
 * GoogleRouteResolver and NullRouteResolver implement IGPSRouteResolver.
 */
using System;
using System.Collections.Generic;
using GMap.NET;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    public delegate void HistoryEventAdded(RoutePath history, GPSPositionedHistoryEvent historyEvent);
    public delegate void HistoryEventRemoved(RoutePath history, GPSPositionedHistoryEvent historyEvent);

    public delegate void GPSRouteAdded(RoutePath history, GPSRoute route);
    public delegate void GPSRouteModified(RoutePath history, GPSRoute oldRoute, GPSRoute newRoute);
    public delegate void GPSRouteRemoved(RoutePath history, GPSRoute route);

    public delegate void MajorRoutePointAdded(RoutePath history, GPSRoute route, TimestampGPSPoint point);
    public delegate void MajorRoutePointRemoved(RoutePath history, GPSRoute route, TimestampGPSPoint point);

    public delegate void PositionChanged(PointLatLng oldPos, PointLatLng newPos);

    public delegate void RouteCallback(MapRoute route, RouteRequest request);

    /// <summary>
    /// Returns true when a new fix should be ignored as no real movement from the last one.
    /// SubscriberGPSStatus treats a discarded fix as standing still and adds to its idle time, and
    /// treats a kept fix as movement.
    /// </summary>
    public interface IGPSPointFilter
    {
        bool DiscardPoint(double lastLat, double lastLng, double lat, double lng, double reportedMPH);
    }

    public delegate void GPSFrequencyChanged(GPSUser user);
    public delegate void GPSFrequencyStatusChanged(GPSUser user);
    public delegate void GPSUserUpdate(UpdateType type, GPSUser[] user);
    public delegate void HistoryEventUpdate(UpdateType type, GPSUser user, GPSPositionedHistoryEvent evt);
    public delegate void RouteUpdate(UpdateType type, GPSUser user, GPSRoute oldRoute, GPSRoute newRoute);

    public delegate void RouteUpdatesComplete(RoutePath path);
    public delegate void UserGPSRouteAdded(GPSUser user, GPSRoute route);
    public delegate void UserGPSRouteModified(GPSUser user, GPSRoute oldRoute, GPSRoute newRoute);
    public delegate void UserGPSRouteRemoved(GPSUser user, GPSRoute route);
    public delegate void UserHistoryEventAdded(GPSUser user, GPSPositionedHistoryEvent state);
    public delegate void UserHistoryEventRemoved(GPSUser user, GPSPositionedHistoryEvent state);
    public delegate void UserHistoryPointAdded(GPSUser user, TimestampGPSPoint point);
    public delegate void UserHistoryPointRemoved(GPSUser user, TimestampGPSPoint point);

    public delegate void ConditionFinished(FenceConditionState state);
    public delegate void ConditionMet(FenceConditionState state);
    public delegate void FenceConditionAdded(AbstractFenceConditionLogic fenceCondition);
    public delegate void FenceConditionRemoved(AbstractFenceConditionLogic fenceCondition);
    /// <summary>
    /// Inside the GPSHandler namespace this declaration hides System.Action&lt;T&gt;. Every
    /// Action&lt;...&gt; event written in this namespace therefore uses this one-argument delegate,
    /// such as the placemarker events below and the status events of SubscriberGPSStatusManager.
    /// </summary>
    public delegate void Action<T>(T result);
    /// <summary>
    /// Raised by SubscriberGPSStatusManager when a user leaves the stopped state. lat and lon are
    /// the position where the user stood still, and stoppedFor is how long; both are taken before
    /// the update that ended the stop.
    /// </summary>
    public delegate void ExitStoppedState(SubscriberGPSStatusEventArgs status, float lat, float lon, TimeSpan stoppedFor);
    public delegate void GPSSettingsChanged(GPSFileSettings newSettings, GPSFileSettings oldSettings);

    public enum GeocodeAccuracyHint
    {
        Fast,
        Precise
    }

    /// <summary>
    /// Looks up addresses for coordinates and coordinates for addresses. SubscriberGPSStatusManager
    /// calls LocationToAddress with Precise and treats a null result as no address found.
    /// </summary>
    public interface IReverseGeocoder
    {
        Address LocationToAddress(GeocodeAccuracyHint accuracyHint, Location loc);

        Address AddressToLocation(Address address, ref bool addressHasChanged);

        IEnumerable<GeoPolygon> GetParcelsInRect(RectLatLng rect, int limit);

        IEnumerable<GeoLocation> GetAddressesInRect(RectLatLng rect, int limit);
    }

    public enum GPSFrequency
    {
        UNKNOWN,
        FRESH,
        STALE
    }

    public interface IGPSControl : IDisposable
    {
        event GPSFrequencyStatusChanged OnGPSFrequencyStatusChanged;

        event ConditionMet OnGeofenceConditionMet;
        event ConditionFinished OnGeofenceConditionFinished;

        event Action<PlacemarkerFence> OnPlacemarkerAdded;
        event Action<PlacemarkerFence> OnPlacemarkerRemoved;
        
        event GPSUserUpdate OnGPSUserAddDelete;
        event HistoryEventUpdate OnHistoryEventUpdate;
        event RouteUpdate OnRouteUpdate;

        event RouteCallback OnAnyRouteUpdate;

        void UpdateUserLocation(User user, DateTime dt, float lat, float lng, float speed, bool isInfoCurrent);

        void RemoveUser(User user);

        RouteRequestManager RouteRequestManager { get; }

        GeoFenceConditionManager GeoFenceConditionManager { get; }

        
        IEnumerable<GPSUser> GPSUsers { get; }
        
        GPSUser GetGPSUserFor(User user);

        IReverseGeocoder Geocoder { get; }
        SubscriberGPSStatusManager SubscriberGPSStatusManager { get; }
        
        double MinutesToTrackRoutes { get; }

        IDistanceConvert DistanceConversion { get; }

        IGPSPointFilter GPSPointFilter { get; }

        SelvoRix.MapType[] MapTypes { get; }
        
        SelvoRix.MapType SelectedMapType { get; }

        bool DisplaySelectedUser { get;  }
        bool DisplayAvailableUsers { get; }
        bool DisplayUnavailableUsers { get; }
        
        bool ShowEvents { get; }
        bool ShowRoutes { get; }

        void AddPlacemarker(PlacemarkerData placemarker);
        void RemovePlacemarker(PlacemarkerData placemarker);
        
        List<PlacemarkerFence> GetPlacemarkers();
        
        List<GeoFenceData> GetGeoFenceData();
        
        List<ImageOverlayData> GetImageOverlayData();

        List<GPSViewPreset> GetGPSViewPresets();


        AccessMode AccessMode { get; }

        void ClearUsers();

        GPSFileSettings Settings { get; }
    }

    public interface IHistoryEventWrapper
    {
        HistoryEventV2 HistoryEvent { get;}
    }

    /// <summary>
    /// Kind of change carried by the GPSUserUpdate, HistoryEventUpdate and RouteUpdate delegates.
    /// </summary>
    public enum UpdateType
    {
        ADD,
        REMOVE,
        CHANGE
    }

    /// <summary>
    /// Turns two points into a drawable route. GoogleRouteResolver asks the Google provider for a
    /// routed path, while NullRouteResolver returns the straight line between the two points.
    /// </summary>
    public interface IGPSRouteResolver
    {
        MapRoute ResolveRoute(PointLatLng start, PointLatLng end);
    }

    public enum PayloadFormat
    {
        XML,
        JSON,
        SDF,
        HTML
    }

    public interface IGeoFence
    {
        string Name { get; }
        bool HitTest(double x, double y);
    }
}
