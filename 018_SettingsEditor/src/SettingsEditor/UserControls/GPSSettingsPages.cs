using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using GMap.NET;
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
    /// The points of a fence's page as they are written there: one "latitude, longitude" a line.
    /// </summary>
    internal static class PointLines
    {
        public static string Format(IEnumerable<PointDoubleData> points)
        {
            return string.Join(Environment.NewLine, points.Select(p => p.x.ToString(CultureInfo.InvariantCulture) + ", " + p.y.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A line that is not two numbers is left out.
        /// </summary>
        public static List<PointDoubleData> Parse(string text)
        {
            List<PointDoubleData> points = new List<PointDoubleData>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split(',');
                double lat, lng;
                if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat) && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                    points.Add(new PointDoubleData(lat, lng));
            }
            return points;
        }
    }

    /// <summary>
    /// A polygon fence's page: its name, colour, whether the map shows it and its name, whether it
    /// names an area for the street addresses, and its corners, one "latitude, longitude" a line.
    /// </summary>
    public class GeoFencePolygonEditorControl : SettingsPage, ISettingsControl<GeoFenceData>
    {
        private readonly KryptonTextBox name;
        private readonly ColorPicker color;
        private readonly KryptonCheckBox visible, displayName, areaName;
        private readonly KryptonTextBox corners;

        public event Rename OnRenamed;

        public GeoFencePolygonEditorControl(GPSFileSettings settings, GeoFenceData data)
        {
            name = AddText("Name");
            name.Name = "name";
            color = AddRow("Colour", new ColorPicker { Height = 40 });
            visible = AddCheck("Show on the map");
            displayName = AddCheck("Show its name");
            areaName = AddCheck("Names the area inside it");
            corners = AddRow("Corners (latitude, longitude)", new KryptonTextBox { Name = "corners", Multiline = true, Height = 160, ScrollBars = ScrollBars.Vertical });
            name.TextChanged += (sender, e) => OnRenamed?.Invoke(name.Text);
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
            corners.Text = PointLines.Format(settings.pointAry ?? new PointDoubleData[0]);
        }

        /// <summary>
        /// A line that is not two numbers is left out.
        /// </summary>
        public void FormToSettings(GeoFenceData settings)
        {
            settings.Name = name.Text;
            settings.color = color.SelectedColor;
            settings.isVisible = visible.Checked;
            settings.displayName = displayName.Checked;
            settings.isAreaName = areaName.Checked;
            settings.pointAry = PointLines.Parse(corners.Text).ToArray();
        }
    }

    /// <summary>
    /// A route fence's page: its name, colour, how far from the route it reaches, and its
    /// waypoints, one "latitude, longitude" a line. The route runs straight between them until
    /// the route service answers with the roads between each two.
    /// </summary>
    public class GeoFenceRouteEditorControl : SettingsPage, ISettingsControl<GeoFenceRouteData>
    {
        private readonly RouteRequestManager routes;
        private readonly KryptonTextBox name;
        private readonly ColorPicker color;
        private readonly KryptonNumericUpDown width;
        private readonly KryptonTextBox waypoints;

        public event Rename OnRenamed;

        public GeoFenceRouteEditorControl(GPSFileSettings settings, RouteRequestManager routeRequestManager, GeoFenceRouteData data)
        {
            routes = routeRequestManager;
            name = AddText("Name");
            name.Name = "name";
            color = AddRow("Colour", new ColorPicker { Height = 40 });
            width = AddNumber("Reaches from the route (km)", 0, 100);
            width.DecimalPlaces = 3;
            waypoints = AddRow("Waypoints (latitude, longitude)", new KryptonTextBox { Name = "waypoints", Multiline = true, Height = 160, ScrollBars = ScrollBars.Vertical });
            name.TextChanged += (sender, e) => OnRenamed?.Invoke(name.Text);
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
            List<RouteData> segments = settings.RouteSegmentsCopy;
            IEnumerable<PointDoubleData> ends = segments.Where(r => r.points.Length > 0).Select(r => r.points[0])
                .Concat(segments.Where(r => r.points.Length > 0).Select(r => r.points[r.points.Length - 1]).Reverse().Take(1));
            waypoints.Text = PointLines.Format(ends);
        }

        /// <summary>
        /// A line that is not two numbers is left out. Each leg between two waypoints is asked of
        /// the route service, whose answer replaces the straight leg.
        /// </summary>
        public void FormToSettings(GeoFenceRouteData settings)
        {
            settings.Name = name.Text;
            settings.color = color.SelectedColor;
            settings.SizeInKilometers = (double)width.Value;
            List<PointDoubleData> points = PointLines.Parse(waypoints.Text);
            List<RouteData> segments = Enumerable.Range(0, Math.Max(0, points.Count - 1)).Select(i => new RouteData(new List<PointDoubleData> { points[i], points[i + 1] })).ToList();
            SetSegments(settings, segments);
            for (int i = 0; i < segments.Count; i++)
            {
                PointDoubleData from = points[i], to = points[i + 1];
                GPSRoute leg = new GPSRoute(new List<TimestampGPSPoint> { new TimestampGPSPoint(from.x, from.y, DateTime.UtcNow, null), new TimestampGPSPoint(to.x, to.y, DateTime.UtcNow, null) });
                routes.RequestRoute(new RouteRequest(leg, (route, request) =>
                {
                    if (route == null || route.Points.Count < 2)
                        return;
                    lock (settings)
                    {
                        List<RouteData> now = settings.RouteSegmentsCopy;
                        int index = (int)request.State;
                        if (index < now.Count && now[index] == segments[index])
                        {
                            now[index] = new RouteData(route.Points);
                            SetSegments(settings, now);
                        }
                    }
                }, i));
            }
        }

        private static void SetSegments(GeoFenceRouteData settings, List<RouteData> segments)
        {
            settings.RouteSegmentsCopy = segments;
            settings.Points = segments.SelectMany(s => s.Points).Select(p => new PointDoubleData(p)).ToList();
        }
    }
}
