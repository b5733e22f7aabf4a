using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using GMap.NET;
using GPSDisplay;
using GPSDisplay.MapGUI;
using GPSHandler;
using SelvoRix;

namespace SettingsEditor
{
    using SettingsEditor.UserControls;

    /// <summary>
    /// The GPS page: how often positions are expected, what counts as a move, the routes and
    /// events kept, which subscribers the map shows, the speed units and the map tiles' source.
    /// </summary>
    public class GPSSettingsRootControl : SettingsPage, ISettingsControl<GPSFileSettings>
    {
        private readonly KryptonNumericUpDown updateFrequency, errorThreshold, routeMinutes;
        private readonly KryptonCheckBox showRoutes, showEvents, requestRoutes, selectedUser, availableUsers, unavailableUsers;
        private readonly KryptonComboBox speedUnits, accessMode;

        public GPSSettingsRootControl()
        {
            updateFrequency = AddNumber("Position expected every (seconds)", 1, 86400);
            errorThreshold = AddNumber("Moves shorter than (feet) are not moves", 0, 10000);
            routeMinutes = AddNumber("Routes kept for (minutes)", 1, 1440);
            showRoutes = AddCheck("Show routes");
            showEvents = AddCheck("Show events");
            requestRoutes = AddCheck("Follow the roads");
            selectedUser = AddCheck("Show the selected subscriber");
            availableUsers = AddCheck("Show available subscribers");
            unavailableUsers = AddCheck("Show unavailable subscribers");
            speedUnits = AddChoice("Speed units", DistanceUnit.Mile, DistanceUnit.Kilometer);
            accessMode = AddChoice("Map tiles", AccessMode.ServerAndCache, AccessMode.CacheOnly);
        }

        public void SettingsToForm(GPSFileSettings settings)
        {
            updateFrequency.Value = (decimal)Math.Max(1, Math.Min(86400, settings.GPSUpdateFrequencySeconds));
            errorThreshold.Value = (decimal)Math.Max(0, Math.Min(10000, settings.GPSErrorThresholdFeet));
            routeMinutes.Value = (decimal)Math.Max(1, Math.Min(1440, settings.MinutesToTrackRoutes));
            showRoutes.Checked = settings.ShowRoutes;
            showEvents.Checked = settings.ShowEvents;
            requestRoutes.Checked = settings.shouldRequestRoutes;
            selectedUser.Checked = settings.DisplaySelectedUser;
            availableUsers.Checked = settings.DisplayAvailableUsers;
            unavailableUsers.Checked = settings.DisplayUnavailableUsers;
            speedUnits.SelectedItem = settings.SpeedUnits;
            accessMode.SelectedItem = settings.AccessMode;
        }

        public void FormToSettings(GPSFileSettings settings)
        {
            settings.GPSUpdateFrequencySeconds = (double)updateFrequency.Value;
            settings.GPSErrorThresholdFeet = (double)errorThreshold.Value;
            settings.MinutesToTrackRoutes = (double)routeMinutes.Value;
            settings.ShowRoutes = showRoutes.Checked;
            settings.ShowEvents = showEvents.Checked;
            settings.shouldRequestRoutes = requestRoutes.Checked;
            settings.DisplaySelectedUser = selectedUser.Checked;
            settings.DisplayAvailableUsers = availableUsers.Checked;
            settings.DisplayUnavailableUsers = unavailableUsers.Checked;
            settings.SpeedUnits = (DistanceUnit)speedUnits.SelectedItem;
            settings.AccessMode = (AccessMode)accessMode.SelectedItem;
        }
    }

    /// <summary>
    /// The page of the fence that covers everywhere: its conditions are the nodes under it.
    /// </summary>
    public class GlobalGeoFenceControl : SettingsPage, ISettingsControl<GlobalGeoFenceData>
    {
        public GlobalGeoFenceControl()
        {
            AddRow(null, new KryptonLabel { Text = "The conditions of this fence apply everywhere. Add them with New Condition.", AutoSize = true });
        }

        public void SettingsToForm(GlobalGeoFenceData settings)
        {
        }

