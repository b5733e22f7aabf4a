/*
 * Shows GPS subscribers on a GMap.NET map inside a WinForms control, together with their route
 * history, geofences, image overlays, placemarkers, parcels and addresses. Each kind of item lives
 * in its own renderable group, and all groups hang under the top-level renderables group, which
 * map_Paint draws and HitTest searches. Assigning DispatchController subscribes to the GPS
 * controller and subscriber list, rebuilds every group, creates the visibility manager and builds
 * one GPSUserGUIData per GPS user in gpsUserMap, which is locked on every access. Mouse handlers
 * hover and select users and build the right-click menu afresh each time. The bottom status bar
 * shows the selected user's details, refreshed by events and by a one-second timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FileLogLib;
using GMap.NET;
using GMap.NET.WindowsForms;
using GPSHandler;
using Selravel.GUI;
using Shared;
using TurboVUi;
using SelvoRix;
using ComponentFactory.Krypton.Toolkit;
using DispatchCore.UserManager;
using GMapPoint = GMap.NET.PointLatLng;
using MultiLanguageSupportLib;
using GMap.NET.MapProviders;
using GPSDisplay.MapGUI;
using System.Drawing.Text;

namespace GPSDisplay
{
    public partial class GPSMapControl : UserControl, IDisposable
    {
        /// <summary>
        /// Fallback view for GoToPreset(ViewItem) when it is given null: latitude, longitude and
        /// zoom 4.
        /// </summary>
        private readonly GPSViewPreset DefaultPresetOfUS = new GPSViewPreset("US", 38.8568201347436, -97.646484375, 4);//default zoom
        /// <summary>
        /// Backing field for ShouldCacheTiles. It starts true, which matches the map's cache as
        /// captured in the constructor.
        /// </summary>
        private bool shouldCacheTiles = true;
        /// <summary>
        /// Raised after every group of placemarkers is cleared from the context menu, once the
        /// controller has been told to drop each one.
        /// </summary>
        public event AllPlacemarkerCleared OnAllPlacemarkerCleared;
        /// <summary>
        /// Raised by CreatePlacemarkerUI for every marker it builds, including the temporary
        /// preview made while the Add Place Marker dialog is open.
        /// </summary>
        public event PlacemarkerAdded OnPlacemarkerAdded;
        public event PlacemarkerRemoved OnPlacemarkerRemoved;
        /// <summary>
        /// Carries the report kind and the number of hours picked in QuickReportsTimeDialog. It is
        /// raised only when that dialog ends with OK.
        /// </summary>
        public event Action<QuickReport, int> OnQuickReportRequested;
        /// <summary>
        /// Read on each right click to set both the visibility and the enabled state of the Quick
        /// Reports menu item.
        /// </summary>
        public bool ShowQuickReports { get; set; } = true;



        /// <summary>
        /// The order of steps matters: the designer fields must exist before the groups are built,
        /// and the groups must exist before DispatchController is assigned, because its setter
        /// clears and refills them.
        /// </summary>
        public GPSMapControl()
        {
            ShowLastUpdated = true;

            // Creates the map, tooltip, context menu, status bar and a one-second timer that is
            // already enabled. Every later line uses these, so nothing above may touch them.
            InitializeComponent();

            ShowPlacemarkerRightClickOptions = false;
            this.renderables = new RenderableGroup<IRenderable>(this.map);
            this.gpsUserMap = new Dictionary<GPSUser, GPSUserGUIData>();
            this.animationGroup = new UserAnimationGroup();

            // Each child group is given its own RenderDepth. Parcels and addresses are filled by
            // parcelAndAddressUpdater, not by this control.
            this.ParcelsGroup = new RenderableGroup<IRenderable>(this.map, RenderDepth.parcelGroup);
            this.AddressesGroup = new RenderableGroup<IRenderable>(this.map, RenderDepth.addressGroup);

            this.geofenceGroup = new RenderableGroup<IRenderable>(this.map, RenderDepth.fenceGroup);
            this.imageOverlayGroup = new RenderableGroup<IRenderable>(this.map, RenderDepth.imageGroup);
            this.routes = new RenderableGroup<IRenderable>(this.map, RenderDepth.routeGroup);
            // A group of groups: each user's PathMarkers group is added here by CreateGUIForUser
            // and removed by RemoveGUIForUser.
            this.routeHistoryMarkers = new RenderableGroup<RenderableGroup<HistoryEventMarker>>(this.map, RenderDepth.routeHistoryGroup);
            this.placeMarkers = new RenderableGroup<IRenderable>(this.map, RenderDepth.placemarkerGroup);
            this.users = new RenderableGroup<IRenderable>(this.map, RenderDepth.userGroup);
            RenderableSorter = new DefaultRenderableSorter();
            // This goes through the DispatchController setter. The setter subscribes to events,
            // clears and re-registers every group, and creates visibilityManager.
            // parcelAndAddressUpdater is still null at this point, which is why the setter checks
            // it before use.
            DispatchController = new NullDispatchControl();

            // These menu items are created once and reused. map_MouseUp clears the popup and adds
            // them again on each right click.
            this.itmClearAllImageOverlay = new ToolStripMenuItem(TranslationTable.Translate("Clear Place Markers"));
            this.itmAddImageOverlay = new ToolStripMenuItem(TranslationTable.Translate("Add Place Marker"));
            this.itmQuickReports = new ToolStripMenuItem(TranslationTable.Translate("Quick Reports"));
            ToolStripMenuItem itmPositionReport = new ToolStripMenuItem(TranslationTable.Translate("Position Report"));
            itmPositionReport.Click += itmPositionReport_Click;
            ToolStripMenuItem itmStoppedReport = new ToolStripMenuItem(TranslationTable.Translate("Stopped Report"));
            itmStoppedReport.Click += itmStoppedReport_Click;
            this.itmQuickReports.DropDownItems.Add(itmPositionReport);
            this.itmQuickReports.DropDownItems.Add(itmStoppedReport);
            this.itmAddImageOverlay.Click += new System.EventHandler(this.itmAddImageOverlay_Click);
            this.itmClearAllImageOverlay.Click += new System.EventHandler(this.itmClearAllImageOverlay_Click);
            // Kept so ShouldCacheTiles can put the cache back after turning it off, which sets
            // PrimaryCache to null.
            this.originalPrimaryCache = this.map.Manager.PrimaryCache;
            // The Follow setter calls CenterVisibleSubscribers, which needs the visibilityManager
            // created by the DispatchController assignment above.
            this.Follow = false;

            this.tooltipRenderer = new ToolTipRenderer(this.tooltip);


            this.GPSHistoryEventMarker = SelvoRix.CommonImages.GetImage(CommonImageEnum.sample_marker_16x16);
            this.map.MapProvider = GoogleMapProvider.Instance;
            // The designer leaves MinZoom and MaxZoom at 2 and Zoom at 0. The range is widened to
            // 1–20 first, so that zoom 4 falls inside it.
            this.map.MinZoom = 1;
            this.map.MaxZoom = 20;
            this.map.Zoom = 4;
            this.map.Position = new GMapPoint(Constants.CENTER_OF_USA.X, Constants.CENTER_OF_USA.Y);
            this.map.DragButton = System.Windows.Forms.MouseButtons.Left;
            // Turning the centre mark off also swaps its pen for a transparent one.
            this.ShowCenter = false;
            this.map.HoldInvalidation = false;

            // The handlers go on the inner GMapControl, so mouse coordinates are local to the map.
            // The map fills the control from (0,0), so they also match the control's own
            // coordinates, which the popup uses.
            this.map.Paint += new System.Windows.Forms.PaintEventHandler(this.map_Paint);
            this.map.MouseDown += new System.Windows.Forms.MouseEventHandler(this.map_MouseDown);
            this.map.MouseMove += new System.Windows.Forms.MouseEventHandler(this.map_MouseMove);
            this.map.MouseLeave += new EventHandler(map_MouseLeave);
            this.map.MouseUp += new System.Windows.Forms.MouseEventHandler(this.map_MouseUp);

            this.geofenceGroup.Name = "Geofence";
            this.imageOverlayGroup.Name = "Image Overlays";
            this.placeMarkers.RenderSorter = new DefaultRenderableSorter();
            this.placeMarkers.Name = "DynamicImageOverlays";

            this.routes.Name = "GPSMapRoutes";
            this.routeHistoryMarkers.Name = "GPSMapMarkers";
            this.users.RenderSorter = new DefaultRenderableSorter();
            this.users.Name = "GPSMapUsers";
            // Registers each child group under renderables so map_Paint draws it and HitTest
            // reaches it.
            this.AddRenderable(this.routes);
            this.AddRenderable(this.routeHistoryMarkers);
            this.AddRenderable(this.users);
            this.AddRenderable(this.placeMarkers);
            this.AddRenderable(this.imageOverlayGroup);
            this.AddRenderable(this.geofenceGroup);
            this.AddRenderable(this.ParcelsGroup);
            this.AddRenderable(this.AddressesGroup);

            // Both buttons act on the selected user's most recent point. UpdateStatusToolbar
            // enables them only when such a point exists.
            this.gpsSubscriberStatus.CopyButton.Click += CopyButton_Click;
            this.gpsSubscriberStatus.StreetViewButton.Click += StreetViewButton_Click;

            ImageWrapper mapPinImage = new ImageWrapper(SelvoRix.CommonImages.GetMapBubble(MapBubble.BLUE));
            // One marker is reused for every address lookup.
            // addressLookupForm_OnAddressLocationChange adds it to placeMarkers or removes it.
            addressLookupMarker = new AddressLookupMarker(this.Map);

            // No user is selected yet, so this takes the branch that blanks the bar and shows the
            // licensing or visibility notice.
            UpdateStatusToolbar();

            // Built after the DispatchController assignment. The setter hands it the controller
            // only on later assignments, so this first one reaches it only through its constructor
            // arguments.
            parcelAndAddressUpdater = new ParcelAndAddressUpdater(this.map, ParcelsGroup, AddressesGroup);
            parcelAndAddressUpdater.OnDataUpdated += ParcelAndAddressUpdater_OnDataUpdated;
        }

        /// <summary>
        /// New parcel or address data only changes what is drawn, so a full map repaint is enough.
        /// </summary>
        private void ParcelAndAddressUpdater_OnDataUpdated()
        {
            this.map.Invalidate();
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// Exceptions are swallowed because nothing can handle them on the finalizer thread.
        /// </summary>
        ~GPSMapControl()
        {
            try
            {
                this.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// The class lists IDisposable again, so interface calls and using blocks reach this method
        /// rather than Component.Dispose. It detaches handlers from the GPS controller and
        /// subscriber list, empties gpsUserMap, stops animations, and then calls base.Dispose,
        /// which runs Dispose(bool) in the designer part.
        /// </summary>
        public new void Dispose()
        {
            // Called first so that the finalizer does not run this method a second time.
            GC.SuppressFinalize(this);
            if (this.DispatchController != null && this.DispatchController.GPSController != null)
            {
                this.DispatchController.GPSController.OnRouteUpdate -= gpsManager_OnRouteUpdate;
                this.DispatchController.GPSController.OnGPSUserAddDelete -= gpsManager_OnGPSUserUpdate;
                this.DispatchController.GPSController.OnHistoryEventUpdate -= gpsManager_OnHistoryEventUpdate;
                this.DispatchController.GPSController.OnGPSFrequencyStatusChanged -= gpsManager_OnGPSFrequencyStatusChanged;
            }
            lock (this.gpsUserMap)
            {
                this.gpsUserMap.Clear();
            }
            if (DispatchController != null)
            {
                DispatchController.OnSelectedUserChanged -= control_OnSelectedUserChanged;
                DispatchController.DispatchSubscriberList.OnStatusChange -= DispatchSubscriberList_OnStatusChange;
                DispatchController.DispatchSubscriberList.OnStatusesChange -= DispatchSubscriberList_OnStatusesChange;
            }
            this.animationGroup.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void FireQuickReportRequest(QuickReport report, int hours)
        {
            if (OnQuickReportRequested != null)
            {
                this.OnQuickReportRequested(report, hours);
            }
        }

        /// <summary>
        /// The dialog is disposed by the using block. Cancel or close raises nothing.
        /// </summary>
        private void ShowQuickReportDialog(string titleText, QuickReport type)
        {
            using (QuickReportsTimeDialog quickReportsTimeDialog = new QuickReportsTimeDialog())
            {
                quickReportsTimeDialog.Text = titleText;
                if (System.Windows.Forms.DialogResult.OK == quickReportsTimeDialog.ShowDialog(this))
                {
                    int hours = quickReportsTimeDialog.HoursHistoryToExamine;
                    this.FireQuickReportRequest(type, hours);
                }
            }
        }

        private void itmStoppedReport_Click(object sender, EventArgs e)
        {
            this.ShowQuickReportDialog(TranslationTable.Translate("Stop Quick Report"), QuickReport.Stop);
        }

        private void itmPositionReport_Click(object sender, EventArgs e)
        {
            this.ShowQuickReportDialog(TranslationTable.Translate("Location Quick Report"), QuickReport.Location);
        }

        /// <summary>
        /// Null until DispatchController has been assigned. The setter replaces it each time with a
        /// fresh manager, so earlier visibility choices are lost.
        /// </summary>
        public SubscriberGPSVisibilityManager SubscriberGPSVisibilityManager
        {
            get
            {
                return this.visibilityManager;
            }
        }

        private void TrackInvalid(string from)
        {
            TrackInvalid(from, Rectangle.Empty);
        }

        /// <summary>
        /// An empty rectangle means the whole map is repainted. Otherwise only the given pixel area
        /// is invalidated.
        /// </summary>
        private void TrackInvalid(string from, Rectangle bounds)
        {
            if (!bounds.IsEmpty)
            {
                map.Invalidate(bounds);
                return;
            }

            this.map.Invalidate();
        }

        [DefaultValue(true)]
        public bool ShowLastUpdated { get; set; }

        /// <summary>
        /// The getter is Control.Visible, which is false while any parent is hidden.
        /// UpdateStatusToolbar does nothing in that case and catches up on the next timer tick.
        /// </summary>
        public bool ShowStatusToolbar
        {
            get
            {
                return this.gpsSubscriberStatus.Visible;
            }
            set
            {
                this.gpsSubscriberStatus.Visible = value;
            }
        }

        /// <summary>
        /// Turning the centre mark off also swaps the pen for a transparent one.
        /// </summary>
        public bool ShowCenter
        {
            get
            {
                return this.map.ShowCenter;
            }
            set
            {
                if (value)
                {
                    this.map.CenterPen = new System.Drawing.Pen(Color.Red, 2f);
                    this.map.ShowCenter = true;
                }
                else
                {
                    this.map.CenterPen = new System.Drawing.Pen(Color.Transparent, 2f);
                    this.map.ShowCenter = false;
                }
            }
        }

        /// <summary>
        /// The inverse of the map's DisableFocusOnMouseEnter. True lets the map take focus when the
        /// cursor enters it.
        /// </summary>
        public bool FocusOnHover
        {
            get
            {
                return !this.map.DisableFocusOnMouseEnter;
            }
            set
            {
                this.map.DisableFocusOnMouseEnter = !value;
            }
        }

        /// <summary>
        /// The zoom passes through the Zoom property, so a preset zoom outside ZoomMin..ZoomMax is
        /// clamped. Without UseZoom only the position changes.
        /// </summary>
        public void GoToPreset(GPSViewPreset preset)
        {
            if (preset.UseZoom)
            {
                this.Zoom = preset.Zoom;
            }
            map.Position = new GMapPoint(preset.Lat, preset.Lng);
        }

        /// <summary>
        /// After confirmation, the markers are copied under the lock, then each placemarker's data
        /// and fence are dropped from the controller outside the lock. Finally the whole group is
        /// cleared.
        /// </summary>
        private void itmClearAllImageOverlay_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == KryptonMessageBox.Show(this, TranslationTable.Translate("Are you sure you want to clear all placemarkers?"), TranslationTable.Translate("Clear All Placemarkers"), MessageBoxButtons.YesNo))
            {
                List<IRenderable> tempList = null;
                lock (this.placeMarkers)
                {
                    tempList = new List<IRenderable>(this.placeMarkers.ToArray());
                }
                foreach (IRenderable marker in tempList)
                {
                    // Only LabeledMarkerGUI entries with a wrapper in Tag have controller data to
                    // remove. Other entries, such as the address lookup marker, are simply cleared
                    // with the group.
                    if (marker is LabeledMarkerGUI)
                    {
                        PlacemarkerDataWrapper data = (PlacemarkerDataWrapper)((LabeledMarkerGUI)marker).Tag;
                        if (data != null)
                        {
                            this.DispatchController.GPSController.RemovePlacemarker(data.placemarkerData);
                            this.DispatchController.GPSController.GeoFenceConditionManager.Remove(data.fenceLogic);
                        }
                    }
                }

                lock (this.placeMarkers)
                {
                    this.placeMarkers.Clear();
                }

                if (OnAllPlacemarkerCleared != null)
                {
                    OnAllPlacemarkerCleared();
                }
                this.TrackInvalid("Clear_Markers");
            }
        }
        /// <summary>
        /// Zooms the map to fit the users' latest positions. A null sequence does nothing, and a
        /// null entry throws before the map changes. If none of the users has a position,
        /// CreateRectFromPoints returns an empty rectangle and the view stays as it is.
        /// </summary>
        public void CenterUsers(IEnumerable<User> users)
        {
            if (users == null)
            {
                return;
            }
            foreach (User user in users)
            {
                if (user == null)
                {
                    throw new ArgumentNullException("cannot center on null user.");
                }
            }
            RectLatLng rect = this.GetRectFromUsers(users);
            if (!rect.IsEmpty)
            {
                this.map.SetZoomToFitRect(rect);
            }
        }

        public void FindNearestUsers(GMapPoint point, int numToFind)
        {
            FindNearestUsers(point.Lat, point.Lng, numToFind);
        }

        /// <summary>
        /// Picks up to numUsersToFind users closest to (lat, lng), zooms to them, shows only them
        /// and selects one when exactly one is found. If numUsersToFind is not below the number of
        /// known users, every user is taken with distance 0, including users without a position.
        /// </summary>
        public void FindNearestUsers(double lat, double lng, int numUsersToFind)
        {
            List<UserDistance> users_ = new List<UserDistance>();

            IDistanceMeasure distanceMeasure = GMapsDistanceMeasurer.Instance;
            List<GPSUser> usersList = GetAllKnownUIUsers().ToList();
            // Users without a most recent point are skipped in this branch, so the result can hold
            // fewer than numUsersToFind users.
            if (numUsersToFind < usersList.Count)
            {
                foreach (GPSUser gpsUser in usersList)
                {
                    TimestampGPSPoint gpspoint = gpsUser.MostRecentPoint;
                    if (gpspoint != null)
                    {
                        GMapPoint userPosition = gpspoint.Point;
                        double distance = distanceMeasure.DistanceInKm(lat, lng, userPosition.Lat, userPosition.Lng);

                        if (users_.Count < numUsersToFind)
                        {
                            users_.Add(new UserDistance(gpsUser.User, distance));
                        }
                        else
                        {
                            List<UserDistance> userDist = users_.Where(s => s.Distance > distance).ToList();
                            if (userDist.Count > 0)
                            {
                                userDist.Sort();
                                users_.Remove(userDist[userDist.Count - 1]);
                                users_.Add(new UserDistance(gpsUser.User, distance));
                            }
                        }
                    }
                }
            }
            else
            {
                users_.AddRange(usersList.Select(s => new UserDistance(s.User, 0)));
            }
            List<User> nearUsers = users_.Select(s => s.User).ToList();
            this.CenterUsers(nearUsers);
            // Users outside the result are hidden and the chosen ones shown through the visibility
            // manager. Its change events then drive UpdateMarkerVisibility.
            IEnumerable<User> outOfRangeUsers = usersList.Where(s => !nearUsers.Contains(s.User)).Select(s => s.User);
            this.visibilityManager.SetVisibilityForRange(outOfRangeUsers, false);
            this.visibilityManager.SetVisibilityForRange(nearUsers, true);
            if (nearUsers.Count == 1)
            {
                SelectedUser = nearUsers[0];
            }
        }

        /// <summary>
        /// The right-click position is turned back into pixels and snapped to a user marker under
        /// it, if there is one. A preview marker is created and shown while the dialog is open, and
        /// it is always removed afterwards. Only on OK is the placemarker data handed to the GPS
        /// controller.
        /// </summary>
        private void itmAddImageOverlay_Click(object sender, EventArgs e)
        {
            PlacemarkerData data = new PlacemarkerData();
            GPoint localClickedPoint = this.map.FromLatLngToLocal(this.rightClickPosition);
            // Puts a new placemarker on the selected user, or on the topmost user under the click,
            // rather than at the exact clicked point.
            GMapPoint clickedPosition = this.PointToLatLngUserPositions((int)localClickedPoint.X, (int)localClickedPoint.Y);

            data.lat = clickedPosition.Lat;
            data.lng = clickedPosition.Lng;

            AbstractFenceConditionLogic logic = this.createFenceFor(data);
            LabeledMarkerGUI marker = this.CreatePlacemarkerUI(new PlacemarkerFence(data, logic));

            using (AddPlacemarkerDialog dialog = new AddPlacemarkerDialog(this, marker))
            {
                DialogResult result = dialog.ShowDialog(this);

                lock (placeMarkers)
                {
                    this.placeMarkers.Remove(marker);
                }

                if (result == DialogResult.OK)
                {
                    float opacity = (float)dialog.Opacity;
                    double radiusInKm = dialog.Radius;
                    // The dialog gives the radius in DistanceConversion.OutputUnits; radiusKm takes it
                    // converted into kilometres.
                    double radiusInConvertedUnits = SelvoRix.DistanceConvertUtil.GetConvertFor(DistanceUnit.Kilometer).Convert(radiusInKm, this.DispatchController.GPSController.DistanceConversion.OutputUnits);

                    MapBubble selectedItem = dialog.SelectedMapBubble;
                    data.imageEnum = selectedItem;
                    data.name = dialog.DisplayName;
                    data.opacity = opacity;
                    data.radiusKm = radiusInConvertedUnits;

                    // The controller writes placemarkers to storage, and an IOException there is
                    // reported as a permissions problem rather than thrown.
                    try
                    {
                        this.DispatchController.GPSController.AddPlacemarker(data);
                    }
                    catch (IOException)
                    {
                        KryptonMessageBox.Show(this, "Run application in admin mode to add placemarkers, or give this user account write priveleges to " + SelvoRix.DispatchController.GetAllUsersAppDataDir(), "Failed to Add Placemarker", MessageBoxButtons.OK);
                    }
                }

                // Repaints whether or not the dialog was accepted, because the preview marker has
                // been removed either way.
                this.TrackInvalid("AddPlacemarker_click");
            }
        }


        /// <summary>
        /// Builds a circular fence around the placemarker. Its radius is RadiusKm and its name is
        /// the view name, or the bubble enum name when there is no view name. The fence is a
        /// CompositeFenceCheck holding one INSIDE hit test.
        /// </summary>
        private AbstractFenceConditionLogic createFenceFor(PlacemarkerData data)
        {
            FenceConditionFileSettings settings = new FenceConditionFileSettings(0, new User[0], "", FenceType.HIT_TEST, HitTestType.INSIDE);
            string name = "";
            if (string.IsNullOrEmpty(data.ViewName))
            {
                name = data.imageEnum.ToString();
            }
            else
            {
                name = data.ViewName;
            }
            settings.SetName(name);

            CircleGeoFence circleGeoFence = new CircleGeoFence("Marker", data.Lat, data.Lng, data.RadiusKm, new GMapsDistanceMeasurer());
            FenceHitCheck hitCheck = new FenceHitCheck(circleGeoFence, settings);

            return new CompositeFenceCheck(circleGeoFence, settings, new List<AbstractFenceConditionLogic> { hitCheck });
        }

        /// <summary>
        /// The group is copied under the lock and searched outside it. The first marker whose
        /// wrapped PlacemarkerData Equals the argument is returned, or null if none matches.
        /// </summary>
        private LabeledMarkerGUI GetPlacemarkerFor(PlacemarkerData data)
        {
            IRenderable[] snapshot = null;
            lock (this.placeMarkers)
            {
                snapshot = this.placeMarkers.ToArray();
            }
            foreach (IRenderable renderable in snapshot)
            {
                if (renderable is LabeledMarkerGUI)
                {
                    LabeledMarkerGUI labeled = (LabeledMarkerGUI)renderable;
                    PlacemarkerDataWrapper tag = labeled.Tag as PlacemarkerDataWrapper;
                    if (tag != null)
                    {
                        PlacemarkerData foundMarkerData = tag.placemarkerData;
                        if (foundMarkerData != null && foundMarkerData.Equals(data))
                        {
                            return labeled;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first matching marker and raises OnPlacemarkerRemoved with the stored
        /// instance, which Equals the argument. The map is repainted even when nothing matched.
        /// </summary>
        public void RemoveDynamicPlacemarkerGUI(PlacemarkerData markerData)
        {
            LabeledMarkerGUI foundMarker = this.GetPlacemarkerFor(markerData);
            IRenderable[] snapshot = null;
            lock (this.placeMarkers)
            {
                snapshot = this.placeMarkers.ToArray();
            }

            foreach (IRenderable renderable in snapshot)
            {
                if (renderable is LabeledMarkerGUI)
                {
                    PlacemarkerDataWrapper tag = ((LabeledMarkerGUI)renderable).Tag as PlacemarkerDataWrapper;
                    if (tag != null)
                    {
                        PlacemarkerData foundMarkerData = tag.placemarkerData;
                        if (foundMarkerData != null && foundMarkerData.Equals(markerData))
                        {
                            lock (this.placeMarkers)
                            {
                                this.placeMarkers.Remove(renderable);
                            }
                            if (this.OnPlacemarkerRemoved != null)
                            {
                                this.OnPlacemarkerRemoved(foundMarkerData);
                            }
                            break;
                        }
                    }
                }
            }
            this.TrackInvalid("Remove_Placemarker");
        }


        /// <summary>
        /// Builds the on-map marker for a placemarker, adds it to placeMarkers and raises
        /// OnPlacemarkerAdded. The Tag wrapper keeps both the data and its fence, so that the
        /// removal paths can drop both from the GPS controller.
        /// </summary>
        private LabeledMarkerGUI CreatePlacemarkerUI(PlacemarkerFence markerFence)
        {
            PlacemarkerData data = markerFence.PlacemarkerData;
            ImageWrapper image = new ImageWrapper(SelvoRix.CommonImages.GetMapBubble(data.imageEnum), data.opacity);
            // The offset puts the bubble's bottom centre on the position. For example, a 32×48
            // image gets an offset of (−16, −48).
            LabeledMarkerGUI guiMarker = new LabeledMarkerGUI(this.map, image) { Position = new GMapPoint(data.Lat, data.Lng), Text = data.ViewName, RenderOffset = new Point(-image.Width / 2, -image.Height) };
            PlacemarkerDataWrapper wrapper = new PlacemarkerDataWrapper(data, markerFence.Geofence);
            guiMarker.Tag = wrapper;
            lock (this.placeMarkers)
            {
                this.placeMarkers.Add(guiMarker);
            }
            this.TrackInvalid("Create_Placemarker");
            if (OnPlacemarkerAdded != null)
            {
                this.OnPlacemarkerAdded(data);
            }

            return guiMarker;
        }

        private void DispatchController_OnSelectedUserChanged(User user, SharedClientProperties assignedChannel)
        {
            this.SelectedUser = user;
        }

        /// <summary>
        /// Releasing any button ends the drag fade set by map_MouseDown and makes the selected
        /// route opaque again. A right click then rebuilds the context menu from scratch: users
        /// under the cursor, placemarker options and removals, quick reports, reverse geocode and
        /// find address.
        /// </summary>
        private void map_MouseUp(object sender, MouseEventArgs e)
        {
            this.isMouseDown = false;
            this.SetDrawColors();

            User selected = this.SelectedUser;
            if (selected != null)
            {
                GPSUserGUIData data = this.GetGUIDataFor(selected);
                if (data != null)
                {
                    data.SelectedWithOpaqueRoute();
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                this.rightclickPopup.Items.Clear();
                // Stored for Add Place Marker and Find Nearest, which run later from the menu.
                this.rightClickPosition = this.map.FromLocalToLatLng(e.X, e.Y);
                List<UserMarker> markers = this.HitTestUsers(e.X, e.Y);
                List<LabeledMarkerGUI> placeMarkers = this.HitTestPlacemarkers(e.X, e.Y);
                User selUser = this.SelectedUser;
                if (markers.Count > 0)
                {
                    foreach (UserMarker marker in markers)
                    {
                        // The selected user is left out, so it cannot appear twice in the same
                        // menu position.
                        if (selUser == null || (selUser != null && !marker.GPSUser.User.IsEqualTo(selUser)))//don't show selected user in the same menu location twice
                        {
                            UserMenuItem userItem = new UserMenuItem(marker.GPSUser.User);
                            userItem.Click += new EventHandler(itm_Click);
                            this.rightclickPopup.Items.Add(userItem);
                        }
                    }
                }
                if (this.DispatchController == null || this.DispatchController != null)
                {

                    if (this.rightclickPopup.Items.Count > 0)
                    {
                        // A "-" string added to a ToolStrip item collection becomes a separator.
                        this.rightclickPopup.Items.Add("-");
                    }
                    if (this.ShowPlacemarkerRightClickOptions)
                    {
                        this.rightclickPopup.Items.Add(itmAddImageOverlay);
                        this.rightclickPopup.Items.Add(itmClearAllImageOverlay);
                    }
                    if (placeMarkers.Count > 0)
                    {
                        this.rightclickPopup.Items.Add("-");
                        // The number counts every placemarker hit, hidden ones too. For example,
                        // if the hits are a hidden marker and then a visible marker without text,
                        // the entry reads "Remove marker 2".
                        int markerIndex = 1;
                        foreach (LabeledMarkerGUI placemarker in placeMarkers)
                        {
                            if (placemarker.IsVisible)
                            {
                                string markerTag = "";
                                if (String.IsNullOrEmpty(placemarker.Text))
                                {
                                    markerTag = TranslationTable.Translate("Remove marker") + " " + markerIndex;
                                }
                                else
                                {
                                    markerTag = TranslationTable.Translate("Remove") + " " + placemarker.Text;
                                }
                                PlacemarkerMenuItem itm = new PlacemarkerMenuItem(placemarker, markerTag);
                                itm.Click += new EventHandler(placemarkerItem_Click);
                                this.rightclickPopup.Items.Add(itm);
                            }
                            markerIndex++;
                        }
                    }
                }
                if (this.rightclickPopup.Items.Count > 0)
                {
                    this.rightclickPopup.Items.Add("-");
                }
                this.rightclickPopup.Items.Add(itmQuickReports);
                itmQuickReports.Visible = this.ShowQuickReports;
                // Reports need a subscriber, so the item is shown but disabled until a user is
                // selected.
                itmQuickReports.Enabled = this.ShowQuickReports && this.SelectedUser != null;
                if (this.ShowQuickReports)
                {
                    if (this.SelectedUser != null)
                    {
                        string subscriberName = this.SelectedUser.ToDisplayString();
                        itmQuickReports.Text = TranslationTable.Translate("Quick Reports") + " (" + subscriberName + ")";
                    }
                    else
                    {
                       itmQuickReports.Text = TranslationTable.Translate("Quick Reports (select a subscriber)");
                    }
                }
                this.AddReverseGeocodeMenuItem(e.X, e.Y);
                this.AddFindAddressMenuItem();
                this.rightclickPopup.Show(this, new Point(e.X, e.Y));
            }
        }

        public bool ShowPlacemarkerRightClickOptions { get; set; }

        private void findNearestItem_Click(object sender, EventArgs e)
        {
            using (FindNearestDialog dialog = new FindNearestDialog())
            {
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    int usersToFind = dialog.UsersToFind;
                    this.FindNearestUsers(this.rightClickPosition, usersToFind);
                }
            }
        }

        /// <summary>
        /// Resolves a click to a map position. It uses the selected user's marker if that marker is
        /// under the point, otherwise the highest-ZOrder marker under it, otherwise the plain map
        /// coordinates. Among equal ZOrders, First takes the topmost, because HitTest lists topmost
        /// items first.
        /// </summary>
        private GMapPoint PointToLatLngUserPositions(int localX, int localY)
        {
            List<UserMarker> markers = HitTestUsers(localX, localY);
            if (markers.Count > 0)
            {
                User selected = this.SelectedUser;
                if (selected != null)
                {
                    UserMarker selectedUserMarker = markers.Where(s => s.GPSUser.User == selected).FirstOrDefault();
                    if (selectedUserMarker != null)
                    {
                        return selectedUserMarker.Position;
                    }
                }

                long biggestZ = markers.Max(s => s.ZOrder);
                UserMarker biggestZOrder = markers.Where(s => s.ZOrder == biggestZ).First();
                if (biggestZOrder != null)
                {
                    return biggestZOrder.Position;
                }
                return markers[0].Position;

            }

            return this.map.FromLocalToLatLng(localX, localY);
        }

        private void AddFindAddressMenuItem()
        {
            ToolStripMenuItem itm = new ToolStripMenuItem(TranslationTable.Translate("Find Address"));
            itm.Click += findAddressItem_Click;
            this.rightclickPopup.Items.Add(itm);
        }
        private void findAddressItem_Click(object sender, EventArgs e)
        {
            this.ShowAddressLookupForm();
        }

        /// <summary>
        /// Chooses the same point as PointToLatLngUserPositions, except that the selected user is
        /// matched by reference and a ZOrder tie keeps the earliest marker, because of the strict
        /// comparison. Over a user the label names that user. Otherwise it shows the coordinates to
        /// three decimals, for example (38.857, -97.646).
        /// </summary>
        private void AddReverseGeocodeMenuItem(int localX, int localY)
        {
            GMapPoint pt = this.map.FromLocalToLatLng(localX, localY);
            List<UserMarker> markers = HitTestUsers(localX, localY);

            UserMarker atUserPt = null;

            foreach (var userMarker in markers)
            {
                if (userMarker.GPSUser.User == this.selectedUser)
                {
                    atUserPt = userMarker;
                    break;
                }
            }

            if (atUserPt == null)
            {
                long highestDist = int.MinValue;
                foreach (var userMarker in markers)
                {
                    if (userMarker.ZOrder > highestDist)
                    {
                        highestDist = userMarker.ZOrder;
                        atUserPt = userMarker;
                    }
                }
            }


            string label;
            if (atUserPt != null)
            {
                pt = atUserPt.Position;
                label = TranslationTable.Translate("Address of") + " " + atUserPt.GPSUser.User.ToString() + ":";
            }
            else
            {
                label = TranslationTable.Translate("Address of") + " (" + string.Format("{0:f3}", pt.Lat) + ", " + string.Format("{0:f3}", pt.Lng) + ")";
            }

            GeocodeMenuItem itm = new GeocodeMenuItem(TranslationTable.Translate("What's this address? (Find nearest radio)"), label, pt.Lat, pt.Lng);
            itm.Click += geocodeItem_Click;
            this.rightclickPopup.Items.Add(itm);
        }

        /// <summary>
        /// Opens or reuses the lookup form and asks it for the address at the point stored in the
        /// clicked menu item.
        /// </summary>
        private void geocodeItem_Click(object sender, EventArgs e)
        {
            GMapPoint pt = (sender as GeocodeMenuItem).ClickedPoint;
            AddressLookupForm frm = this.ShowAddressLookupForm();

            frm.FindAddressForLocation(pt.Lat, pt.Lng);
        }

        /// <summary>
        /// A single lookup form is reused. A new one is created when none exists yet, when its
        /// handle was never created or after it has been disposed, which happens when a modeless
        /// form is closed. Building it needs DispatchController.GPSController.
        /// </summary>
        private AddressLookupForm ShowAddressLookupForm()
        {
            if (this.addressLookupForm == null || !this.addressLookupForm.Created || this.addressLookupForm.IsDisposed)
            {
                IGPSControl gpsController = this.DispatchController.GPSController;

                this.addressLookupForm = new AddressLookupForm(
                    gpsController.Geocoder,
                    this.DispatchController.GPSController.SubscriberGPSStatusManager,
                    gpsController.DistanceConversion, this.visibilityManager);

                this.addressLookupForm.OnAddressLocationChange += addressLookupForm_OnAddressLocationChange;
            }

            if (!this.addressLookupForm.Visible)
            {
                this.addressLookupForm.Show(this);
            }
            return this.addressLookupForm;
        }

        /// <summary>
        /// A null location removes the lookup marker. A location of exactly (0, 0) leaves the
        /// marker as it is. Otherwise the marker takes the street text, draws an arrow and distance
        /// to the form's selected user if there is one, and the map pans only when the address is
        /// outside the current view.
        /// </summary>
        private void addressLookupForm_OnAddressLocationChange()
        {
            if (this.addressLookupForm.AddressLocation == null)
            {
                this.placeMarkers.Remove(this.addressLookupMarker);
            }
            else
            {
                double lat = this.addressLookupForm.AddressLocation.Lat;
                double lon = this.addressLookupForm.AddressLocation.Lon;

                if (lat != 0 || lon != 0)
                {
                    this.addressLookupMarker.Text = this.addressLookupForm.Street;
                    this.addressLookupMarker.Position = new GMapPoint(
                        this.addressLookupForm.AddressLocation.Lat,
                        this.addressLookupForm.AddressLocation.Lon);

                    if (this.addressLookupForm.SelectedUser == null)
                    {
                        this.addressLookupMarker.ArrowToPosition = null;
                        this.addressLookupMarker.ArrowText = "";
                    }
                    else
                    {
                        SubscriberGPSStatusEventArgs userGPSStatus = this.DispatchController.GPSController.SubscriberGPSStatusManager.GetStatus(this.addressLookupForm.SelectedUser);
                        this.addressLookupMarker.ArrowToPosition = userGPSStatus;
                        this.addressLookupMarker.ArrowText = this.addressLookupForm.SelectedDistance;

                    }

                    if (!this.map.ViewArea.Contains(this.addressLookupForm.AddressLocation.Lat, this.addressLookupForm.AddressLocation.Lon))
                    {
                        this.map.Position = new GMapPoint(
                            this.addressLookupForm.AddressLocation.Lat,
                            this.addressLookupForm.AddressLocation.Lon);
                    }
                    this.placeMarkers.Add(this.addressLookupMarker);
                }
            }
            this.TrackInvalid("addressLookupForm_OnAddressLocationChange");
        }

        private RectLatLng GetAddressLookupFocusRect()
        {
            if (this.addressLookupForm.SelectedUser != null)
            {
                SubscriberGPSStatusEventArgs userGPSStatus = this.DispatchController.GPSController.SubscriberGPSStatusManager.GetStatus(this.addressLookupForm.SelectedUser);
                if (userGPSStatus != null)
                {
                    double minLat = Math.Min((double)userGPSStatus.Lat, this.addressLookupForm.AddressLocation.Lat);
                    double minLon = Math.Min((double)userGPSStatus.Lon, this.addressLookupForm.AddressLocation.Lon);

                    double maxLat = Math.Max((double)userGPSStatus.Lat, this.addressLookupForm.AddressLocation.Lat);
                    double maxLon = Math.Max((double)userGPSStatus.Lon, this.addressLookupForm.AddressLocation.Lon);

                    return RectLatLng.FromLTRB(minLon, maxLat, maxLon, minLat);

                }
            }
            return new RectLatLng(this.addressLookupForm.AddressLocation.Lat, this.addressLookupForm.AddressLocation.Lon, 0, 0);
        }

        /// <summary>
        /// Removes the placemarker that this menu item was built for, matched by reference. If the
        /// marker carries no wrapper, it is only taken off the map. Otherwise its fence and its
        /// data are dropped from the GPS controller as well.
        /// </summary>
        private void placemarkerItem_Click(object sender, EventArgs e)
        {
            PlacemarkerMenuItem item = (PlacemarkerMenuItem)sender;
            PlacemarkerData foundData = null;
            IRenderable[] snapshot = null;
            lock (this.placeMarkers)
            {
                snapshot = this.placeMarkers.ToArray();
            }

            foreach (IRenderable renderable in snapshot)
            {
                if (renderable is LabeledMarkerGUI)
                {
                    LabeledMarkerGUI guiMarker = (LabeledMarkerGUI)renderable;
                    if (guiMarker == item.Marker)
                    {
                        lock (this.placeMarkers)
                        {
                            this.placeMarkers.Remove(renderable);
                        }
                        PlacemarkerDataWrapper data = (PlacemarkerDataWrapper)guiMarker.Tag;
                        if (data == null)
                        {
                            break;
                        }
                        foundData = data.placemarkerData;
                        // Remove fence logic
                        this.DispatchController.GPSController.GeoFenceConditionManager.Remove(data.fenceLogic);
                        this.DispatchController.GPSController.RemovePlacemarker(foundData);
                        break;
                    }
                }
            }

            this.TrackInvalid("placemarkerItem_Click");

        }

        /// <summary>
        /// Selects the user from its menu entry. Unlike a left click, this does not pass the
        /// selection on to DispatchController.
        /// </summary>
        private void itm_Click(object sender, EventArgs e)
        {
            UserMenuItem item = (UserMenuItem)sender;
            this.SelectedUser = item.User;
        }

        /// <summary>
        /// Acts only when the emergency state really changes. BlinkUserForever adds a new animation
        /// on each call, so repeated status events would otherwise stack blinks.
        /// </summary>
        public void SetEmergencyFor(bool emergencyMode, User user)
        {
            GPSUserGUIData data = GetGUIDataFor(user);
            if (data != null && data.UserMarker.EmergencyMode != emergencyMode)
            {
                data.UserMarker.EmergencyMode = emergencyMode;
                if (emergencyMode)
                {
                    this.BlinkUserForever(user);
                }
                else
                {
                    StopBlinkingUser(user);
                }

            }
        }

        private bool ShowAvailableUsers => DispatchController.GPSController == null || DispatchController.GPSController.DisplayAvailableUsers;

        private bool ShowUnavilableUsers => DispatchController.GPSController != null && DispatchController.GPSController.DisplayUnavailableUsers;

        /// <summary>
        /// True when there is no GPS controller. ShowEvents and ShowRoutes default to false in that
        /// case.
        /// </summary>
        private bool ShowSelectedUser => DispatchController.GPSController == null || DispatchController.GPSController.DisplaySelectedUser;
        


        /// <summary>
        /// Applies one user's visibility. A selected user stays shown, with its events and routes,
        /// whenever DisplaySelectedUser allows, even if the visibility manager hides it. A visible
        /// user that is not selected only gets its marker shown. A hidden one loses its marker,
        /// path markers and route. Only the marker's area is invalidated.
        /// </summary>
        private void UpdateMarkerVisibility(User user)
        {
            GPSUserGUIData data = this.GetGUIDataFor(user);
            if (data != null)
            {
                bool visible = visibilityManager.IsVisible(user);
                bool isUserSelected = SelectedUser != null && this.SelectedUser.IsEqualTo(user);
                if (isUserSelected && ShowSelectedUser)
                {
                    data.UserMarker.IsVisible = true;
                    data.Select(ShowEvents, ShowRoutes);
                }
                else if (visible)
                {
                    data.UserMarker.IsVisible = true;
                    if (isUserSelected)
                    {
                        data.Select(ShowEvents, ShowRoutes);
                    }
                }
                else
                {
                    data.UserMarker.IsVisible = false;
                    data.PathMarkers.IsVisible = false;
                    data.RouteGUI.IsVisible = false;
                }
                this.TrackInvalid("UpdateMarkerVisiblity", data.UserMarker.InvalidateBounds);
            }
        }

        /// <summary>
        /// Matching animations are collected from a copy first and removed afterwards, so the group
        /// is never changed while it is being enumerated. Timed blinks for the user are stopped as
        /// well as infinite ones.
        /// </summary>
        public void StopBlinkingUser(User userToStop)
        {
            List<UserAnimation> tempList = new List<UserAnimation>();
            foreach (UserAnimation anim in this.animationGroup.AnimationCopy)
            {
                if ((anim is BlinkIconAnimation) && (anim.UserMarker != null) && anim.UserMarker.GPSUser.User.IsEqualTo(userToStop))
                {
                    tempList.Add(anim);
                }
            }
            foreach (UserAnimation animation in tempList)
            {
                this.animationGroup.Remove(animation);
            }
        }

        public void BlinkUserForever(User userToBlink)
        {
            GPSUserGUIData data = GetGUIDataFor(userToBlink);
            if (data != null)
            {
                BlinkIconAnimation animation = BlinkIconAnimation.CreateInfiniteBlink(data.UserMarker);
                this.animationGroup.Add(animation);
            }

        }

        /// <summary>
        /// Unknown users are ignored. The blink length is secondsToBlink turned into a TimeSpan.
        /// </summary>
        public void BlinkUser(User userToBlink, int secondsToBlink)
        {
            GPSUserGUIData data = GetGUIDataFor(userToBlink);
            if (data != null)
            {
                BlinkIconAnimation animation = new BlinkIconAnimation(data.UserMarker, TimeSpan.FromSeconds(secondsToBlink));
                this.animationGroup.Add(animation);
            }
        }

        /// <summary>
        /// Turning caching on restores the captured cache only when none is set. Turning it off
        /// removes the primary cache, so tiles then come only from the map's other sources.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShouldCacheTiles
        {
            get
            {
                return this.shouldCacheTiles;
            }
            set
            {
                this.shouldCacheTiles = value;

                if (this.shouldCacheTiles && this.map.Manager.PrimaryCache == null)
                {
                    this.map.Manager.PrimaryCache = this.originalPrimaryCache;
                }
                else if (!this.shouldCacheTiles)
                {
                    this.map.Manager.PrimaryCache = null;
                }
            }
        }

        /// <summary>
        /// For example, zoom 19.5 with ZoomMax 20 becomes 20 instead of 20.5.
        /// </summary>
        public void ZoomIn()
        {
            this.Zoom = Math.Min(this.ZoomMax, this.Zoom + 1d);
        }

        public void ZoomOut()
        {
            this.Zoom = Math.Max(this.ZoomMin, this.Zoom - 1d);
        }

        /// <summary>
        /// With null, the map goes to the built-in US view at zoom 4. Otherwise the preset's zoom
        /// applies only when UseZoom is set.
        /// </summary>
        public void GoToPreset(ViewItem preset)
        {
            if (preset != null)
            {
                if (preset.UseZoom)
                {
                    this.Zoom = preset.Zoom;
                }
                map.Position = new GMapPoint(preset.Lat, preset.Lng);
            }
            else
            {
                this.Zoom = this.DefaultPresetOfUS.Zoom;
                map.Position = new GMapPoint(this.DefaultPresetOfUS.Lat, this.DefaultPresetOfUS.Lng);
            }
        }

        [Browsable(false)]
        public HistoryEventMarker ToolTipMarker { get; set; }

        private void map_MouseLeave(object sender, EventArgs e)
        {
            // Clearing the hovered user removes the hover highlight, unless that user is the
            // selected one.
            this.HoveredUser = null;
        }

        /// <summary>
        /// Hovers the topmost visible user under the cursor, or none over the empty map. Over a
        /// history marker, the tooltip tells when its user was there and how fast it went.
        /// </summary>
        private void map_MouseMove(object sender, MouseEventArgs e)
        {
            // HitTest lists topmost items first, so FirstOrDefault picks the topmost visible user
            // and the topmost GPS history marker.
            List<IRenderable> hits = this.HitTest(e.X, e.Y);
            UserMarker userMarker = hits.OfType<UserMarker>().FirstOrDefault(m => m.IsVisible);
            this.HoveredUser = userMarker == null ? null : userMarker.GPSUser.User;

            HistoryEventMarker marker = hits.OfType<HistoryEventMarker>().FirstOrDefault(m => m.HistoryEvent is GPSHistoryEventV2);
            // The tooltip is rebuilt only when a different marker is hovered, so it stays where it
            // first appeared while the cursor moves over the same marker.
            if (marker != this.ToolTipMarker)
            {
                this.ToolTipMarker = marker;
                if (marker == null)
                {
                    this.tooltip.Hide(this.map);
                }
                else
                {
                    GPSHistoryEventV2 evt = (GPSHistoryEventV2)marker.HistoryEvent;
                    IDistanceConvert conversion = this.DispatchController.GPSController.DistanceConversion;
                    // The speed is stored in kilometres per hour and converted to the configured
                    // unit. The int cast drops the fraction, so 62.9 shows as 62.
                    this.tooltip.Show(evt.user.ToDisplayString() + ": " + marker.TimestampReceived.ToLocalTime() + ", " + (int)conversion.Convert(evt.speed, DistanceUnit.Kilometer) + " " + conversion.PerHourAbbreviation, this.map, e.X + 16, e.Y + 16);
                }
            }
        }

        public Image GPSHistoryEventMarker { get; set; }

        /// <summary>
        /// Sets the tile access mode. The text drawn on empty tiles says an offline map is missing
        /// when the mode is CacheOnly, and otherwise says the download failed.
        /// </summary>
        public AccessMode Mode
        {
            get
            {
                return this.map.Manager.Mode;
            }
            set
            {
                this.map.Manager.Mode = value;
                if (this.map.Manager.Mode == AccessMode.CacheOnly)
                {
                    this.map.EmptyTileText = TranslationTable.Translate("Offline map not installed."); ;
                }
                else
                {
                    this.map.EmptyTileText = TranslationTable.Translate("Cannot download map from internet."); ;
                }
            }
        }

        public GMapPoint Position
        {
            get
            {
                return this.map.Position;
            }
            set
            {
                this.map.Position = value;
            }
        }

        private MapType mapType;

        /// <summary>
        /// Setting the type also switches the tile provider. SetDrawColors reads the provider's
        /// type name to choose satellite or road colours.
        /// </summary>
        public MapType MapType
        {
            get
            {
                return this.mapType;
            }
            set
            {
                this.mapType = value;
                this.MapProvider = MapTypeUtil.GetMapProviderFor(this.mapType);
            }
        }

        /// <summary>
        /// Centres the history image on the point. For example, a 16×16 image gets an offset of
        /// (−8, −8).
        /// </summary>
        private HistoryEventMarker CreateHistoryEventMarker(HistoryEventV2 evt, DateTime utcReceived, GMapPoint point, GPSRoute route)
        {
            ImageWrapper image = new ImageWrapper(GPSHistoryEventMarker, 1f, 0.75);
            HistoryEventMarker marker = new HistoryEventMarker(this.map, image, evt, utcReceived, route);
            marker.Position = point;
            marker.RenderOffset = new Point(-image.Width / 2, -image.Height / 2);
            return marker;
        }

        /// <summary>
        /// False without a GPS controller, while ShowSelectedUser defaults to true in that case.
        /// </summary>
        private bool ShowEvents => DispatchController.GPSController != null && DispatchController.GPSController.ShowEvents;

        private bool ShowRoutes => DispatchController.GPSController != null && DispatchController.GPSController.ShowRoutes;
        /// <summary>
        /// Swaps the dispatch back end. Handlers on the old controller are removed, the GPS
        /// settings are reloaded, the selection is copied in, new handlers are attached, a fresh
        /// visibility manager is built from every known user status, and the user markers are
        /// rebuilt. A null value throws.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDispatchControl DispatchController
        {
            get
            {
                return this.control;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Value");
                }

                if (this.control != null)
                {
                    this.control.OnSelectedUserChanged -= this.control_OnSelectedUserChanged;
                    visibilityManager.OnGPSVisibilityChanged -= GPSVisibilityManager_OnGPSVisibilityChanged;
                    this.control.DispatchSubscriberList.OnStatusChange -= DispatchSubscriberList_OnStatusChange;
                    this.control.DispatchSubscriberList.OnStatusesChange -= DispatchSubscriberList_OnStatusesChange;
                }
                this.control = value;

                if (this.parcelAndAddressUpdater != null)
                {
                    this.parcelAndAddressUpdater.DispatchController = value;
                }
                // LoadGPSSettings empties gpsUserMap and every group, so the UpdateUserMarkers
                // call below rebuilds all users.
                this.LoadGPSSettings();
                if (this.control != null)
                {
                    User user = this.DispatchController.SelectedUser;
                    if (user != null)
                    {
                        this.SelectedUser = user;
                    }
                    this.control.OnSelectedUserChanged += this.control_OnSelectedUserChanged;
                    this.control.DispatchSubscriberList.OnStatusChange += DispatchSubscriberList_OnStatusChange;
                    this.control.DispatchSubscriberList.OnStatusesChange += DispatchSubscriberList_OnStatusesChange;
                    // Every user listed by the subscriber list starts with a new visibility state,
                    // and any previous choices are dropped.
                    visibilityManager = new SubscriberGPSVisibilityManager(control.DispatchSubscriberList.GetAllUserStatuses().Select(s => s.User));
                    visibilityManager.OnGPSVisibilityChanged += GPSVisibilityManager_OnGPSVisibilityChanged;
                }
                this.gpsSubscriberStatus.StreetViewButton.Visible = DispatchController == null || DispatchController != null;
                UpdateUserMarkers();
                this.TrackInvalid("DispatchController");

                // The updater receives the GPS controller only after the users have been rebuilt.
                if (this.parcelAndAddressUpdater != null)
                {
                    this.parcelAndAddressUpdater.GPSController = this.control.GPSController;
                }

            }
        }

        private void SubscriberGPSStatusManager_OnStatusCleared(SubscriberGPSStatusManager obj)
        {
            UpdateStatusToolbar();
        }

        /// <summary>
        /// A GPS status change can alter the toolbar's stopped/speed text and whether a marker
        /// should show.
        /// </summary>
        private void SubscriberGPSStatusManager_OnStatusChanged(SubscriberGPSStatusEventArgs obj)
        {
            UpdateStatusToolbar();
            UpdateMarkerVisibility(obj.User);
        }

        /// <summary>
        /// Creates GUI data for every GPS user that has none yet, copies the route-tracking minutes
        /// into its history and starts blinking for users already in emergency. Every user's
        /// marker, new or old, is given the current status manager.
        /// </summary>
        private void UpdateUserMarkers()
        {
            foreach (GPSUser user in this.DispatchController.GPSController.GPSUsers)
            {
                bool exists = false;
                lock (this.gpsUserMap)
                {
                    exists = this.gpsUserMap.ContainsKey(user);
                }
                if (!exists)
                {
                    this.CreateGUIForUser(user);
                    user.RouteHistory.MinutesToTrackRoutes = this.DispatchController.GPSController.MinutesToTrackRoutes;
                    DispatchCore.UserManager.DispatchSubscriberStatus userStatus = this.DispatchController.DispatchSubscriberList.GetUserStatus(user.User);
                    bool emergency = userStatus != null && userStatus.HasEmergency;
                    if (this.GetGUIDataFor(user) != null && userStatus != null && userStatus.HasEmergency)
                    {
                        this.SetEmergencyFor(userStatus.HasEmergency, user.User);
                    }
                }
                this.GetGUIDataFor(user).UserMarker.SetGPSStatusManager(this.DispatchController.GPSController.SubscriberGPSStatusManager);


            }
        }

        /// <summary>
        /// Emergency and visibility are always applied. The toolbar is refreshed only when the
        /// user's name changed.
        /// </summary>
        private void DispatchSubscriberList_OnStatusChange(DispatchCore.UserManager.DispatchSubscriberStatus status)
        {
            bool guiUpdate = DoOnStatusChange(status);

            if (guiUpdate)
            {
                this.UpdateStatusToolbar();
            }
        }
        /// <summary>
        /// A batch triggers at most one toolbar refresh, however many names changed.
        /// </summary>
        private void DispatchSubscriberList_OnStatusesChange(DispatchCore.UserManager.DispatchSubscriberStatus[] statuses)
        {
            bool guiUpdate = false;
            for (int i = 0; i < statuses.Length; i++)
            {
                if (DoOnStatusChange(statuses[i]))
                {
                    guiUpdate = true;
                }
            }
            if (guiUpdate)
            {
                this.UpdateStatusToolbar();
            }
        }

        /// <summary>
        /// Copies a changed name onto the User held by the GPS user, so that labels and the toolbar
        /// pick it up. Returns true only when the name differed.
        /// </summary>
        private bool DoOnStatusChange(DispatchCore.UserManager.DispatchSubscriberStatus status)
        {
            bool guiUpdate = false;
            this.SetEmergencyFor(status.HasEmergency, status.User);

            UpdateMarkerVisibility(status.User);

            GPSUserGUIData data = this.GetGUIDataFor(status.User);

            if (data != null && data.GPSUser.User.name != status.User.name)
            {
                data.GPSUser.User.name = status.User.name;
                guiUpdate = true;
            }

            return guiUpdate;
        }

        /// <summary>
        /// The event can arrive off the UI thread, so the selection is applied through UIHandler.
        /// </summary>
        private void control_OnSelectedUserChanged(User user, SharedClientProperties assignedChannel)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                this.SelectedUser = user;

            }));
        }

        /// <summary>
        /// The marker's image is rebuilt to reflect the user's new reporting-frequency state.
        /// </summary>
        private void gpsManager_OnGPSFrequencyStatusChanged(GPSUser user)
        {
            GPSUserGUIData gui = this.GetGUIDataFor(user);
            if (gui != null)
            {
                gui.UserMarker.UpdateImage();
            }
        }

        /// <summary>
        /// Pans without changing the zoom. Returns false when the user has no GPS entry or no
        /// recent point.
        /// </summary>
        public bool CenterUser(User user)
        {
            GMapPoint? coords = this.GetLatLngFromUser(user);
            if (coords.HasValue)
            {
                this.map.Position = coords.Value;
                return true;
            }

            return false;
        }

        private GMapPoint? GetLatLngFromUser(User user)
        {
            GPSUser gpsUser = this.DispatchController.GPSController.GetGPSUserFor(user);
            if (gpsUser != null)
            {
                var point = gpsUser.MostRecentPoint;
                if (point != null)
                {
                    return point.Point;
                }
            }
            return null;
        }

        /// <summary>
        /// All four corners are projected, and the smallest box holding them is built from them,
        /// then padded by CreateRectFromPoints.
        /// </summary>
        public RectLatLng LocalRectToLatLngRect(Rectangle localRect)
        {
            GMapPoint gp1 = map.FromLocalToLatLng(localRect.Left, localRect.Top);
            GMapPoint gp2 = map.FromLocalToLatLng(localRect.Right, localRect.Top);
            GMapPoint gp3 = map.FromLocalToLatLng(localRect.Left, localRect.Bottom);
            GMapPoint gp4 = map.FromLocalToLatLng(localRect.Right, localRect.Bottom);
            return this.CreateRectFromPoints(gp1, gp2, gp3, gp4);
        }
        public void CenterRectangle(RectLatLng rect)
        {
            this.map.SetZoomToFitRect(rect);
        }

        /// <summary>
        /// Bounding box of the points, padded by Inflate(.01, .01). For example, (40, −100) and
        /// (41, −99) give FromLTRB(−100, 41, −99, 40) before padding. With no points the min/max
        /// seeds are untouched, and a zero rectangle comes back, which CenterUsers treats as empty.
        /// </summary>
        public RectLatLng CreateRectFromPoints(params GMapPoint[] points)
        {
            double minLat = double.MaxValue;
            double maxLat = double.MinValue;
            double minLon = double.MaxValue;
            double maxLon = double.MinValue;

            foreach (GMapPoint point in points)
            {
                minLat = Math.Min(minLat, point.Lat);
                maxLat = Math.Max(maxLat, point.Lat);
                minLon = Math.Min(minLon, point.Lng);
                maxLon = Math.Max(maxLon, point.Lng);
            }
            if (minLat != double.MaxValue && maxLat != double.MinValue && minLon != double.MaxValue && maxLon != double.MaxValue)
            {
                RectLatLng ret = RectLatLng.FromLTRB(minLon, maxLat, maxLon, minLat);
                ret.Inflate(.01, .01);
                return ret;
            }
            else
            {
                return new RectLatLng(0, 0, 0, 0); //rect is empty or invalid
            }
        }

        /// <summary>
        /// Users without a GPS entry or a recent point are left out of the box.
        /// </summary>
        private RectLatLng GetRectFromUsers(IEnumerable<User> users)
        {
            GMapPoint[] points = users.Select(s => GetLatLngFromUser(s)).Where(s => s.HasValue).Select(s => s.Value).ToArray();
            return CreateRectFromPoints(points);
        }

        /// <summary>
        /// Rebuilds geofences and image overlays from the GPS controller. Geofences get ZOrder −100
        /// and images −99, below the usual markers. Without a controller both groups are just
        /// emptied.
        /// </summary>
        public void LoadOverlays()
        {
            lock (this.geofenceGroup)
            {
                this.geofenceGroup.Clear();
            }
            lock (this.imageOverlayGroup)
            {
                this.imageOverlayGroup.Clear();
            }

            if (this.DispatchController != null && this.DispatchController.GPSController != null)
            {
                foreach (GeoFenceData rectNode in this.DispatchController.GPSController.GetGeoFenceData())
                {
                    if (rectNode is GeoFenceRouteData)
                    {
                        GeoFenceRoute render = new GeoFenceRoute(map, (GeoFenceRouteData)rectNode);
                        render.ZOrder = -100;
                        this.geofenceGroup.Add(render);
                    }
                    else
                    {
                        GeoFenceRenderable render = new GeoFenceRenderable(map, rectNode);
                        render.ZOrder = -100;
                        this.geofenceGroup.Add(render);
                    }
                }
                foreach (ImageOverlayData node in this.DispatchController.GPSController.GetImageOverlayData())
                {
                    Image image = null;
                    try
                    {
                        // Image.FromFile keeps the file open until the image is disposed, so the
                        // picture is copied into a new Bitmap and the original disposed. Any load
                        // failure shows ImageGUI.MISSING_IMAGE instead.
                        image = Image.FromFile(node.ImagePath);
                        Bitmap bitMapCopy = new Bitmap(image.Width, image.Height);
                        using (Graphics graphics = Graphics.FromImage(bitMapCopy))
                        {
                            graphics.DrawImage(image, 0, 0);
                        }
                        image.Dispose();
                        image = bitMapCopy;
                    }
                    catch (Exception)
                    {
                        image = ImageGUI.MISSING_IMAGE;
                    }
                    ImageWrapper wrapper = new ImageWrapper(image);
                    wrapper.Opacity = (float)node.Opacity;

                    ImageGUI imageGUI = new ImageGUI(this.map, wrapper, node.TopLeft.x, node.topLeft.y, node.bottomRight.x, node.bottomRight.y, node.name);
                    imageGUI.ZOrder = -99;
                    this.imageOverlayGroup.Add(imageGUI);
                }
                this.TrackInvalid("LoadOverlays");
            }
        }

        /// <summary>
        /// Removes handlers first and then adds them again, so calling this more than once never
        /// leaves a handler attached twice. In between, all user data and groups are cleared.
        /// Afterwards overlays and stored placemarkers are reloaded and the map takes the
        /// controller's access mode.
        /// </summary>
        private void LoadGPSSettings()
        {
            if (this.DispatchController.GPSController != null)
            {
                DispatchController.GPSController.OnPlacemarkerRemoved -= GPSController_OnPlacemarkerRemoved;
                DispatchController.GPSController.OnPlacemarkerAdded -= GPSController_OnPlacemarkerAdded;
                this.DispatchController.GPSController.OnRouteUpdate -= this.gpsManager_OnRouteUpdate;
                this.DispatchController.GPSController.OnGPSUserAddDelete -= this.gpsManager_OnGPSUserUpdate;
                this.DispatchController.GPSController.OnHistoryEventUpdate -= this.gpsManager_OnHistoryEventUpdate;
                this.DispatchController.GPSController.OnGPSFrequencyStatusChanged -= this.gpsManager_OnGPSFrequencyStatusChanged;
                DispatchController.GPSController.SubscriberGPSStatusManager.OnStatusChanged -= SubscriberGPSStatusManager_OnStatusChanged;
                DispatchController.GPSController.SubscriberGPSStatusManager.OnStatusCleared -= SubscriberGPSStatusManager_OnStatusCleared;
            }
            lock (this.gpsUserMap)
            {
                this.gpsUserMap.Clear();
            }
            this.hiddenClearRenderables();

            if (this.DispatchController.GPSController != null)
            {
                DispatchController.GPSController.OnPlacemarkerAdded += GPSController_OnPlacemarkerAdded;
                DispatchController.GPSController.OnPlacemarkerRemoved += GPSController_OnPlacemarkerRemoved;
                this.DispatchController.GPSController.OnRouteUpdate += this.gpsManager_OnRouteUpdate;
                this.DispatchController.GPSController.OnGPSUserAddDelete += this.gpsManager_OnGPSUserUpdate;
                this.DispatchController.GPSController.OnHistoryEventUpdate += this.gpsManager_OnHistoryEventUpdate;
                this.DispatchController.GPSController.OnGPSFrequencyStatusChanged += this.gpsManager_OnGPSFrequencyStatusChanged;
                DispatchController.GPSController.SubscriberGPSStatusManager.OnStatusChanged += SubscriberGPSStatusManager_OnStatusChanged;
                DispatchController.GPSController.SubscriberGPSStatusManager.OnStatusCleared += SubscriberGPSStatusManager_OnStatusCleared;
            }

            this.LoadOverlays();
            IGPSControl controller = this.DispatchController.GPSController;
            if (controller != null)
            {
                foreach (PlacemarkerFence markerFence in controller.GetPlacemarkers())
                {
                    this.CreatePlacemarkerUI(markerFence);
                }
                this.map.Manager.Mode = controller.AccessMode;
            }



        }

        private void GPSVisibilityManager_OnGPSVisibilityChanged(object sender, GPSVisibleChangedEvent e)
        {
            this.UpdateMarkerVisibility(e.User);
        }

        private void GPSController_OnPlacemarkerRemoved(PlacemarkerFence marker)
        {
            this.RemoveDynamicPlacemarkerGUI(marker.PlacemarkerData);
        }

        /// <summary>
        /// The controller reports a new placemarker, and it is drawn through the same path as the
        /// ones loaded at start.
        /// </summary>
        private void GPSController_OnPlacemarkerAdded(PlacemarkerFence marker)
        {
            this.CreatePlacemarkerUI(marker);
        }

        private void gpsManager_OnHistoryEventUpdate(UpdateType type, GPSUser user, GPSPositionedHistoryEvent evt)
        {
            if (type == UpdateType.REMOVE)
            {
                this.RemoveMarkerFor(user, evt);
            }
        }

        private void RemoveMarkerFor(GPSUser user, GPSPositionedHistoryEvent evt)
        {
        }

        /// <summary>
        /// Adds a history marker at the start of a new route segment. The previous newest marker
        /// takes over this route, and the new marker starts without one, so each marker ends up
        /// tied to the segment that followed it. The repaint area is the new marker padded by 2
        /// pixels: for example, (100,100,16,16) becomes (98,98,20,20).
        /// </summary>
        private void AddMarkerFor(GPSUser gpsUser, GPSRoute route)
        {
            HistoryEventV2 evt = (HistoryEventV2)route.StartPoint.State;
            if (evt is GPSHistoryEventV2)
            {
                GPSHistoryEventV2 historyEvent = (GPSHistoryEventV2)evt;
                GPSUserGUIData userData = this.GetGUIDataFor(gpsUser);
                if (userData != null)
                {
                    HistoryEventMarker userPath = null;
                    if (userData.MostRecentMarker != null)
                    {
                        userData.MostRecentMarker.Route = route;
                    }

                    userPath = this.CreateHistoryEventMarker(historyEvent, route.RouteBeganDateTime.Value, new GMapPoint(historyEvent.lat, historyEvent.lon), null);
                    userData.MostRecentMarker = userPath;
                    userData.PathMarkers.Add(userPath);
                    Rectangle rect = userPath.InvadateBounds;
                    rect.Inflate(2, 2);
                    this.TrackInvalid("AddMarkerFor", rect);
                }
            }
        }

        /// <summary>
        /// Only ADD and REMOVE are handled. Other update types are ignored.
        /// </summary>
        private void gpsManager_OnGPSUserUpdate(UpdateType type, GPSUser[] users)
        {
            foreach (GPSUser gpsUser in users)
            {
                switch (type)
                {
                    case UpdateType.ADD:
                        {
                            this.CreateGUIForUser(gpsUser);
                            break;
                        }
                    case UpdateType.REMOVE:
                        {
                            this.RemoveGUIForUser(gpsUser);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The check and the insert share one lock, so two concurrent calls for the same user
        /// create one entry, and only that caller carries on. The rest registers the user's groups,
        /// visibility, history markers and position, and selects the user if it is the current
        /// selection.
        /// </summary>
        private void CreateGUIForUser(GPSUser user)
        {
            GPSUserGUIData gui = null;
            lock (this.gpsUserMap)
            {
                if (!this.gpsUserMap.ContainsKey(user))
                {
                    gui = new GPSUserGUIData(user, this.map, this.DispatchController.DispatchSubscriberList, DispatchController.GPSController.SubscriberGPSStatusManager);
                    this.gpsUserMap.Add(user, gui);
                }
            }
            if (gui != null)
            {
                // Must do in UI Thread!
                UIHandler.Instance.Invoke(new MethodInvoker(() =>
                {
                    this.visibilityManager.SetVisibilityFor(user.User, true);
                }));

                lock (this.routeHistoryMarkers)
                {
                    this.routeHistoryMarkers.Add(gui.PathMarkers);
                }
                lock (this.users)
                {
                    this.users.Add(gui.UserMarker);
                }
                lock (this.routes)
                {
                    this.routes.Add(gui.RouteGUI);
                }

                DispatchCore.UserManager.DispatchSubscriberStatus status = this.DispatchController.DispatchSubscriberList.GetUserStatus(user.User);

                // One history marker per existing route segment, placed at the segment's first
                // point and stamped with that point's time.
                foreach (GPSRoute route in user.RouteHistory.RouteSegments)
                {
                    TimestampGPSPoint firstPoint = route.StartPoint;
                    HistoryEventMarker marker = this.CreateHistoryEventMarker((HistoryEventV2)(firstPoint.State), firstPoint.TimeStamp, firstPoint.Point, route);
                    gui.PathMarkers.Add(marker);
                    this.InvalidateMarker(marker);
                }

                // The marker moves to the last point only when the history has any points at all.
                if (user.RouteHistory.FirstPoint != null)
                {
                    gui.UserMarker.Position = user.RouteHistory.LastPoint.Point;
                    this.InvalidateMarker(gui.UserMarker);
                }
                bool displaySelectedUser = true;
                if (this.DispatchController.GPSController != null)
                {
                    displaySelectedUser = this.DispatchController.GPSController.DisplaySelectedUser;
                }

                if ((this.SelectedUser != null && this.SelectedUser.IsEqualTo(user.User)) && displaySelectedUser)
                {
                    gui.UserMarker.IsVisible = true;
                    gui.Select(DispatchController.GPSController.ShowEvents, this.ShowRoutes);
                }

                this.UpdateMarkerVisibility(user.User);
            }
        }

        private void InvalidateRoute(UserRouteGUI route)
        {
            Rectangle dirty = route.InvadateBounds;
            this.TrackInvalid("InvalidateRoute", dirty);
        }

        private void InvalidateMarker(AbstractMarkerGUI gui)
        {
            this.TrackInvalid("InvalidateMarker", gui.InvadateBounds);
        }

        /// <summary>
        /// Takes the user's path markers, marker and route out of their groups before dropping the
        /// map entry. Unknown users are ignored.
        /// </summary>
        private void RemoveGUIForUser(GPSUser user)
        {
            GPSUserGUIData gui = null;
            lock (this.gpsUserMap)
            {
                if (this.gpsUserMap.ContainsKey(user))
                {
                    gui = this.gpsUserMap[user];
                }
            }
            if (gui != null)
            {
                lock (this.routeHistoryMarkers)
                {
                    this.routeHistoryMarkers.Remove(gui.PathMarkers);
                }
                lock (this.users)
                {
                    this.users.Remove(gui.UserMarker);
                }
                lock (this.routes)
                {
                    this.routes.Remove(gui.RouteGUI);
                }
                lock (this.gpsUserMap)
                {
                    this.gpsUserMap.Remove(user);

                }
            }
        }

        private bool UserExists(GPSUser user)
        {
            lock (this.gpsUserMap)
            {
                return this.gpsUserMap.ContainsKey(user);
            }

        }
        /// <summary>
        /// Pixel bounds of a route: the union of 1×1 rectangles at each point, padded by 10 pixels
        /// on every side. For example, points (50,60) and (80,70) give (50,60,31,11), which becomes
        /// (40,50,51,31). The route is locked while its points are read.
        /// </summary>
        private Rectangle BoundsForRoute(GPSRoute route)
        {
            Rectangle? ret = null;
            lock (route)
            {
                foreach (TimestampGPSPoint point in route.Points)
                {
                    GPoint local = this.Map.FromLatLngToLocal(point.Point);
                    int x = (int)local.X;
                    int y = (int)local.Y;

                    if (ret.HasValue)
                    {
                        ret = Rectangle.Union(ret.Value, new Rectangle(x, y, 1, 1));
                    }
                    else
                    {
                        ret = new Rectangle(x, y, 1, 1);
                    }
                }
            }
            // Needed to recapture antialiased new points.
            Rectangle value = ret.Value;
            {
                value.X -= 10;
                value.Y -= 10;
                value.Width += 20;
                value.Height += 20;
                return value;
            }
        }

        /// <summary>
        /// On REMOVE the old route's area is repainted and its history markers are dropped.
        /// Otherwise a new segment gets a history marker and moves the user marker to its end.
        /// Areas covering both the old and new marker positions and both routes are repainted, and
        /// the marker's visibility is applied again.
        /// </summary>
        private void gpsManager_OnRouteUpdate(UpdateType type, GPSUser user, GPSRoute oldRoute, GPSRoute newRoute)
        {
            GPSUserGUIData gui = this.GetGUIDataFor(user);
            if (gui != null)
            {
                if (type == UpdateType.REMOVE)
                {

                    Rectangle removeDirty = this.BoundsForRoute(oldRoute);
                    this.TrackInvalid("gpsManager_OnRouteUpdate", removeDirty);
                    foreach (HistoryEventMarker marker in gui.RemoveHistoryMarkersFor(oldRoute))
                    {
                        this.InvalidateMarker(marker);
                    }

                }
                else
                {
                    // Read before the marker moves, so the area it leaves behind is repainted too.
                    Rectangle markerOldBounds = gui.UserMarker.InvalidateBounds;
                    if (newRoute != null && type == UpdateType.ADD)
                    {
                        this.AddMarkerFor(user, newRoute);
                        gui.UserMarker.Position = newRoute.EndPoint.Point;

                        User selected = SelectedUser;
                        if (selected != null && user.User.IsEqualTo(selected))
                        {
                            UpdateStatusToolbar();
                            // With Follow on, each new position of the selected user re-fits the
                            // view to all visible users.
                            if (this.Follow)
                            {
                                this.CenterVisibleSubscribers();
                            }
                        }
                    }
                    Rectangle routeDirty = this.BoundsForRoute(oldRoute);

                    this.TrackInvalid("gpsManager_OnRouteUpdate", markerOldBounds);
                    this.TrackInvalid("gpsManager_OnRouteUpdate", routeDirty);
                    this.TrackInvalid("gpsManager_OnRouteUpdate", gui.UserMarker.InvalidateBounds);
                    if (newRoute != null)
                    {
                        this.TrackInvalid("gpsManager_OnRouteUpdate", markerOldBounds);
                        Rectangle addDirty = this.BoundsForRoute(newRoute);
                        this.TrackInvalid("gpsManager_OnRouteUpdate", addDirty);
                    }
                    DispatchCore.UserManager.DispatchSubscriberStatus userStatus = this.DispatchController.DispatchSubscriberList.GetUserStatus(user.User);
                    this.UpdateMarkerVisibility(user.User);
                }


            }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate without holding the lock while the map changes.
        /// </summary>
        private IEnumerable<GPSUser> GetAllKnownUIUsers()
        {
            List<GPSUser> copy = new List<GPSUser>();
            lock (this.gpsUserMap)
            {
                copy.AddRange(this.gpsUserMap.Keys);
            }
            return copy;
        }
        /// <summary>
        /// Finds the GPS user by User.Equals with a linear scan, then looks the key up again. The
        /// lock is released in between, so a concurrent removal makes this return null.
        /// </summary>
        private GPSUserGUIData GetGUIDataFor(User user)
        {
            if (user != null)
            {
                GPSUser foundUser = null;
                lock (this.gpsUserMap)
                {
                    foundUser = this.gpsUserMap.Keys.Where(s => s.User.Equals(user)).FirstOrDefault();
                }
                if (foundUser != null)
                {
                    return this.GetGUIDataFor(foundUser);
                }
            }

            return null;
        }

        private GPSUserGUIData GetGUIDataFor(GPSUser user)
        {
            if (user != null)
            {
                lock (this.gpsUserMap)
                {
                    if (this.gpsUserMap.ContainsKey(user))
                    {
                        return this.gpsUserMap[user];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The click is converted to map coordinates and back before hit testing. A left press on a
        /// visible topmost user selects it and passes the selection to DispatchController. A press
        /// on empty map fades the selected route. isMouseDown makes SetDrawColors dim the parcels
        /// and addresses until the button is released.
        /// </summary>
        private void map_MouseDown(object sender, MouseEventArgs e)
        {
            Point localizedPoint = this.localizeMousePoint(e.X, e.Y);

            List<UserMarker> markers = this.HitTestUsers(localizedPoint.X, localizedPoint.Y);
            if (e.Button == MouseButtons.Left)
            {
                this.isMouseDown = true;

                if (markers.Count > 0)
                {
                    if (markers[0].IsVisible)
                    {
                        this.SelectedUser = markers[0].GPSUser.User;
                        if (this.DispatchController != null)
                        {
                            this.DispatchController.SelectedUser = this.SelectedUser;
                        }
                    }
                }
                else
                {
                    User selected = this.SelectedUser;

                    if (selected != null)
                    {
                        GPSUserGUIData data = this.GetGUIDataFor(selected);
                        if (data != null)
                        {
                            data.SelectedWithTransparentRoute();
                            this.InvalidateRoute(data.RouteGUI);
                        }
                    }
                }

                this.SetDrawColors();



            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private User HoveredUser
        {
            get
            {
                return this.hoveredUser;
            }
            // Hovering a user that is already hovered or already selected changes no highlights. A
            // new hover unhighlights the previous user, unless that user is selected, and
            // highlights the new one only if its marker is visible. The value is stored even when
            // no highlight was applied.
            set
            {
                if (value != null)
                {
                    if (!value.IsEqualTo(this.hoveredUser) && !value.IsEqualTo(this.SelectedUser))
                    {
                        GPSUserGUIData data = this.GetGUIDataFor(value);
                        GPSUserGUIData previousHovered = this.GetGUIDataFor(this.HoveredUser);
                        if (data != null && data.UserMarker.IsVisible)
                        {
                            if (previousHovered != null && !previousHovered.GPSUser.User.IsEqualTo(this.SelectedUser))
                            {
                                previousHovered.Unhover();
                            }

                            data.Hover(ShowEvents, ShowRoutes);
                        }
                    }
                    this.TrackInvalid("HoveredUser");
                }
                else if (this.hoveredUser != null)
                {
                    GPSUserGUIData previousHovered = this.GetGUIDataFor(this.HoveredUser);
                    if (previousHovered != null && !previousHovered.GPSUser.User.IsEqualTo(this.SelectedUser))
                    {
                        previousHovered.Unhover();
                        this.TrackInvalid("HoveredUser");
                    }
                }
                this.hoveredUser = value;
            }
        }

        private bool IsUserAvailable(User user)
        {
            DispatchCore.UserManager.DispatchSubscriberStatus userStatus = this.DispatchController.DispatchSubscriberList.GetUserStatus(user);
            return userStatus != null && userStatus.IsAvailable;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public User SelectedUser
        {
            get
            {
                return this.selectedUser;
            }
            set
            {
                //unselect the previous one
                GPSUserGUIData data = this.GetGUIDataFor(this.selectedUser);
                // Unselecting can drop the hover highlight, so it is re-applied when the old
                // selection is also under the cursor.
                if (data != null)
                {
                    data.Unselect();
                    if (data.GPSUser.User.IsEqualTo(this.HoveredUser))
                    {
                        data.Hover(ShowEvents, ShowRoutes);
                    }
                }

                User previouslySelectedUser = this.selectedUser;
                if (previouslySelectedUser != null)
                {

                    // Changing the field before the old user's visibility is applied makes
                    // UpdateMarkerVisibility treat that user as unselected.
                    this.selectedUser = value;
                    UpdateMarkerVisibility(previouslySelectedUser);
                }

                if (value != null)
                {
                    GPSUserGUIData gui = this.GetGUIDataFor(value);
                    if (gui != null)
                    {
                        gui.Select(ShowEvents, ShowRoutes);
                    }
                    this.selectedUser = value;
                    UpdateMarkerVisibility(this.SelectedUser);

                    this.TrackInvalid("SelectedUser");
                }

                // Also reached when the value is null. Setting the same user again unselects it
                // and then selects it anew.
                this.selectedUser = value;
                UpdateStatusToolbar();
            }
        }

        /// <summary>
        /// Fills the status bar for the selected user, or blanks it with a licensing or visibility
        /// notice. Calls from other threads are sent to the UI thread, and failures there, such as
        /// a missing window handle, are ignored.
        /// </summary>
        private void UpdateStatusToolbar()
        {
            if (this.ShowStatusToolbar)
            {
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.UpdateStatusToolbar();
                        }));
                    }
                    catch
                    {

                    }
                }
                else
                {
                    GPSUserGUIData data = this.GetGUIDataFor(this.SelectedUser);
                    // Copy and Street View are enabled only with a visible selected user that has
                    // a position, which GetClipboardText and StreetViewButton_Click rely on.
                    if (data != null && this.visibilityManager.IsVisible(data.GPSUser.User))
                    {
                        TimestampGPSPoint point = data.GPSUser.MostRecentPoint;
                        this.gpsSubscriberStatus.CopyButton.Enabled = point != null;
                        this.gpsSubscriberStatus.StreetViewButton.Enabled = point != null;
                        if (point != null)
                        {
                            GPSHistoryEventV2 evt = (GPSHistoryEventV2)point.State;
                            if (evt != null)
                            {
                                this.gpsSubscriberStatus.NameText = data.GPSUser.User.ToString();
                                SubscriberGPSStatusEventArgs status = this.DispatchController.GPSController.SubscriberGPSStatusManager.GetStatus(data.GPSUser.User);
                                if (status != null)
                                {
                                    this.gpsSubscriberStatus.AddressText = AddressFormatter.Format(status.Address);
                                }
                                else
                                {
                                    this.gpsSubscriberStatus.AddressText = "";
                                }

                                if (this.ShowLastUpdated)
                                {
                                    DateTime now = DateTime.UtcNow;
                                    TimeSpan lastUpdate = now.Subtract(point.TimeStamp.ToUniversalTime());
                                    // "Last Updated" shows the age when the fix is in the past. A
                                    // fix at most 30 s in the future, or exactly now, shows "Just
                                    // now". Anything further ahead is blamed on the gateway clock.
                                    // For example, a timestamp 10 s ahead gives "Just now", and 45
                                    // s ahead gives the clock message.
                                    if (lastUpdate > TimeSpan.Zero)
                                    {
                                        this.gpsSubscriberStatus.UpdatedTimeText = TranslationTable.Translate("Last Updated") + ":  " + TimeSpanFormat.ToLongString(lastUpdate);
                                    }
                                    else if (Math.Abs(lastUpdate.TotalSeconds) < TimeThresholdServer.TotalSeconds)
                                    {
                                        this.gpsSubscriberStatus.UpdatedTimeText = TranslationTable.Translate("Last Updated") + ":  " + TranslationTable.Translate("Just now");
                                    }
                                    else
                                    {
                                        // Must have gone into the future, their clock may be set wrong.
                                        this.gpsSubscriberStatus.UpdatedTimeText = TranslationTable.Translate("Gateway time is not correct");
                                    }
                                }
                                else
                                {
                                    this.gpsSubscriberStatus.UpdatedTimeText = "";
                                }
                                this.gpsSubscriberStatus.LatLngText = "(" + GPSFormatter.FormatGPSCoords(point.Point.Lat, point.Point.Lng) + ")";

                                SubscriberGPSStatusEventArgs userStatus = this.DispatchController.GPSController.SubscriberGPSStatusManager.GetStatus(data.GPSUser.User);
                                if (userStatus != null)
                                {
                                    // A stopped user with a positive stop time shows "Stopped for"
                                    // and the time. A moving user, or one without status, shows
                                    // the speed.
                                    if (userStatus.IsStopped)
                                    {
                                        TimeSpan stopTime = userStatus.StoppedFor;
                                        if (stopTime > TimeSpan.Zero)
                                        {
                                            string time = TimeSpanFormat.ToShortString(stopTime);
                                            this.gpsSubscriberStatus.StatusText = TranslationTable.Translate("Stopped for") + " " + time;
                                        }
                                    }
                                    else
                                    {
                                        this.UpdateSpeedStatus(evt.speed);
                                    }
                                }
                                else
                                {
                                    // No status available.
                                    this.UpdateSpeedStatus(evt.speed);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.gpsSubscriberStatus.NameText = "";
                        this.gpsSubscriberStatus.UpdatedTimeText = "";
                        this.gpsSubscriberStatus.LatLngText = "";
                        this.gpsSubscriberStatus.StatusText = "";
                        this.gpsSubscriberStatus.CopyButton.Enabled = false;
                        this.gpsSubscriberStatus.StreetViewButton.Enabled = false;

                        // The bar names the reason nothing is shown: no licensed subscribers
                        // first, then no visible licensed ones.
                        GPSLicenseManager licenseManager = this.DispatchController?.DispatchController?.GPSLicenseManager;
                        if (licenseManager == null || !licenseManager.AnySubscribersLicensed)
                        {
                            this.gpsSubscriberStatus.AddressText = TranslationTable.Translate("No Subscribers Licensed");
                        }
                        else if (!this.GetLicensedVisibleUsers().Any())
                        {
                            this.gpsSubscriberStatus.AddressText = TranslationTable.Translate("No Visible Subscribers");
                        }
                        else
                        {
                            this.gpsSubscriberStatus.AddressText = "";
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Visible users filtered by licence, evaluated lazily. Empty when there is no licence
        /// manager.
        /// </summary>
        private IEnumerable<TurboVUi.User> GetLicensedVisibleUsers()
        {
            GPSLicenseManager licenseManager = this.DispatchController?.DispatchController?.GPSLicenseManager;
            if (licenseManager != null)
            {
                return this.SubscriberGPSVisibilityManager.GetVisibleUsers().Where(s => licenseManager.IsUserLicensed(s));
            }
            return new User[0];
        }

        /// <summary>
        /// The speed in kilometres per hour is converted to the configured unit and truncated. For
        /// example, 88.7 becomes 88.
        /// </summary>
        private void UpdateSpeedStatus(double speed)
        {
            int spd = (int)this.DispatchController.GPSController.DistanceConversion.Convert(speed, DistanceUnit.Kilometer);
            this.gpsSubscriberStatus.StatusText = spd.ToString() + " " + this.DispatchController.GPSController.DistanceConversion.PerHourAbbreviation;
        }

        /// <summary>
        /// Placemarkers under the point, topmost first.
        /// </summary>
        public List<LabeledMarkerGUI> HitTestPlacemarkers(int x, int y)
        {
            List<LabeledMarkerGUI> guis = new List<LabeledMarkerGUI>();
            foreach (IRenderable renderable in this.HitTest(x, y))
            {
                if (renderable is LabeledMarkerGUI)
                {
                    guis.Add((LabeledMarkerGUI)renderable);
                }
            }
            return guis;
        }

        /// <summary>
        /// User markers under the point, topmost first. Callers treat index 0 as the one on top.
        /// </summary>
        public List<UserMarker> HitTestUsers(int x, int y)
        {
            List<UserMarker> markers = new List<UserMarker>();
            foreach (IRenderable renderable in this.HitTest(x, y))
            {

                if (renderable is UserMarker)
                {
                    markers.Add((UserMarker)renderable);
                }
            }
            return markers;
        }

        public List<IRenderable> HitTest(int localx, int localy)
        {
            List<IRenderable> users = renderables.HitTest(localx, localy);
            users.Reverse(); // Topmost items at the bottom of the list.
            return users;
        }

        /// <summary>
        /// Turns the pixel into latitude/longitude and back, so hit tests use the position the
        /// map's projection gives for that point.
        /// </summary>
        private Point localizeMousePoint(int x, int y)
        {
            GMapPoint point = this.map.FromLocalToLatLng(x, y);
            GPoint local = this.map.FromLatLngToLocal(point);
            x = (int)local.X;
            y = (int)local.Y;

            return new Point(x, y);
        }

        public int ZoomMin
        {
            get
            {
                return this.map.MinZoom;
            }
            set
            {
                this.map.MinZoom = value;
            }
        }

        public int ZoomMax
        {
            get
            {
                return this.map.MaxZoom;
            }
            set
            {
                this.map.MaxZoom = value;
            }
        }

        /// <summary>
        /// The value is clamped to the map's range. For example, with 1–20, 25 becomes 20 and 0
        /// becomes 1.
        /// </summary>
        public double Zoom
        {
            get
            {
                return this.map.Zoom;
            }
            set
            {
                this.map.Zoom = this.Clamp(this.map.MinZoom, this.map.MaxZoom, value);
            }
        }

        /// <summary>
        /// If min is greater than max, the result is min.
        /// </summary>
        private double Clamp(double min, double max, double value)
        {
            return Math.Max(Math.Min(value, max), min);
        }

        [Browsable(false)]
        public GMapProvider MapProvider
        {
            get
            {
                return this.map.MapProvider;
            }
            set
            {
                this.map.MapProvider = value;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GMapControl Map => this.map; 

        /// <summary>
        /// Adds to the top-level group under its lock, so the additions do not overlap with paint
        /// or hit tests that take the same lock.
        /// </summary>
        public void AddRenderableRange(params IRenderable[] renderable)
        {
            if (this.renderables == null)
            {
                throw new ArgumentNullException("Renderable cannot be null.");
            }

            lock (this.renderables)
            {
                this.renderables.AddRange(renderable);
            }
        }

        public bool ContainsRenderable(IRenderable renderable)
        {
            lock (this.renderables)
            {
                return this.renderables.Contains(renderable);
            }
        }

        public void AddRenderable(IRenderable render)
        {
            if (render == null)
            {
                throw new ArgumentNullException("Renderable cannot be null.");
            }

            lock (this.renderables)
            {
                this.renderables.Add(render);
            }
        }

        /// <summary>
        /// Removes every user's markers and routes and empties gpsUserMap. Selection and visibility
        /// are left alone, so GetGUIDataFor returns null for the selected user until its GUI is
        /// rebuilt.
        /// </summary>
        public void ClearUsers()
        {
            lock (this.routeHistoryMarkers)
            {
                this.routeHistoryMarkers.Clear();
            }
            lock (this.users)
            {
                this.users.Clear();
            }

            lock (this.routes)
            {
                this.routes.Clear();
            }

            lock (this.gpsUserMap)
            {
                this.gpsUserMap.Clear();
            }

            this.TrackInvalid("ClearUsers");
        }

        /// <summary>
        /// Empties the top-level group and every child group, then registers the eight child groups
        /// again. Without that last step the emptied control would never draw or hit-test anything
        /// added later.
        /// </summary>
        private void hiddenClearRenderables()
        {
            lock (this.renderables)
            {
                renderables.Clear();
            }
            lock (this.routeHistoryMarkers)
            {
                routeHistoryMarkers.Clear();
            }
            lock (this.routes)
            {
                routes.Clear();
            }
            lock (this.users)
            {
                users.Clear();
            }

            lock (this.geofenceGroup)
            {
                this.geofenceGroup.Clear();
            }

            lock (this.imageOverlayGroup)
            {
                this.imageOverlayGroup.Clear();
            }

            lock (this.placeMarkers)
            {
                this.placeMarkers.Clear();
            }

            lock (this.ParcelsGroup)
            {
                this.ParcelsGroup.Clear();
            }
            lock (this.AddressesGroup)
            {
                this.AddressesGroup.Clear();
            }

            this.AddRenderableRange(this.routeHistoryMarkers, this.routes, this.users, this.placeMarkers, this.imageOverlayGroup, this.geofenceGroup, this.ParcelsGroup, this.AddressesGroup);
        }



        public void ClearRenderables()
        {
            this.hiddenClearRenderables();
        }

        /// <summary>
        /// Setting either value re-fits the view once. While it is true, each new position of the
        /// selected user re-fits it again.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Follow
        {
            get { return this.followUser; }
            set
            {
                this.followUser = value;
                this.CenterVisibleSubscribers();

            }
        }

        /// <summary>
        /// Runs on the UI thread: other threads re-enter it through UIHandler and return.
        /// </summary>
        public void CenterVisibleSubscribers()
        {
            if (this.InvokeRequired)//cross thread boundary
            {
                UIHandler.Instance.Invoke(new MethodInvoker(() =>
                {
                    this.CenterVisibleSubscribers();
                }));
                return;
            }

            IEnumerable<User> users = this.SubscriberGPSVisibilityManager.GetVisibleUsers();
            this.CenterUsers(users);
        }

        /// <summary>
        /// Kept on the top-level group. map_Paint assigns it again before each render.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer<IRenderable> RenderableSorter
        {
            get
            {
                return this.renderables.RenderSorter;
            }

            set
            {
                this.renderables.RenderSorter = value;
            }
        }

        /// <summary>
        /// Before each paint the selected route is marked dirty and the parcel and address colours
        /// are refreshed, then the whole tree is rendered. Exceptions are logged and swallowed, so
        /// one failing renderable does not end the paint with an error.
        /// </summary>
        private void map_Paint(object sender, PaintEventArgs e)
        {
            RenderableGroup<RenderableGroup<HistoryEventMarker>> markers = this.routeHistoryMarkers;

            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            GPSUserGUIData data = this.GetGUIDataFor(this.SelectedUser);

            if (data != null)
            {
                data.RouteGUI.MarkDirty(); //Needed to recapture antialiasing stuff.
            }

            this.SetDrawColors();

            try
            {
                if (this.RenderableSorter != null)
                {
                    this.renderables.RenderSorter = this.RenderableSorter;
                }
                Graphics g = e.Graphics;

                this.renderables.Render(g);
            }
            catch (Exception ex)
            {
                FileLog.Error("While painting GPS Map: " + ex);
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Satellite or hybrid providers, detected from the provider's type name, use the satellite
        /// colour, and all others use the road colour. Alpha is 50 while the mouse is down and 255
        /// otherwise. One 5-pixel pen with round joins and one brush are shared by every parcel and
        /// address.
        /// </summary>
        private void SetDrawColors()
        {
            string mapType = this.map.MapProvider.GetType().Name.ToLower();
            bool satellite = mapType.Contains("satellite") || mapType.Contains("hybrid");
            ReverseGeocodingSettings settings = this.DispatchController?.GPSController?.Settings?.ReverseGeocoding;

            int alpha = this.isMouseDown ? 50 : 255;

            Color pen = Color.Black;
            if (satellite)
            {

                pen = Color.FromArgb(alpha, settings.RenderParcel.SatelliteMapColor);
            }
            else
            {

                pen = Color.FromArgb(alpha, settings.RenderParcel.RoadMapColor);
            }

            Pen parcelpen = new System.Drawing.Pen(pen, 5);
            Brush addressBrush = new SolidBrush(pen);
            parcelpen.LineJoin = LineJoin.Round;

            foreach (var renderable in this.ParcelsGroup.ToArray())
            {
                (renderable as ParcelRenderable).Pen = parcelpen;
            }

            foreach (var renderable in this.AddressesGroup.ToArray())
            {
                (renderable as AddressRenderable).Brush = addressBrush;
            }
        }


        /// <summary>
        /// Shows a saved history as a user. The route path is unbounded and never trimmed by time.
        /// Each GPS event becomes a one-point route once the next GPS event is seen, and the last
        /// one is added after the loop. For example, events e1, e2, e3 give three routes, and the
        /// marker and most recent point end at e3. Events that are not GPS events are skipped.
        /// </summary>
        public void AddArchivedUser(User user, List<HistoryEventV2> list)
        {
            RoutePath path = new RoutePath(int.MaxValue);
            path.TrimRoutesByTime = false;
            GPSUser gpsUser = new GPSUser(user, path);

            this.CreateGUIForUser(gpsUser);
            GPSUserGUIData gui = this.GetGUIDataFor(user);
            GPSHistoryEventV2 lastEvent = null;
            foreach (HistoryEventV2 evt in list)
            {
                if (evt is GPSHistoryEventV2)
                {
                    GPSHistoryEventV2 gpsEvent = (GPSHistoryEventV2)evt;
                    if (lastEvent != null)
                    {
                        GPSRoute route = new GPSRoute(new List<TimestampGPSPoint>(new TimestampGPSPoint[] { new TimestampGPSPoint(lastEvent.lat, lastEvent.lon, lastEvent.timestamp, lastEvent), }));
                        this.AddMarkerFor(gpsUser, route);
                        gpsUser.RouteHistory.Add(route);

                    }
                    lastEvent = gpsEvent;
                }
            }
            GPSRoute lastRoute = new GPSRoute(new List<TimestampGPSPoint>(new TimestampGPSPoint[] { new TimestampGPSPoint(lastEvent.lat, lastEvent.lon, lastEvent.timestamp, lastEvent), }));
            this.AddMarkerFor(gpsUser, lastRoute);
            gpsUser.RouteHistory.Add(lastRoute);

            gui.UserMarker.Position = new GMapPoint(lastEvent.lat, lastEvent.lon);
            gui.GPSUser.MostRecentPoint = new TimestampGPSPoint(lastEvent.lat, lastEvent.lon, lastEvent.timestamp, lastEvent);
        }
        /// <summary>
        /// Empties the user map and then every group, through the same path that keeps the groups
        /// registered.
        /// </summary>
        public void Clear()
        {
            lock (this.gpsUserMap)
            {
                this.gpsUserMap.Clear();
            }
            this.ClearRenderables();
        }

        /// <summary>
        /// Builds plain text from the status bar's current fields plus the point's time, age and
        /// coordinates. "#.#####" keeps up to five decimals without a leading zero. For example,
        /// 38.85682013 gives "38.85682" and 0.5 gives ".5".
        /// </summary>
        private string GetClipboardText()
        {
            TimestampGPSPoint point = this.GetGUIDataFor(this.SelectedUser).GPSUser.MostRecentPoint;
            GPSHistoryEventV2 evt = (GPSHistoryEventV2)point.State;
            string text = "";
            text += string.Format(TranslationTable.Translate("Subscriber") + ":  {0}", this.gpsSubscriberStatus.NameText) + Environment.NewLine;
            text += string.Format(TranslationTable.Translate("Status") + ":  {0}", this.gpsSubscriberStatus.StatusText) + Environment.NewLine;
            text += string.Format(TranslationTable.Translate("Address") + ":  {0}", this.gpsSubscriberStatus.AddressText) + Environment.NewLine;
            TimeSpan lastUpdate = DateTime.UtcNow.Subtract(point.TimeStamp.ToUniversalTime());
            text += string.Format(TranslationTable.Translate("Last Updated") + ":  {0}  ({1} ago)", point.TimeStamp.ToLocalTime(), TimeSpanFormat.ToLongString(lastUpdate)) + Environment.NewLine;
            text += string.Format(TranslationTable.Translate("Position") + ":  ({0},{1})", point.Point.Lat.ToString("#.#####"), point.Point.Lng.ToString("#.#####")) + Environment.NewLine;
            return text;
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.GetClipboardText());
        }

        /// <summary>
        /// Builds a Street View URL from the selected user's latest event coordinates and opens it
        /// with the system handler. Any failure to open it is shown as a message box.
        /// </summary>
        private void StreetViewButton_Click(object sender, EventArgs e)
        {
            GoogleStreetViewURLBuilder urlBuilder = new GoogleStreetViewURLBuilder();
            GPSUserGUIData data = this.GetGUIDataFor(this.SelectedUser);
            if (data != null)
            {
                GPSHistoryEventV2 evt = (GPSHistoryEventV2)data.GPSUser.MostRecentPoint.State;
                urlBuilder.Lat = evt.lat;
                urlBuilder.Lon = evt.lon;
                try
                {
                    Process.Start(urlBuilder.URL);
                }
                catch
                {
                    KryptonMessageBox.Show(TranslationTable.Translate("Unable to open URL to google street view."), "Failure", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Runs every second, so that "Last Updated" keeps ageing and stopped times keep counting
        /// without new GPS data.
        /// </summary>
        private void statusToolbarTimer_Tick(object sender, EventArgs e)
        {
            this.UpdateStatusToolbar();
        }

        /// <summary>
        /// Window for timestamps that are in the future or exactly now: within it they show "Just
        /// now", and beyond it the gateway clock message.
        /// </summary>
        private static readonly TimeSpan TimeThresholdServer = TimeSpan.FromSeconds(30);

        /// <summary>
        /// True between a left press and any release. SetDrawColors then dims parcels and
        /// addresses.
        /// </summary>
        private bool isMouseDown = false;
        private ToolTipRenderer tooltipRenderer;
        private readonly RenderableGroup<IRenderable> imageOverlayGroup;


        private readonly RenderableGroup<IRenderable> geofenceGroup;
        private readonly RenderableGroup<IRenderable> placeMarkers;
        private readonly RenderableGroup<IRenderable> renderables;
        private readonly RenderableGroup<IRenderable> routes;
        private readonly RenderableGroup<RenderableGroup<HistoryEventMarker>> routeHistoryMarkers;
        private readonly RenderableGroup<IRenderable> users;
        private readonly RenderableGroup<IRenderable> ParcelsGroup;
        private readonly RenderableGroup<IRenderable> AddressesGroup;
        /// <summary>
        /// Maps each GPS user to its on-map objects. The dictionary also serves as its own lock,
        /// and every read or write takes it.
        /// </summary>
        private readonly Dictionary<GPSUser, GPSUserGUIData> gpsUserMap;
        /// <summary>
        /// Captured in the constructor so that ShouldCacheTiles can restore it.
        /// </summary>
        private readonly PureImageCache originalPrimaryCache;
        private UserAnimationGroup animationGroup;

        private ToolStripMenuItem itmClearAllImageOverlay;
        private ToolStripMenuItem itmAddImageOverlay;
        private ToolStripMenuItem itmQuickReports;
        /// <summary>
        /// The map position of the last right click, read later by Add Place Marker and Find
        /// Nearest.
        /// </summary>
        private GMapPoint rightClickPosition;
        private bool followUser;

        /// <summary>
        /// Replaced on each DispatchController assignment. It decides which users
        /// UpdateMarkerVisibility shows.
        /// </summary>
        private SubscriberGPSVisibilityManager visibilityManager;
        private AddressLookupForm addressLookupForm;


        private AddressLookupMarker addressLookupMarker;

        private ParcelAndAddressUpdater parcelAndAddressUpdater;

        private IDispatchControl control;
        /// <summary>
        /// The user under the cursor. It is changed only through HoveredUser, so that highlights
        /// stay consistent.
        /// </summary>
        private User hoveredUser;
        /// <summary>
        /// The current selection. It is set only through SelectedUser, which also handles
        /// highlights, visibility and the status bar.
        /// </summary>
        private User selectedUser;
    }
}
