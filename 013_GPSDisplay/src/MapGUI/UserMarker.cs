/*
 * Draws one GPS user on the map as an icon and name label, plus an optional bearing arrow, with
 * the look chosen from the user's current status. UserState merges the subscriber list's status
 * with the GPS status manager's status into a CachedUserState, and stateStyleMap turns that state
 * into a cached image and name bounds. Render, Contains and the style properties all look up the
 * cached style for the state of the moment. Property changes request a repaint through
 * UpdateImage. Render, InvalidateBounds and Dispose serialize on the stateStyleMap lock.
 */
using System;
using GPSHandler;
using GMap.NET;
using GMap.NET.WindowsForms;
using System.Windows.Forms;
using System.Drawing;
using TurboVUi;
using SelvoRix;
using DispatchCore.UserManager;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Contains a textual and icon representation of a GPS User. User's are 
    /// different than vehicles, because users tie into the subscriber list
    /// and have things like subscriber names associated with these markers.
    /// </summary>
    public class UserMarker : GDICircleMarker
    {
        /// <summary>
        /// For ensuring everything is drawn correctly
        /// </summary>
        static System.Windows.Forms.Padding PADDING = new System.Windows.Forms.Padding(4, 0, 4, 0);

        /// <summary>
        /// Maps each user state to its cached image and name bounds. It is also the lock object for
        /// rendering and disposal.
        /// </summary>
        readonly CachedStyleMap stateStyleMap;

        bool emergencyMode;
        public static int DEFAULT_Z_ORDER
        {
            get { return 0; }
        }

        public UserMarker(GMapControl map, GPSUser user, DispatchSubscriberList subscriberList, SubscriberGPSStatusManager statusManager)
            : base(map)
        {
            this.stateStyleMap = new CachedStyleMap();
            this.subscriberList = subscriberList;
            this.statusManager = statusManager;
            // subscriberList and statusManager are assigned above before GPSUser is set, because
            // the GPSUser setter repaints, and that reads UserState, which uses both.
            State = UserMarkerState.Normal;
            ZOrder = DEFAULT_Z_ORDER;
            Width = 28;
            Height = 28;
            GPSUser = user;
        }

        /// <summary>
        /// Replaces the manager that UserState reads stop status from, without rebuilding the
        /// marker.
        /// </summary>
        public void SetGPSStatusManager(SubscriberGPSStatusManager gpsStatusManager)
        {
            this.statusManager = gpsStatusManager;
        }

        public bool EmergencyMode
        {
            get
            {
                return emergencyMode;
            }
            set
            {
                // Repaints only when the value actually changes, so setting the same value again
                // has no effect.
                if (emergencyMode != value)
                {
                    emergencyMode = value;
                    UpdateImage();
                }
            }
        }

        /// <summary>
        /// Asks the map control to repaint the area given by InvalidateBounds.
        /// </summary>
        public void UpdateImage()
        {
            ((Control)Map).Invalidate(InvalidateBounds);
        }

        GPSUser gpsUser;
        public GPSUser GPSUser
        {
            get { return gpsUser; }
            // Every assignment repaints, even if the same user is assigned again.
            set
            {
                this.gpsUser = value;
                UpdateImage();
            }
        }

        private readonly DispatchSubscriberList subscriberList;
        private SubscriberGPSStatusManager statusManager;

        /// <summary>
        /// Returns null when the subscriber list has no status for this user; callers treat that as
        /// a group or unlisted user. A missing GPS status counts as not stopped.
        /// </summary>
        public CachedUserState UserState
        {
            get
            {
                DispatchSubscriberStatus status = subscriberList.GetUserStatus(gpsUser.User);
                SubscriberGPSStatusEventArgs gpsStatus = statusManager.GetStatus(gpsUser.User);

                if (status != null)
                {
                    bool available = status.IsAvailable;
                    bool stopped = gpsStatus == null ? false : gpsStatus.IsStopped;
                    bool emergency = status.HasEmergency;
                    GpsUserDisplayStyle uds = CachedStyleMap.GetGpsUserDisplayStyle(gpsUser.User);
                    CachedUserState result = new CachedUserState(State, available, stopped, emergency, status.HasFixedLocation, uds);
                    // The marker keeps its flipped orientation only while the user is available
                    // and moving. For example, available=true and stopped=true gives
                    // IsFlipped=false, whatever the marker's own IsFlipped is.
                    if (available && !stopped)
                    {
                        result.IsFlipped = this.IsFlipped;
                    }
                    else
                    {
                        result.IsFlipped = false;
                    }
                    return result;
                }
                return null;
            }
        }

        public Rectangle InvalidateBounds
        {
            get
            {
                lock (stateStyleMap)
                {
                    CachedUserState userState = UserState;
                    // group case:
                    if (userState == null)
                    {
                        // With no subscriber status, a state is still built for a single radio
                        // user that has a display style: Normal, available, not stopped, no
                        // emergency, no fixed location.
                        if (gpsUser != null)
                        {
                            User u = gpsUser.User;
                            if (u != null)
                            {
                                // if group or base, doesn't draw.
                                if (!u.isGroup && !u.isBase)
                                {
                                    // if subscriber
                                    if (u.isMototrboRadio)
                                    {
                                        // The id must be below 0xFFFFFFFF before it is cast to
                                        // uint as the style dictionary key.
                                        if (u.id < 0xFFFFFFFF)
                                        {
                                            uint userId = (uint)u.id;
                                            if (CachedStyleMap.SubscriberGpsDisplayStyleDictionary.ContainsKey(userId))
                                            {
                                                GpsUserDisplayStyle uds = CachedStyleMap.SubscriberGpsDisplayStyleDictionary[userId];
                                                userState = new CachedUserState(UserMarkerState.Normal, true, false, false, false, uds);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    stateStyleMap.GetCachedStyleFor(userState);
                }

                return Rectangle.Empty;

            }
        }

        private Rectangle CalculateNameBounds(Graphics g, TextStyle style, string text, int width, int height)
        {
            RectangleF nameBounds = 
                GraphicsUtil.AccurateMeasureString(g, text, style.Font);

            Rectangle result =
            GraphicsUtil.ExpandRectangleByPadding
            (
                new Rectangle((int)nameBounds.Left, (int)nameBounds.Top, (int)nameBounds.Width, (int)nameBounds.Height)
                {
                    X = (int)(width / 2 - nameBounds.Width / 2),
                    Y = 0
                },
            PADDING);
            return result;
        }

        private Rectangle NameBounds
        {
            get
            {
                return stateStyleMap.GetCachedStyleFor(UserState).CachedNameBounds;
            }
        }

        private Point GetLocationOfBottomCenterOfText(TextStyle style, int width, int height)
        {
            GPoint loc = LocalPosition;
            return new Point(width / 2, (int)(height / 2f - PADDING.Bottom - 3));
        }

        public UserMarkerState State
        {
            get;
            set;
        }

        private string GetUserName()
        {
            // The subscriber list's copy of the user is preferred, so its name wins over the one
            // stored on the GPS user.
            DispatchSubscriberStatus status = subscriberList.GetUserStatus(GPSUser.User);
            User user = GPSUser.User;
            if (status != null)
            {
                user = status.User;
            }
            string result = user.name;
            // A null, empty or whitespace-only name falls back to the user's id string, so the
            // label is never blank.
            if (result == null || result.Trim() == "")
            {
                result = user.GetIdString();
            }
            return result;
        }

        public override void Render(Graphics g)
        {
            if (IsVisible)
            {
                Rectangle bounds = InvadateBounds;
                int boundsX = bounds.X;
                int boundsY = bounds.Y;
                lock (stateStyleMap)
                {
                    bool useArrow = false;
                    GPoint arrowCenter = GPoint.Empty;
                    int arrowSize = 70;
                    Color arrowColor = Color.LightGreen;
                    Color arrowOutlineColor = Color.Black;

                    GpsUserDisplayStyle usd = null;

                    // Takes the display style from the current state first, and falls back to a
                    // style lookup by user when there is no state or the state has no style.
                    if (UserState != null 
                        && UserState.GpsUserDisplayStyle != null)
                    {
                        usd = UserState.GpsUserDisplayStyle;
                    }

                    if (usd == null && gpsUser != null)
                    {
                        usd = CachedStyleMap.GetGpsUserDisplayStyle(gpsUser.User);
                    }

                    if (usd != null)
                    {
                        // A transparent highlight color means none is set, so the arrow stays
                        // light green.
                        if (usd.HighlightColor.ToArgb() != Color.Transparent.ToArgb())
                        {
                            arrowColor = usd.HighlightColor;
                        }
                        useArrow = usd.ShowBearingArrow;
                    }

                    // The arrow is shown only when the style asks for it, both the current and
                    // last positions are non-zero, and the last position was set less than 120
                    // seconds ago. Otherwise the bearing is reset to 90 degrees and the arrow is
                    // not drawn.
                    if (useArrow
                        && Position != PointLatLng.Zero && LastPosition != PointLatLng.Zero
                        && (DateTime.Now - LastPositionSetTime).TotalSeconds < 120)
                    {
                        this.UseBearing = true;
                        // The bearing runs from the previous fix to the current one, so it points
                        // in the direction of travel.
                        this.BearingAngle = (float)UserMarker.CalculateBearing(LastPosition.Lat, LastPosition.Lng, Position.Lat, Position.Lng);
                        arrowCenter = Map.FromLatLngToLocal(Position);
                    }
                    else
                    {
                        UseBearing = false;
                        this.BearingAngle = 90;
                    }

                    CachedStyle image = stateStyleMap.GetCachedStyleFor(UserState);

                    string name = GetUserName();

                    // The image is rebuilt only when there is none cached for this state or the
                    // user's name has changed. The old bitmap is disposed first so it is not
                    // leaked.
                    if (image.Image == null || name != image.CachedUserName)
                    {
                        if (image.Image != null)
                        {
                            image.Image.Dispose();
                        }

                        bool customImage = false;

                        if (usd != null)
                        {
                            // Bus, taxi and non-commercial taxi styles get a custom image that
                            // honors IsFlipped. All other cases use the plain icon-and-name image.
                            switch (usd.VehicleType)
                            {
                                case UserDisplayVehicleType.DisplayBus:
                                case UserDisplayVehicleType.DisplayNonCommercialTaxi:
                                case UserDisplayVehicleType.DisplayTaxi:
                                    {
                                        image.CreateCustomImage(name, PADDING, Width, Height, usd, IsFlipped);
                                        customImage = true;
                                    }
                                    break;
                            }
                        }

                        if (!customImage)
                        {
                            image.CreateImage(name, PADDING, Width, Height);
                        }
                    }

                    // The arrow is drawn in layers: one pass under the icon, then a faint
                    // outline-colored pass with alpha 32 and a highlight-colored pass on top of
                    // it.
                    if (UseBearing)
                    {
                        GPSVehicleDisplay.DrawArrow(
                            g, arrowColor, arrowOutlineColor,
                            (int)arrowCenter.X,
                            (int)arrowCenter.Y,
                            arrowSize, arrowSize, 6, 2, BearingAngle, 3
                            );
                    }

                    // Centers the image on the marker. With Width 28 and an image 100 pixels wide,
                    // x is boundsX - 50 + 14 = boundsX - 36, and y puts the image's middle at
                    // boundsY.
                    g.DrawImage(image.Image, boundsX - image.Image.Width / 2 + Width / 2, boundsY - image.Image.Height / 2);

                    if (UseBearing)
                    {
                        GPSVehicleDisplay.DrawArrow(
                            g, Color.FromArgb(32, arrowOutlineColor.R, arrowOutlineColor.G, arrowOutlineColor.B),
                            Color.Black,
                            (int)arrowCenter.X,
                            (int)arrowCenter.Y,
                            arrowSize,
                            arrowSize, 6, 2, BearingAngle, 8);

                        GPSVehicleDisplay.DrawArrow(
                            g, arrowColor, arrowOutlineColor,
                            (int)arrowCenter.X,
                            (int)arrowCenter.Y,
                            arrowSize, arrowSize, 6, 2, BearingAngle, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the initial great-circle bearing from point 1 to point 2 in degrees clockwise from
        /// north. For example, (0,0) to (0,1) gives y=sin(1°)&gt;0 and x=0, so atan2 gives 90,
        /// which is due east.
        /// </summary>
        public static double CalculateBearing(double lat1, double lon1, double lat2, double lon2)
        {
            // Convert latitude and longitude from degrees to radians
            lat1 = lat1 * Math.PI / 180.0;
            lon1 = lon1 * Math.PI / 180.0;
            lat2 = lat2 * Math.PI / 180.0;
            lon2 = lon2 * Math.PI / 180.0;

            // Calculate differences
            double dLon = lon2 - lon1;

            // Bearing calculation
            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);

            // Convert result from radians to degrees
            double bearing = Math.Atan2(y, x) * 180.0 / Math.PI;

            // Normalize bearing from -180..180 to 0..360
            bearing = (bearing + 360) % 360;

            return bearing;
        }

        private CachedStyle Style
        {
            get
            {
                return stateStyleMap.GetCachedStyleFor(UserState);
            }
        }

        /// <summary>
        /// A point hits the marker if it lies in the base marker bounds or in the name label. The
        /// label rectangle is moved to the marker's local position, centered horizontally, raised
        /// by the image height when an image exists, then lowered by half its own height.
        /// </summary>
        public override bool Contains(int x, int y)
        {
            Rectangle nameBounds = NameBounds;
            GPoint p = LocalPosition;
            nameBounds.Offset((int)p.X, (int)p.Y);

            nameBounds.X -= nameBounds.Width / 2;

            CachedStyle style = Style;

            if (style.Image != null)
            {
                nameBounds.Offset(0, -style.Image.Height);
            }
            nameBounds.Y += nameBounds.Height / 2;

            return base.InvadateBounds.Contains(x, y) || nameBounds.Contains(x, y);
        }

        public override void Dispose()
        {
            // Takes the same lock as Render so the cached images are not disposed while a draw is
            // using them.
            lock (stateStyleMap)
            {
                stateStyleMap.Dispose();
            }
        }
    }
}