        public void FormToSettings(GlobalGeoFenceData settings)
        {
        }
    }
}

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Reverse Geocoding page: the geocoder that finds street addresses (those that the licence
    /// allows), and how many parcels and addresses the map draws, from which zoom.
    /// </summary>
    public class GPSReverseGeocodingControl : SettingsPage, ISettingsControl<GPSFileSettings>
    {
        private readonly KryptonComboBox geocoder;
        private readonly KryptonNumericUpDown zoom, parcels, addresses;
        private readonly KryptonCheckBox hideIfMax;

        public GPSReverseGeocodingControl(bool ReverseGeocoding, string LicenseId)
        {
            geocoder = AddChoice("Street addresses from", ReverseGeocoding
                ? new object[] { ReverseGeocoderType.NONE, ReverseGeocoderType.MAPPOINT, ReverseGeocoderType.MONGODB, ReverseGeocoderType.MAPTITUDE }
                : new object[] { ReverseGeocoderType.NONE, ReverseGeocoderType.MAPPOINT });
            zoom = AddNumber("Drawn from zoom level", 1, 22);
            parcels = AddNumber("Parcels drawn at most", 0, 100000);
            addresses = AddNumber("Addresses drawn at most", 0, 100000);
            hideIfMax = AddCheck("Draw none when there are more");
        }

        public void SettingsToForm(GPSFileSettings settings)
        {
            ReverseGeocodingSettings reverse = settings.ReverseGeocoding;
            geocoder.SelectedItem = reverse.SelectedReverseGeocoderType;
            zoom.Value = (decimal)Math.Max(1, Math.Min(22, reverse.RenderZoomLevel));
            parcels.Value = Math.Max(0, Math.Min(100000, reverse.RenderParcel.MaxRender));
            addresses.Value = Math.Max(0, Math.Min(100000, reverse.RenderAddress.MaxRender));
            hideIfMax.Checked = reverse.HideIfMaxReached;
        }

        public void FormToSettings(GPSFileSettings settings)
        {
            ReverseGeocodingSettings reverse = settings.ReverseGeocoding;
            if (geocoder.SelectedItem != null)
                reverse.SelectedReverseGeocoderType = (ReverseGeocoderType)geocoder.SelectedItem;
            reverse.RenderZoomLevel = (double)zoom.Value;
            reverse.RenderParcel.MaxRender = (int)parcels.Value;
            reverse.RenderAddress.MaxRender = (int)addresses.Value;
            reverse.HideIfMaxReached = hideIfMax.Checked;
        }
    }

    /// <summary>
    /// The lower part of a fence's page, as ImageOverlayEditor shows its overlay: the map type and
    /// view preset buttons, and the map on which the fence's edit object (013's GeoFenceEdit or
    /// GeoFenceRouteEdit) is edited. A click where no handle is adds a point, a handle is dragged
    /// to move its point, and a right click on a handle removes it.
    /// </summary>
    public abstract class GeoFenceMapPage : SettingsPage
    {
        protected readonly GPSMapControl map = new GPSMapControl { Name = "map", Dock = DockStyle.Fill, ShowStatusToolbar = false, ShowQuickReports = false, ZoomMin = 0, ZoomMax = 20 };
        private readonly MapTypeDropButton btnMapType = new MapTypeDropButton { Name = "btnMapType", Location = new Point(4, 3), Size = new Size(109, 69) };
        private readonly ViewPresetButton btnViewPreset = new ViewPresetButton { Name = "btnViewPreset", Location = new Point(119, 3), Size = new Size(111, 69) };
        private IRenderable dragging;
        private Point pressedAt;
        private PointLatLng offset;
        private Func<int, int, List<IRenderable>> hitTest;
        private System.Action<PointLatLng> addPoint;
        private System.Action<IRenderable, PointLatLng> shiftVertex, releaseVertex;
        private System.Action<IRenderable> removePoint;

        protected GeoFenceMapPage(GPSFileSettings settings)
        {
            MinimumSize = new Size(560, 560);
            Panel toolbar = new Panel { Dock = DockStyle.Top, Height = 75 };
            toolbar.Controls.Add(btnMapType);
            toolbar.Controls.Add(btnViewPreset);
            Controls.Add(toolbar);
            Controls.Add(map);
            // Docked after the fields: the fields on top, then the buttons, and the map below.
            toolbar.BringToFront();
            map.BringToFront();
            btnMapType.MapTypes = settings.AllowedMapTypesCopy.ToArray();
            btnMapType.SelectedMapType = settings.SelectedMapType;
            btnMapType.OnMapTypeSelected += mapType => map.MapType = mapType;
            btnViewPreset.Presets = settings.PresetsCopy.ToArray();
            btnViewPreset.OnPresetSelected += preset => map.GoToPreset(preset);
            map.MapType = settings.SelectedMapType;
            map.Map.MouseDown += map_MouseDown;
            map.Map.MouseMove += map_MouseMove;
            map.Map.MouseUp += map_MouseUp;
        }

        /// <summary>
        /// Puts the fence's edit object on the map, with what it does to a hit test, a new point,
        /// a handle that is dragged, one that is let go and one that is removed.
        /// </summary>
        protected void EditOnMap(IRenderable edit, Func<int, int, List<IRenderable>> hitTest, System.Action<PointLatLng> addPoint,
            System.Action<IRenderable, PointLatLng> shiftVertex, System.Action<IRenderable, PointLatLng> releaseVertex, System.Action<IRenderable> removePoint)
        {
            map.AddRenderable(edit);
            this.hitTest = hitTest;
            this.addPoint = addPoint;
            this.shiftVertex = shiftVertex;
            this.releaseVertex = releaseVertex;
            this.removePoint = removePoint;
        }

        /// <summary>
        /// The map starts on the fence's points, or when it has none on the first view preset (the
        /// map's default view when there is no preset).
        /// </summary>
        protected void ShowPoints(List<PointDoubleData> points)
        {
            if (points.Count == 0)
            {
                map.GoToPreset((ViewItem)btnViewPreset.SelectedPreset);
                return;
            }
            map.Map.SetZoomToFitRect(RectLatLng.FromLTRB(points.Min(p => p.y), points.Max(p => p.x), points.Max(p => p.y), points.Min(p => p.x)));
            map.Map.Invalidate();
        }

        /// <summary>
        /// A press on a handle (or on a polygon's body) starts a drag and stops the map's own; a right
        /// press on a handle removes it.
        /// </summary>
        private void map_MouseDown(object sender, MouseEventArgs e)
        {
            pressedAt = e.Location;
            List<IRenderable> hit = hitTest(e.X, e.Y);
            if (hit.Count == 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Right && hit[0] is VertexHandle)
            {
                removePoint(hit[0]);
                map.Map.Invalidate();
            }
            else if (e.Button == MouseButtons.Left)
            {
                dragging = hit[0];
                // The dragged point keeps its distance from the mouse, so it does not jump to it.
                PointLatLng pressed = map.Map.FromLocalToLatLng(e.X, e.Y);
                PointLatLng start = dragging is VertexHandle ? ((VertexHandle)dragging).Position : ((GeoFenceRenderable)dragging).Center;
                offset = new PointLatLng(start.Lat - pressed.Lat, start.Lng - pressed.Lng);
                map.Map.CanDragMap = false;
            }
        }

        private PointLatLng Target(MouseEventArgs e)
        {
            PointLatLng target = map.Map.FromLocalToLatLng(e.X, e.Y);
            return new PointLatLng(target.Lat + offset.Lat, target.Lng + offset.Lng);
        }

        private void map_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging != null)
            {
                shiftVertex(dragging, Target(e));
                map.Map.Invalidate();
            }
        }

        /// <summary>
        /// The end of a drag, or a click that adds a point where no handle is.
        /// </summary>
        private void map_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            bool clicked = Math.Abs(e.X - pressedAt.X) <= 2 && Math.Abs(e.Y - pressedAt.Y) <= 2;
            if (dragging is VertexHandle && !clicked)
            {
                releaseVertex(dragging, Target(e));
            }
            else if (clicked && !(dragging is VertexHandle))
            {
                addPoint(map.Map.FromLocalToLatLng(e.X, e.Y));
            }
            dragging = null;
            map.Map.CanDragMap = true;
            map.Map.Invalidate();
        }
    }

    /// <summary>
    /// A polygon fence's page: its name, colour, whether the map shows it and its name, whether it
    /// names an area for the street addresses, and its corners on the map (GeoFenceEdit): a
    /// handle moves its corner and the body moves the fence.
    /// </summary>
    public class GeoFencePolygonEditorControl : GeoFenceMapPage, ISettingsControl<GeoFenceData>
    {
        private readonly KryptonTextBox name;
        private readonly ColorPicker color;
        private readonly KryptonCheckBox visible, displayName, areaName;
        private readonly GeoFenceEdit fenceEdit;

        public event Rename OnRenamed;

        public GeoFencePolygonEditorControl(GPSFileSettings settings, GeoFenceData data) : base(settings)
        {
            name = AddText("Name");
            name.Name = "name";
            color = AddRow("Colour", new ColorPicker { Height = 40 });
            visible = AddCheck("Show on the map");
            displayName = AddCheck("Show its name");
            areaName = AddCheck("Names the area inside it");
            name.TextChanged += (sender, e) => OnRenamed?.Invoke(name.Text);
            fenceEdit = new GeoFenceEdit(map.Map, data);
            EditOnMap(fenceEdit, fenceEdit.HitTest, fenceEdit.AddVertex, fenceEdit.ShiftVertex, (renderable, point) => { }, fenceEdit.RemovePoint);
        }

        public void SetFenceName(string name)
        {
            this.name.Text = name;
        }

        public void SettingsToForm(GeoFenceData settings)
        {
            name.Text = settings.Name;
            color.SelectedColor = settings.color;
            visible.Checked = settings.isVisible;
            displayName.Checked = settings.displayName;
            areaName.Checked = settings.isAreaName;
            fenceEdit.UpdateVertices();
            ShowPoints(fenceEdit.GeoFenceData.Points);
        }

        public void FormToSettings(GeoFenceData settings)
        {
            settings.Name = name.Text;
            settings.color = color.SelectedColor;
            settings.isVisible = visible.Checked;
            settings.displayName = displayName.Checked;
            settings.isAreaName = areaName.Checked;
            settings.pointAry = fenceEdit.GeoFenceData.pointAry;
        }
    }

    /// <summary>
    /// A route fence's page: its name, colour, how far from the route it reaches, and its
    /// waypoints on the map (GeoFenceRouteEdit). Each leg runs straight until the route service
    /// answers with the roads between its two waypoints.
    /// </summary>
    public class GeoFenceRouteEditorControl : GeoFenceMapPage, ISettingsControl<GeoFenceRouteData>
    {
        private readonly KryptonTextBox name;
        private readonly ColorPicker color;
        private readonly KryptonNumericUpDown width;
        private readonly GeoFenceRouteEdit routeEdit;

        public event Rename OnRenamed;

        public GeoFenceRouteEditorControl(GPSFileSettings settings, RouteRequestManager routeRequestManager, GeoFenceRouteData data) : base(settings)
        {
            name = AddText("Name");
            name.Name = "name";
            color = AddRow("Colour", new ColorPicker { Height = 40 });
            width = AddNumber("Reaches from the route (km)", 0, 100);
            width.DecimalPlaces = 3;
            name.TextChanged += (sender, e) => OnRenamed?.Invoke(name.Text);
            routeEdit = new GeoFenceRouteEdit(map.Map, routeRequestManager, data);
            EditOnMap(routeEdit, routeEdit.HitTest, routeEdit.AddPoint, routeEdit.ShiftVertex, routeEdit.ReleaseVertex, routeEdit.RemovePoint);
        }

        public void SetFenceName(string name)
        {
            this.name.Text = name;
        }

        public void SettingsToForm(GeoFenceRouteData settings)
        {
            name.Text = settings.Name;
            color.SelectedColor = settings.color;
            width.Value = (decimal)Math.Max(0, Math.Min(100, settings.SizeInKilometers));
            routeEdit.UpdateGeoFence();
            ShowPoints(settings.RouteSegmentsCopy.SelectMany(r => r.Points).ToList());
        }

        /// <summary>
        /// The fence's points are those of its legs, in order.
        /// </summary>
        public void FormToSettings(GeoFenceRouteData settings)
        {
            settings.Name = name.Text;
            settings.color = color.SelectedColor;
            settings.SizeInKilometers = (double)width.Value;
            List<RouteData> segments = routeEdit.GeoFenceRouteData.RouteSegmentsCopy;
            settings.RouteSegmentsCopy = segments;
            settings.Points = segments.SelectMany(r => r.Points).Select(p => new PointDoubleData(p)).ToList();
        }
    }
}
