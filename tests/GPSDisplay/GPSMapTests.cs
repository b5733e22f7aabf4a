/*
 * Drives the console's map window end to end. A controller and its GPS tracking are built over a
 * settings file in a fresh temporary folder and given a geofence, an image overlay, a placemarker
 * and two radio users. The window is then shown through FormThread on the tests' UI thread. Reads
 * of the window's controls go through runner.Invoke, while position updates come from the test
 * thread. Mouse clicks reach the map through Control's protected mouse handlers, and pixel points
 * come from the map's own projection once a preset view is set, so each assertion checks what lies
 * under a point. A second test points the reverse geocoder at a closed local port and expects the
 * lookup window to report the failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DispatchCore.UserManager;
using GMap.NET;
using GPSDisplay;
using GPSDisplay.MapGUI;
using GPSHandler;
using SelvoRix;
using Shared;
using TurboVUi;
using XPTable.Models;
using Xunit;

namespace Tests.GPSDisplay
{
    /// <summary>
    /// The console's map window on the dispatch controller and its GPS tracking, fed with
    /// positions and worked with the mouse.
    /// </summary>
    public class GPSMapTests : IDisposable
    {
        /// <summary>
        /// Every position report is timed from this one instant, ten minutes back; Car 1's move is
        /// sent 30 seconds after its first report.
        /// </summary>
        private static readonly DateTime Start = DateTime.UtcNow.AddMinutes(-10);
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it with everything written there.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "map-" + Guid.NewGuid().ToString("N"));

        public GPSMapTests()
        {
            Directory.CreateDirectory(dataDir);
        }

        public void Dispose()
        {
            Directory.Delete(dataDir, true);
        }

        private static User Radio(ulong id, string name)
        {
            return new User(id, name) { isMototrboRadio = true };
        }

        /// <summary>
        /// Presses and releases a mouse button on the map at the position, as a user does.
        /// </summary>
        private static void Click(Control map, Point at, MouseButtons button)
        {
            // The pointer is moved to the point before it is pressed and released, so the map's
            // down and up handlers see it already at that position.
            foreach (string name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            {
                // The protected handlers are reached through reflection on Control, and the map's
                // overrides run as for real mouse input; the caller must be on the form's thread.
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, new object[] { new MouseEventArgs(button, 1, at.X, at.Y, 0) });
            }
        }

        [Fact]
        public void TheMapShowsTheTrackingAndItsMenusActOnIt()
        {
            DispatchFileSettings fileSettings = new DispatchFileSettings(Path.Combine(dataDir, "settings.xml"));
            GPSFileSettings gps = fileSettings.gpsSettings;
            // The fence is the square from 39.10 to 39.12 latitude and -84.52 to -84.50 longitude,
            // so Car 1's move to (39.11, -84.51) and the hit at (39.115, -84.515) both fall inside
            // it.
            gps.geoFences = new[] { new GeoFenceData("Depot", Color.FromArgb(80, Color.Red), new[] { new PointDoubleData(39.10, -84.52), new PointDoubleData(39.10, -84.50), new PointDoubleData(39.12, -84.50), new PointDoubleData(39.12, -84.52) }) };
            string picture = Path.Combine(dataDir, "yard.png");
            // A small picture file for the overlay, whose corners (39.09, -84.49) and (39.08,
            // -84.47) put its middle at the point hit-tested below.
            new Bitmap(8, 8).Save(picture);
            gps.imageOverlays = new[] { new ImageOverlayData(picture, new PointDoubleData(39.09, -84.49), new PointDoubleData(39.08, -84.47)) };
            DispatchController controller = new DispatchController(fileSettings, new DispatchLicenseSettings("test", false, 1, false, 10, false, true, true, 0, null));
            DefaultGPSControl control = new DefaultGPSControl(gps, controller.DispatchUserList, new BlankReverseGeocoder(), dataDir);
            controller.GPSController = control;
            control.AddPlacemarker(new PlacemarkerData { name = "Hydrant", lat = 39.095, lng = -84.53, radiusKm = 0.2 });
            User car = Radio(101, "Car 1");
            User truck = Radio(102, "Truck 2");
            // Car 1 is reported with a speed of 40 and Truck 2 with 0; the later status check
            // expects 24 MPH for Car 1.
            control.UpdateUserLocation(car, Start, 39.105f, -84.54f, 40, true);
            control.UpdateUserLocation(truck, Start, 39.13f, -84.48f, 0, true);

            List<string> reports = new List<string>();
            FormThread runner = FormThread.Start(() =>
            {
                // This runs inside the create function, and so on the UI thread, before the window
                // is made.
                UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
                GPSForm window = new GPSForm(controller);
                // Each report request is recorded as its report name and hours, for example
                // "Location 24".
                window.OnReportRequest += (report, hours) => reports.Add(report + " " + hours);
                return window;
            });
            try
            {
                runner.WaitLoaded();
                // The map control, found by name anywhere in the window's control tree.
                GPSMapControl map = runner.Invoke(() => (GPSMapControl)runner.Form.Controls.Find("map", true)[0]);
                Func<double, double, Point> local = (lat, lng) => runner.Invoke(() => { GPoint p = map.Map.FromLatLngToLocal(new PointLatLng(lat, lng)); return new Point((int)p.X, (int)p.Y); });
                Func<Point, List<IRenderable>> hits = at => runner.Invoke(() => map.HitTest(at.X, at.Y));
                // Pixel positions depend on the view, so every point is turned into pixels only
                // after this preset is shown.
                runner.Invoke(() => { map.GoToPreset(new GPSViewPreset("Downtown", 39.105, -84.51, 13)); return 0; });

                // Car 1 moves into the depot, as a gateway reports it from its own thread.
                control.UpdateUserLocation(car, Start.AddSeconds(30), 39.11f, -84.51f, 40, true);
                Point carAt = local(39.11, -84.51);
                Point truckAt = local(39.13, -84.48);
                // Car 1's move arrives from the test thread and reaches the map later, so its
                // marker is polled for up to five seconds. Truck 2's position was known before the
                // window opened and is checked at once.
                Assert.True(FormThread.Until(() => hits(carAt).OfType<UserMarker>().Any(m => m.GPSUser.User.Equals(car)), TimeSpan.FromSeconds(5)), "Car 1 is not where it was last heard");
                Assert.Contains(hits(truckAt), r => r is UserMarker && ((UserMarker)r).GPSUser.User.Equals(truck));
                Assert.Contains(hits(local(39.115, -84.515)), r => r is GeoFenceRenderable);
                Assert.Contains(hits(local(39.085, -84.48)), r => r is ImageGUI);
                Point hydrantAt = local(39.095, -84.53);
                // The placemarker's label is hit 10 pixels above its position, so the test looks
                // there.
                hydrantAt.Offset(0, -10);
                Assert.Equal("Hydrant", Assert.Single(hits(hydrantAt).OfType<LabeledMarkerGUI>()).Text);

                // Selecting Car 1 selects it in the console, shows its route and history, and its status.
                runner.Invoke(() => { Click(map.Map, carAt, MouseButtons.Left); return 0; });
                Assert.Equal(car, controller.SelectedUser);
                // The history marker stands at Car 1's first position, and the point checked for
                // the route, (39.107, -84.525), lies near the middle of the line from (39.105,
                // -84.54) to (39.11, -84.51).
                Assert.Contains(hits(local(39.105, -84.54)), r => r is HistoryEventMarker);
                Assert.Contains(hits(local(39.107, -84.525)), r => r is UserRouteGUI);
                GPSSubscriberStatusCtrl status = runner.Invoke(() => (GPSSubscriberStatusCtrl)runner.Form.Controls.Find("gpsSubscriberStatus", true)[0]);
                Assert.Equal("Car 1", runner.Invoke(() => status.NameText));
                Assert.Equal("(39.11000, -84.51000)", runner.Invoke(() => status.LatLngText));
                // 24 is the reported 40 divided by 1.609344 (24.85) with its fraction dropped.
                Assert.Equal("24 MPH", runner.Invoke(() => status.StatusText));

                // The right-click menu over the placemarker.
                ContextMenuStrip menu = runner.Invoke(() => (ContextMenuStrip)typeof(GPSMapControl).GetField("rightclickPopup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map));
                Func<ToolStripItem[]> items = () => runner.Invoke(() => menu.Items.Cast<ToolStripItem>().ToArray());
                runner.Invoke(() => { Click(map.Map, hydrantAt, MouseButtons.Right); return 0; });
                // The Quick Reports entry names Car 1, the user selected by the left click before.
                Assert.Equal(new[] { "Remove Hydrant", "Quick Reports (Car 1)", "What's this address? (Find nearest radio)", "Find Address" },
                    items().Where(i => !(i is ToolStripSeparator)).Select(i => i.Text));

                // A position report for the last 24 hours.
                ToolStripMenuItem quickReports = (ToolStripMenuItem)items().First(i => i.Text.StartsWith("Quick Reports"));
                // BeginInvoke returns without waiting for the click, so the test goes on while the
                // time dialog the click opens is shown; it then polls for that dialog.
                runner.Form.BeginInvoke(new Action(() => quickReports.DropDownItems[0].PerformClick()));
                Assert.True(FormThread.Until(() => runner.Invoke(() => Application.OpenForms.OfType<QuickReportsTimeDialog>().Any()), TimeSpan.FromSeconds(5)));
                runner.Invoke(() => { ((Button)Application.OpenForms.OfType<QuickReportsTimeDialog>().First().Controls.Find("btnOK", true)[0]).PerformClick(); return 0; });
                Assert.True(FormThread.Until(() => reports.Count == 1, TimeSpan.FromSeconds(5)));
                // Pressing OK with the dialog's values gives the report "Location" and 24 hours.
                Assert.Equal("Location 24", reports[0]);

                // "What's this address?" at the truck: the lookup lists the subscribers by distance in miles.
                runner.Invoke(() => { Click(map.Map, truckAt, MouseButtons.Right); return 0; });
                ToolStripItem whatsThis = items().First(i => i.Text.StartsWith("What's this address?"));
                runner.Invoke(() => { whatsThis.PerformClick(); return 0; });
                Func<string[]> rows = () => runner.Invoke(() => Application.OpenForms.OfType<AddressLookupForm>().SelectMany(f => ((Table)f.Controls.Find("table1", true)[0]).TableModel.Rows.Cast<Row>()).Select(r => r.Cells[0].Text + " " + r.Cells[1].Text).ToArray());
                double carMiles = GMapsDistanceMeasurer.Instance.DistanceInKm(39.13, -84.48, 39.11, -84.51) / 1.609344;
                Assert.True(FormThread.Until(() => rows().Length == 2, TimeSpan.FromSeconds(5)), "no distances listed");
                // The lookup point is the truck itself, so it lists at 0.0 miles, and Car 1
                // follows at the distance computed above, rounded to one decimal.
                Assert.Equal(new[] { "Truck 2 0.0 miles", string.Format("Car 1 {0:0.0} miles", carMiles) }, rows());
                Assert.Contains(hits(truckAt), r => r is AddressLookupMarker);

                // The address marker has a remove item of its own, and no placemarker data.
                runner.Invoke(() => { Click(map.Map, truckAt, MouseButtons.Right); return 0; });
                // The address marker's menu has its own numbered remove item, here for marker 1.
                ToolStripItem removeAddress = items().First(i => i.Text == "Remove marker 1");
                runner.Invoke(() => { removeAddress.PerformClick(); return 0; });
                Assert.DoesNotContain(hits(truckAt), r => r is AddressLookupMarker);

                // Removing the placemarker drops it from the map and from the tracking.
                runner.Invoke(() => { Click(map.Map, hydrantAt, MouseButtons.Right); return 0; });
                ToolStripItem remove = items().First(i => i.Text == "Remove Hydrant");
                runner.Invoke(() => { remove.PerformClick(); return 0; });
                Assert.Empty(control.GetPlacemarkers());
                Assert.Empty(hits(hydrantAt).OfType<LabeledMarkerGUI>());
            }
            finally
            {
                // The window is closed before the controller it shows is disposed.
                runner.Close();
                controller.Dispose();
            }
        }

        [Fact]
        public void AnAddressLookupThatTheGeocodingServerFailsSaysSo()
        {
            // A port of this machine that nothing listens on.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            DefaultGPSControl control = new DefaultGPSControl(new GPSFileSettings(), new DispatchSubscriberList(new GatewaySubscriberList(true)),
                new GeonamesReverseGeocoder { Server = "http://127.0.0.1:" + port + "/" }, dataDir);
            FormThread runner = FormThread.Start(() =>
            {
                UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
                return new AddressLookupForm(control.Geocoder, control.SubscriberGPSStatusManager, control.DistanceConversion, new SubscriberGPSVisibilityManager(new User[0]));
            });
            try
            {
                runner.WaitLoaded();
                runner.Invoke(() => { ((AddressLookupForm)runner.Form).FindAddressForLocation(39.11, -84.51); return 0; });
                // The failure must show a message box captioned "Address Lookup" within ten
                // seconds; pressing its OK button closes it.
                Assert.True(runner.Answer("Address Lookup", "OK", TimeSpan.FromSeconds(10)), "the failed lookup was not reported");
                // A failed lookup leaves no address location set.
                Assert.Null(runner.Invoke(() => ((AddressLookupForm)runner.Form).AddressLocation));
            }
            finally
            {
                runner.Close();
                control.Dispose();
            }
        }
    }
}
