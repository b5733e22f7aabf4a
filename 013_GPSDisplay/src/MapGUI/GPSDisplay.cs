/*
 * Bundles the map visuals of one GPS user and switches them between normal, hovered and selected
 * looks. HistoryEventMarker is a map marker that carries a history event, a receive time and the
 * route it belongs to, so markers can later be found by route. GPSUserGUIData builds three things
 * for one GPSUser: a UserMarker, a UserRouteGUI that draws the user's route history, and a hidden
 * group of HistoryEventMarker objects. It also creates and owns the pens and text styles. Hover,
 * Select and their undo methods set marker state, visibility and route pens together, and Dispose
 * releases everything the object created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selravel;
using ComponentFactory.Krypton.Toolkit;
using System.Net.NetworkInformation;
using GPSHandler;
using Microsoft.Win32;
using System.Media;
using GMap.NET.WindowsForms;
using GMap.NET;
using System.Drawing.Drawing2D;
using System.Web;
using Shared;
using TurboVUi;
using System.Timers;
using ComponentFactory.Krypton.Docking;
using DispatchCore;
using GPSDisplay.MapGUI;
using DispatchCore.UserManager;
using SelvoRix;
using ComponentFactory.Krypton.Navigator;

namespace GPSDisplay.MapGUI
{
    public class HistoryEventMarker : MarkerGUI
    {
        /// <summary>
        /// The base MarkerGUI uses only map and wrapper; the event, receive time and route are
        /// stored exactly as passed.
        /// </summary>
        public HistoryEventMarker(GMapControl map, ImageWrapper wrapper, HistoryEventV2 evt, DateTime utcReceived, GPSRoute route) : base(map, wrapper)
        {
            HistoryEvent = evt;
            TimestampReceived = utcReceived;
            Route = route;
        }

        /// <summary>
        /// The route that this event occurred
        /// </summary>
        public GPSRoute Route
        {
            get;
            set;
        }

        /// <summary>
        /// The time that the event was received
        /// </summary>
        public DateTime TimestampReceived
        {
            get;
            set;
        }

        /// <summary>
        /// The event that this marker is attached to
        /// </summary>
        public HistoryEventV2 HistoryEvent
        {
            get;
            set;
        }
    }

    //This is a small helper class used to group all the related user containers.
    public class GPSUserGUIData : IDisposable
    {
        private TextStyle hoverTextStyle;
        private TextStyle selectedTextStyle;
        private TextStyle normalTextStyle;

        /// <summary>
        /// hoverRoutePen draws the translucent line used on hover and for a transparent selection,
        /// while selectedRoutePen and selectedRouteBorderPen together draw the opaque selected
        /// line.
        /// </summary>
        private Pen hoverRoutePen, selectedRoutePen, selectedRouteBorderPen;
        private float hoverOpacity = 0.4f, selectedOpacity = 0.5f;
        private GPSUser gpsUser;
        

        public GPSUserGUIData(GPSUser gpsUser, GMapControl map, DispatchSubscriberList subscriberList, SubscriberGPSStatusManager gpsStatusManager)
        {
            // Assigning through the property subscribes to the user's frequency event before
            // UserMarker exists; the handler checks UserMarker for null, so an event arriving in
            // that gap does nothing.
            GPSUser = gpsUser;
            //Create TextStyles with their appropriate brushes, pens and fonts
            Color whiteTransparentNumberStyleColor = Color.FromArgb(255, Color.White);
            normalTextStyle = new TextStyle(new SolidBrush(whiteTransparentNumberStyleColor), Color.Gray, new Pen(Color.Gray, 2), new Font("Segoe UI", 11, FontStyle.Bold));
            normalTextStyle.DrawSizePercentage = 0.6f;
            hoverTextStyle = new TextStyle(new SolidBrush(whiteTransparentNumberStyleColor), Color.RoyalBlue, new Pen(Color.RoyalBlue, 2), new Font("Segoe UI", 11, FontStyle.Bold));
            hoverTextStyle.DrawSizePercentage = 0.6f;
            selectedTextStyle = new TextStyle(Brushes.White, Color.Black, new Pen(Color.Black, 2), new Font("Segoe UI", 16, FontStyle.Bold));
            selectedTextStyle.DrawSizePercentage = 1f;

            //Create pens associated with routes
            int hoverAlpha = 255;
            // With hoverOpacity 0.4, 255 * 0.4 floors to 102, so the hover route line is about 40%
            // opaque, while the selected line below uses alpha 255.
            int hoverRouteAlpha = (int)Math.Floor(255 * hoverOpacity);
            Color baseRouteColor = Color.LightBlue;
            selectedRoutePen = new Pen(Color.FromArgb(hoverAlpha, baseRouteColor));
            selectedRoutePen.EndCap = LineCap.Round;
            selectedRoutePen.StartCap = LineCap.Round;
            selectedRoutePen.LineJoin = LineJoin.Round;
            selectedRoutePen.Width = 6;
            // The border pen is half-transparent black and 10 pixels wide, 4 pixels wider than the
            // 6-pixel selected path pen.
            selectedRouteBorderPen = new Pen(Color.FromArgb(127, Color.Black));
            selectedRouteBorderPen.EndCap = LineCap.Round;
            selectedRouteBorderPen.StartCap = LineCap.Round;
            selectedRouteBorderPen.LineJoin = LineJoin.Round;
            selectedRouteBorderPen.Width = 10;
            hoverRoutePen = new Pen(Color.FromArgb(hoverRouteAlpha, baseRouteColor));
            hoverRoutePen.EndCap = LineCap.Round;
            hoverRoutePen.StartCap = LineCap.Round;
            hoverRoutePen.LineJoin = LineJoin.Round;
            hoverRoutePen.Width = 5;

            // The route starts hidden, with the hover pen and no border, which is the same look
            // Hover applies.
            RouteGUI = new UserRouteGUI(map, GPSUser.RouteHistory);
            RouteGUI.PathPen = hoverRoutePen;
            RouteGUI.PathBorderPen = null;
            RouteGUI.IsVisible = false;
            UserMarker = new UserMarker(map, gpsUser, subscriberList, gpsStatusManager);
            // Shifting by minus half the marker's width and height moves the image back by half
            // its size; a 32 by 32 marker is offset by (-16, -16). Integer division rounds odd
            // sizes toward zero.
            UserMarker.RenderOffset = new Point(-UserMarker.Width / 2, -UserMarker.Height / 2);

            // Event markers stay hidden until Hover or Select makes them visible.
            PathMarkers = new RenderableGroup<HistoryEventMarker>(map);
            PathMarkers.Name = "PathMarkers";
            PathMarkers.IsVisible = false;
        }

        /// <summary>
        /// This function removes all history markers for the given route
        /// </summary>
        /// <param name="route">The route to find all events for and remove their markers for</param>
        /// <returns>A list of the markers that were removed (not disposed.)</returns>
        public List<HistoryEventMarker> RemoveHistoryMarkersFor(GPSRoute route)
        {
            List<HistoryEventMarker> eventMarkerList = new List<HistoryEventMarker>();
            // Matching markers are collected first and removed in a second pass. The loop runs
            // over a ToArray snapshot, so the group is not changed while it is being enumerated.
            foreach (HistoryEventMarker marker in PathMarkers.ToArray())
            {
                if (marker.Route == route)
                {
                    eventMarkerList.Add(marker);
                }
            }

            foreach(HistoryEventMarker marker in eventMarkerList)
            {
                PathMarkers.Remove(marker);
            }

            return eventMarkerList;
        }

        /// <summary>
        /// Only MarkerGUI items that have an image are changed; any other renderable in the group
        /// is skipped.
        /// </summary>
        private void SetOpacity(RenderableGroup<HistoryEventMarker> renderables, float opacity)
        {
            foreach (IRenderable gui in renderables.ToArray())
            {
                if (gui is MarkerGUI)
                {
                    MarkerGUI m = (MarkerGUI)gui;
                    if (m.Image != null)
                    {
                        m.Image.Opacity = opacity;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only opacity and pens, unlike Select, and leaves visibility and marker state as
        /// they are.
        /// </summary>
        public void SelectedWithOpaqueRoute()
        {
            SetOpacity(PathMarkers, 1.0f);
            RouteGUI.PathPen = selectedRoutePen;
            RouteGUI.PathBorderPen = selectedRouteBorderPen;
        }

        /// <summary>
        /// Same as SelectedWithOpaqueRoute but with the translucent hover look: half-opaque event
        /// markers, the hover pen and no border.
        /// </summary>
        public void SelectedWithTransparentRoute()
        {
            SetOpacity(PathMarkers, 0.5f);
            RouteGUI.PathPen = hoverRoutePen;
            RouteGUI.PathBorderPen = null;
        }

        /// <summary>
        /// The two flags decide whether event markers and the route line show. When shown, they use
        /// the half-opaque, borderless hover look.
        /// </summary>
        public void Hover(bool showEvents, bool showRoutes)
        {
            UserMarker.State = UserMarkerState.Hovered;
            PathMarkers.IsVisible = showEvents;
            SetOpacity(PathMarkers, 0.5f);
            RouteGUI.IsVisible = showRoutes;
            RouteGUI.PathPen = hoverRoutePen;
            RouteGUI.PathBorderPen = null;
        }

        public void Unhover()
        {
            UserMarker.State = UserMarkerState.Normal;
            RouteGUI.IsVisible = false;
            PathMarkers.IsVisible = false;
        }

        /// <summary>
        /// Raising ZOrder one above the default puts the selected marker above markers that still
        /// have the default ZOrder.
        /// </summary>
        public void Select(bool showEvents, bool showRoutes)
        {
            UserMarker.ZOrder = MapGUI.UserMarker.DEFAULT_Z_ORDER + 1;
            UserMarker.State = UserMarkerState.Selected;
            UserMarker.Color = Color.LightGreen;
            PathMarkers.IsVisible = showEvents;
            SetOpacity(PathMarkers, 1.0f);
            RouteGUI.IsVisible = showRoutes;
            RouteGUI.PathPen = selectedRoutePen;
            RouteGUI.PathBorderPen = selectedRouteBorderPen;
        }

        /// <summary>
        /// Puts ZOrder and state back to their defaults and hides the route and event markers.
        /// </summary>
        public void Unselect()
        {
            UserMarker.ZOrder = MapGUI.UserMarker.DEFAULT_Z_ORDER;
            UserMarker.State = UserMarkerState.Normal;
            PathMarkers.IsVisible = false;
            RouteGUI.IsVisible = false;
        }

        public HistoryEventMarker MostRecentMarker
        {
            get;
            set;
        }

        public GPSUser GPSUser
        {
            get
            {
                return gpsUser;
            }
            set
            {
                // Unsubscribing from the old user before switching means a replaced user no longer
                // triggers this object's handler. A delegate built anew from the same method and
                // target compares equal, so the removal matches the earlier subscription.
                if (this.gpsUser != null)
                {
                    this.gpsUser.OnGPSFrequencyChanged -= new GPSFrequencyChanged(gpsUser_OnGPSFrequencyChanged);
                }
                this.gpsUser = value;
                if (this.gpsUser != null)
                {
                    this.gpsUser.OnGPSFrequencyChanged += new GPSFrequencyChanged(gpsUser_OnGPSFrequencyChanged);
                }
            }
        }

        /// <summary>
        /// A frequency change on the user only redraws the marker image.
        /// </summary>
        private void gpsUser_OnGPSFrequencyChanged(GPSUser user)
        {
            if (this.UserMarker != null)
            {
                this.UserMarker.UpdateImage();
            }
        }

        public UserRouteGUI RouteGUI
        {
            get;
            set;
        }

        public UserMarker UserMarker
        {
            get;
            set;
        }

        public RenderableGroup<HistoryEventMarker> PathMarkers
        {
            get;
            set;
        }

        /// <summary>
        /// Each disposed member is set to null, so a second call to Dispose finds nothing left to
        /// release.
        /// </summary>
        public void Dispose()
        {
            if (hoverTextStyle != null)
            {
                hoverTextStyle.Dispose();
                hoverTextStyle = null;
            }
            if (selectedTextStyle != null)
            {
                selectedTextStyle.Dispose();
                selectedTextStyle = null;
            }
            if (normalTextStyle != null)
            {
                normalTextStyle.Dispose();
                normalTextStyle = null;
            }
            if (hoverRoutePen != null)
            {
                hoverRoutePen.Dispose();
                hoverRoutePen = null;
            }
            if (selectedRoutePen != null)
            {
                selectedRoutePen.Dispose();
                selectedRoutePen = null;
            }
            if (selectedRouteBorderPen != null)
            {
                selectedRouteBorderPen.Dispose();
                selectedRouteBorderPen = null;
            }
            if (RouteGUI != null)
            {
                RouteGUI.Dispose();
                RouteGUI = null;
            }
            if (UserMarker != null)
            {
                UserMarker.Dispose();
                UserMarker = null;
            }
            if (PathMarkers != null)
            {
                PathMarkers.Dispose();
                PathMarkers = null;
            }
        }
    }
}
