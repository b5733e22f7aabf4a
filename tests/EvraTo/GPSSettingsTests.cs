using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GPSHandler;
using SelvoRix;
using SettingsEditor;
using Xunit;

namespace Tests.EvraTo
{
    /// <summary>
    /// The settings dialog's GPS pages, and what the console's GPS tracking makes of them.
    /// </summary>
    public partial class DispatchConsoleTests
    {
        [Fact]
        public void FencesWithConditionsMadeInTheGPSPagesAreMetByPositionsFromTheGateway()
        {
            using (Tests.SelvoRix.GatewayStandIn gateway = new Tests.SelvoRix.GatewayStandIn("", Tests.SelvoRix.GatewayConnectionTests.Subscribers))
            {
                DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
                settings.gateways = new List<GatewayConnectionSettings> { Tests.SelvoRix.GatewayConnectionTests.Gateway(gateway.Address, "") };
                // Unlike NoLicense, this licence is passed both to the controller and to the
                // dialog; the position feed at the end relies on the gateway being connected under
                // it.
                DispatchLicenseSettings licence = new DispatchLicenseSettings("1234", false, 1, false, 5, false, true, true, 0, null);
                DispatchController controller = new DispatchController(settings, licence);
                controllers.Add(controller);
                // The settings dialog runs on its own FormThread and is recorded in windows, so
                // Dispose closes it if the test fails.
                FormThread window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                window.WaitLoaded();
                SettingsEditorForm dialog = (SettingsEditorForm)window.Form;

                // Subscriber 101 is licensed for GPS.
                Control licensing = ShowNode(window, dialog, "Subscriber Licensing");
                // The range editor is modal, so Add is posted and the test waits for the form.
                window.Form.BeginInvoke(new Action(() => ((Button)licensing.Controls.Find("btnAdd", true)[0]).PerformClick()));
                Form range = window.WaitForForm<global::SelvoRix.GPSSubscriberControls.SubscriberRangeEditorForm>();
                window.Invoke(() =>
                {
                    ((NumericUpDown)range.Controls.Find("spnFromID", true)[0]).Value = 101;
                    ((NumericUpDown)range.Controls.Find("spnToID", true)[0]).Value = 101;
                    ((Button)range.Controls.Find("btnOK", true)[0]).PerformClick();
                    return 0;
                });
                // After OK the range form may be hidden or disposed; either counts as closed.
                Assert.True(FormThread.Until(() => window.Invoke(() => range.IsDisposed || !range.Visible), Wait));

                ShowNode(window, dialog, "Geo-fences");
                RunMenuItem(window, dialog, "Add Polygon");
                // Add Polygon selects the new fence's node, so the selected node's settings
                // control is the fence page.
                Control fence = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                // Typing the name renames the tree node, which the next line checks.
                window.Invoke(() => fence.Controls.Find("name", true)[0].Text = "Depot");
                Assert.Equal("Depot", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
                // The map type button lists the map types, and a choice changes the map.
                Assert.Equal(GMap.NET.MapProviders.GoogleSatelliteMapProvider.Instance, window.Invoke(() =>
                {
                    // Finds the Krypton drop button inside the map type button; the always-true
                    // predicates take the first control of each type.
                    ComponentFactory.Krypton.Toolkit.KryptonDropButton types = Find<ComponentFactory.Krypton.Toolkit.KryptonDropButton>(Find<global::GPSDisplay.MapTypeDropButton>(fence, b => true), b => true);
                    types.PerformClick();
                    // The Krypton context menu's strip is private, so it is read by reflection
                    // once PerformClick has shown it.
                    ContextMenuStrip menu = (ContextMenuStrip)typeof(ComponentFactory.Krypton.Toolkit.KryptonContextMenu).GetField("strip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(types.KryptonContextMenu);
                    // The menu has one item per MapType value.
                    Assert.Equal(Enum.GetValues(typeof(MapType)).Length, menu.Items.Count);
                    menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Google Satellite").PerformClick();
                    // The map's provider after the choice is returned for the assertion.
                    return Map(fence).MapProvider;
                }));
                // Three corners by clicks, the third dragged elsewhere, the first removed, and a
                // fourth.
                View(window, fence, 39.11, -84.50, 13);
                // Corners at 39.10,-84.52, then 39.10,-84.50, then 39.14,-84.47.
                Click(window, fence, MouseButtons.Left, 39.10, -84.52);
                Click(window, fence, MouseButtons.Left, 39.10, -84.50);
                Click(window, fence, MouseButtons.Left, 39.14, -84.47);
                // Pressing on the third corner and releasing at 39.13,-84.50 drags it there.
                Click(window, fence, MouseButtons.Left, 39.14, -84.47, 39.13, -84.50);
                // A right click on the first corner removes it, leaving 39.10,-84.50 and
                // 39.13,-84.50.
                Click(window, fence, MouseButtons.Right, 39.10, -84.52);
                // The new corner is appended, so the fence ends as 39.10,-84.50; 39.13,-84.50;
                // 39.10,-84.53, the order the save check expects.
                Click(window, fence, MouseButtons.Left, 39.10, -84.53);
                // Its context menu's New fence condition; the condition's page shows it as entering.
                window.Invoke(() => { Editor(dialog).SelectedTreeNode.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "New fence condition").PerformClick(); return 0; });
                Control condition = window.Invoke(() =>
                {
                    // The condition is the fence node's first child; selecting it shows its
                    // settings page.
                    Editor(dialog).SelectedTreeNode = (SettingsEditor.SettingsTreeNode)Editor(dialog).SelectedTreeNode.Nodes[0];
                    return Editor(dialog).SelectedTreeNode.GetSettingsControl();
                });
                // Met as soon as the subscriber is inside.
                window.Invoke(() => ((NumericUpDown)condition.Controls.Find("spnTimeInState", true)[0]).Value = 0);
                // A view preset, which the next fence page starts on and names on its button.
                ShowNode(window, dialog, "View Presets");
                // The first preset is called Preset 1, and the route page's preset button is
                // checked for that name below.
                RunMenuItem(window, dialog, "Add View Preset");
                // A route fence along a road, with a condition on it too.
                ShowNode(window, dialog, "Geo-fences");
                RunMenuItem(window, dialog, "Add Route");
                Control route = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() => route.Controls.Find("name", true)[0].Text = "Main Street");
                Assert.Equal("Main Street", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
                // btnViewPreset shows the name of the preset the new route page started on.
                Assert.Equal("Preset 1", window.Invoke(() => Find<ComponentFactory.Krypton.Toolkit.KryptonDropButton>(route, b => b.Name == "btnViewPreset").Text));
                // Three waypoints by clicks, the middle one dragged onto the road.
                View(window, route, 39.30, -84.46, 12);
                // Waypoints at longitudes -84.52, -84.46 and -84.40; the middle one, at 39.33, is
                // dragged next.
                Click(window, route, MouseButtons.Left, 39.30, -84.52);
                Click(window, route, MouseButtons.Left, 39.33, -84.46);
                Click(window, route, MouseButtons.Left, 39.30, -84.40);
                // The middle waypoint moves from 39.33 to 39.30, -84.46.
                Click(window, route, MouseButtons.Left, 39.33, -84.46, 39.30, -84.46);
                window.Invoke(() => { Editor(dialog).SelectedTreeNode.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "New Condition").PerformClick(); return 0; });
                Control onRoute = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() => ((NumericUpDown)onRoute.Controls.Find("spnTimeInState", true)[0]).Value = 0);
                // Save writes the dialog's settings, and Close ends the window, whose closing is
                // waited on next.
                window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); dialog.Close(); return 0; });
                Assert.True(window.WaitClosed(Wait));

                // The controller's settings object is loaded from the dialog's copy, so the saved
                // values are read back here.
                settings.LoadSettings(dialog.DispatchFileSettings);
                Assert.Single(settings.gpsSettings.presets);
                GeoFenceData depot = settings.gpsSettings.GeoFenceData.First();
                Assert.Equal(HitTestType.INSIDE, depot.fenceConditionData.Single().HitTest);
                // Latitudes first, then longitudes, each rounded to two places, in the corner
                // order left by the edits above.
                Assert.Equal(new[] { 39.10, 39.13, 39.10, -84.50, -84.50, -84.53 }, depot.pointAry.Select(p => p.x).Concat(depot.pointAry.Select(p => p.y)).Select(v => Math.Round(v, 2)));
                // Leg ends are shared between adjacent legs, so Distinct leaves just the three
                // waypoint longitudes.
                Assert.Equal(new[] { -84.52, -84.46, -84.40 }, settings.gpsSettings.GeoFenceData.OfType<GeoFenceRouteData>().Single().RouteSegmentsCopy
                    .SelectMany(r => new[] { r.FirstPoint, r.LastPoint }).Select(p => Math.Round(p.y, 2)).Distinct());

                // Opened again, the page shows the same corners.
                window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                window.WaitLoaded();
                Control reopened = ShowNode(window, (SettingsEditorForm)window.Form, "Depot");
                // Each saved corner is projected onto the reopened map and must hit a vertex
                // handle there.
                Assert.True(window.Invoke(() => depot.pointAry.All(p =>
                {
                    GMap.NET.GPoint at = Map(reopened).FromLatLngToLocal(new GMap.NET.PointLatLng(p.x, p.y));
                    return ((global::GPSDisplay.GPSMapControl)reopened.Controls.Find("map", true)[0]).HitTest((int)at.X, (int)at.Y).OfType<global::GPSDisplay.MapGUI.VertexHandle>().Any();
                })));
                window.Close();

                // The console's GPS tracking on the new settings, as Apply sets it up.
                controller.GPSController = new DefaultGPSControl(settings.gpsSettings, controller.DispatchUserList, new NullReverseGeocoder(), root);
                List<string> met = new List<string>();
                // The event may be raised on another thread, so every access to the list is
                // locked; each entry is the fence name and the first user's id.
                controller.OnGeofenceConditionMet += state => { lock (met) met.Add(state.FenceLogic.Fence.Name + " " + state.Users[0].id); };
                // Positions are typed only once subscriber 101 is reported available through the
                // gateway.
                Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().Any(s => s.User.id == 101 && s.IsAvailable), Wait));
                // 39.00,-84.51 is south of both fences, so no condition may be met.
                gateway.Type("gps | 101 | 39.00 | -84.51 | 30");
                // A fixed pause, since nothing is expected to happen and there is no event to wait
                // for.
                System.Threading.Thread.Sleep(2000);
                lock (met)
                    Assert.Empty(met);
                // 39.11,-84.51 is inside Depot, and a time in state of 0 meets the condition at
                // once.
                gateway.Type("gps | 101 | 39.11 | -84.51 | 30");
                Assert.True(FormThread.Until(() => { lock (met) return met.Contains("Depot 101"); }, Wait));
                // A point near the route, east of the dragged middle waypoint, must meet the
                // route's condition.
                gateway.Type("gps | 101 | 39.301 | -84.45 | 30");
                Assert.True(FormThread.Until(() => { lock (met) return met.Contains("Main Street 101"); }, Wait));
            }
        }

        /// <summary>
        /// A route fence's page in a window of its own, on a view of the waypoints that the tests
        /// click, with the first waypoints (latitude, longitude, ...) added by clicks.
        /// </summary>
        private Control RouteFencePage(GeoFenceRouteData route, out FormThread window, params double[] waypoints)
        {
            // A fresh settings object that is never loaded supplies the GPS settings the editor
            // needs.
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            window = FormThread.Start(() =>
            {
                // Created on the window's thread and disposed through the form's Disposed handler,
                // so each page has its own manager.
                RouteRequestManager routes = new RouteRequestManagerNoFiltering();
                Form form = new Form { ClientSize = new System.Drawing.Size(800, 900) };
                form.Controls.Add(new SettingsEditor.UserControls.GeoFenceRouteEditorControl(settings.gpsSettings, routes, route) { Dock = DockStyle.Fill });
                form.Disposed += (sender, e) => routes.Dispose();
                return form;
            });
            // Copied to a local because an out parameter cannot be captured inside a lambda.
            FormThread opened = window;
            windows.Add(opened);
            opened.WaitLoaded();
            Control page = opened.Invoke(() => opened.Form.Controls[0]);
            View(opened, page, 39.30, -84.46, 12);
            // Waypoints come as latitude and longitude pairs, so the array length must be even.
            for (int i = 0; i < waypoints.Length; i += 2)
                Click(opened, page, MouseButtons.Left, waypoints[i], waypoints[i + 1]);
            return page;
        }

        /// <summary>
        /// The route's legs by their ends ("lat,lng lat,lng"), a lone waypoint by its one point.
        /// </summary>
        private static string[] Legs(GeoFenceRouteData route)
        {
            // Rounds to two places; converting the double to text drops trailing zeros, so 39.30
            // prints as 39.3.
            Func<PointDoubleData, string> point = p => Math.Round(p.x, 2) + "," + Math.Round(p.y, 2);
            // A segment with one point is a lone waypoint and prints one point; any other prints
            // its first and last points.
            return route.RouteSegmentsCopy.Select(r => r.Points.Count == 1 ? point(r.FirstPoint) : point(r.FirstPoint) + " " + point(r.LastPoint)).ToArray();
        }

        [Fact]
        public void RemovingARouteFencesInnerWaypointJoinsItsNeighbours()
        {
            GeoFenceRouteData route = new GeoFenceRouteData();
            // Four waypoints make three legs: -84.52 to -84.49, -84.49 to -84.46 and -84.46 to
            // -84.43.
            Control page = RouteFencePage(route, out FormThread window, 39.30, -84.52, 39.32, -84.49, 39.30, -84.46, 39.32, -84.43);
            // Right-clicking the third waypoint merges its two legs into one from 39.32,-84.49 to
            // 39.32,-84.43.
            Click(window, page, MouseButtons.Right, 39.30, -84.46);
            Assert.Equal(new[] { "39.3,-84.52 39.32,-84.49", "39.32,-84.49 39.32,-84.43" }, Legs(route));
            // The handles match the legs again: the last one moves the end of the last leg.
            Click(window, page, MouseButtons.Left, 39.32, -84.43, 39.28, -84.43);
            Assert.Equal(new[] { "39.3,-84.52 39.32,-84.49", "39.32,-84.49 39.28,-84.43" }, Legs(route));
        }

        [Fact]
        public void ARouteFenceBroughtDownToOneWaypointKeepsItAsItsFirstClickDoes()
        {
            GeoFenceRouteData route = new GeoFenceRouteData();
            // Two waypoints make a single leg.
            Control page = RouteFencePage(route, out FormThread window, 39.30, -84.52, 39.32, -84.49);
            // Removing the first waypoint leaves the lone 39.32,-84.49.
            Click(window, page, MouseButtons.Right, 39.30, -84.52);
            Assert.Equal(new[] { "39.32,-84.49" }, Legs(route));
            // The lone waypoint is dragged, and a new one makes a leg from it.
            Click(window, page, MouseButtons.Left, 39.32, -84.49, 39.28, -84.46);
            Assert.Equal(new[] { "39.28,-84.46" }, Legs(route));
            // Opened again, it has its one handle still.
            page = RouteFencePage(route, out window);
            // The reopened page is built on the same route object with no clicks; dragging from
            // 39.28,-84.46 works only if it drew a handle for the stored waypoint.
            Click(window, page, MouseButtons.Left, 39.28, -84.46, 39.26, -84.46);
            Assert.Equal(new[] { "39.26,-84.46" }, Legs(route));
            // A new click makes a leg from the lone waypoint.
            Click(window, page, MouseButtons.Left, 39.30, -84.43);
            Assert.Equal(new[] { "39.26,-84.46 39.3,-84.43" }, Legs(route));
            // Both ends removed, nothing is left.
            Click(window, page, MouseButtons.Right, 39.30, -84.43);
            // After the first right click one waypoint is left; removing it as well empties the
            // route.
            Click(window, page, MouseButtons.Right, 39.26, -84.46);
            Assert.Empty(Legs(route));
        }

        private static GMap.NET.WindowsForms.GMapControl Map(Control page)
        {
            // The GMap control inside the page's GPSMapControl named map.
            return ((global::GPSDisplay.GPSMapControl)page.Controls.Find("map", true)[0]).Map;
        }

        /// <summary>
        /// Pans and zooms the page's map, as a user does before clicking on it.
        /// </summary>
        private static void View(FormThread window, Control page, double lat, double lng, int zoom)
        {
            // Runs on the window's thread; later Click conversions rely on this zoom and centre.
            window.Invoke(() => { Map(page).Zoom = zoom; Map(page).Position = new GMap.NET.PointLatLng(lat, lng); return 0; });
        }

        /// <summary>
        /// Presses the mouse button on the page's map at the pixel of the point, moves it to the
        /// pixel of the other point if one is given, and lets it go.
        /// </summary>
        private static void Click(FormThread window, Control page, MouseButtons button, double lat, double lng, double toLat = double.NaN, double toLng = double.NaN)
        {
            // Projects points with the map's own FromLatLngToLocal, so a press lands on the pixel
            // where the map draws that point.
            window.Invoke(() =>
            {
                GMap.NET.WindowsForms.GMapControl map = Map(page);
                Func<double, double, MouseEventArgs> at = (la, ln) =>
                {
                    GMap.NET.GPoint local = map.FromLatLngToLocal(new GMap.NET.PointLatLng(la, ln));
                    // Pixel coordinates are truncated to integers before the event is built.
                    return new MouseEventArgs(button, 1, (int)local.X, (int)local.Y, 0);
                };
                // The protected mouse handlers are invoked by reflection on the GMapControl
                // itself.
                Action<string, MouseEventArgs> mouse = (name, e) => typeof(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(map, new object[] { e });
                mouse("OnMouseDown", at(lat, lng));
                // NaN is the default for toLat and means no drag; IsNaN is needed because NaN
                // never equals itself.
                if (!double.IsNaN(toLat))
                {
                    // A move to the target and a release there make the drag.
                    mouse("OnMouseMove", at(toLat, toLng));
                    mouse("OnMouseUp", at(toLat, toLng));
                }
                else
                    mouse("OnMouseUp", at(lat, lng));
                return 0;
            });
        }
    }
}
