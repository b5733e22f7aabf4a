/*
 * Builds DefaultGPSControl engines on a temporary data folder, feeds them positions through
 * UpdateUserLocation, and checks what the engine reports back through its events, its queries and
 * the status table. Each test makes its engines through Create, which records them so that Dispose
 * can dispose them all before the folder is deleted. All report times are offsets from Start,
 * which lies ten minutes in the past. A user whose last report is near Start is therefore far
 * older than a 60-second update frequency when the checks run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DispatchCore.UserManager;
using GPSHandler;
using SelvoRix;
using TurboVUi;
using Xunit;

namespace Tests.GPSHandler
{
    /// <summary>
    /// The GPS engine as the console sets it up: DefaultGPSControl on the GPS settings, fed with
    /// positions through UpdateUserLocation.
    /// </summary>
    public class GPSTrackingTests : IDisposable
    {
        /// <summary>
        /// Fixed once for the class, ten minutes before it loads. For example, a report at Start
        /// plus 30 s is still about nine and a half minutes old when the first test checks
        /// staleness.
        /// </summary>
        private static readonly DateTime Start = DateTime.UtcNow.AddMinutes(-10);
        /// <summary>
        /// One folder for each test instance, so that the placemarker file written in one test is
        /// never read by another. Within a test, every engine shares this folder.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "gps-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every engine made by Create, kept so that Dispose can release them all.
        /// </summary>
        private readonly List<DefaultGPSControl> controls = new List<DefaultGPSControl>();

        public GPSTrackingTests()
        {
            Directory.CreateDirectory(dataDir);
        }

        public void Dispose()
        {
            // The engines are disposed first, and the folder they were given is deleted
            // recursively only after that.
            controls.ForEach(c => c.Dispose());
            Directory.Delete(dataDir, true);
        }

        private DefaultGPSControl Create(GPSFileSettings settings)
        {
            // Each engine gets its own subscriber list, but all engines of one test share dataDir.
            // This is how a second engine finds the placemarkers that the first one saved.
            DefaultGPSControl control = new DefaultGPSControl(settings, new DispatchSubscriberList(new GatewaySubscriberList(true)), new NullReverseGeocoder(), dataDir);
            controls.Add(control);
            return control;
        }

        private static User Radio(ulong id, string name)
        {
            // Every user these tests feed in is flagged as a radio. The group user in the first
            // test shows that the flag alone does not get a user tracked.
            return new User(id, name) { isMototrboRadio = true };
        }

        [Fact]
        public void PositionsGiveTheLastPositionTheRouteAndTheStaleStatus()
        {
            // With a 60-second frequency, a user whose last report is older than a minute should
            // become STALE. The last report here is at Start plus 30 s.
            GPSFileSettings settings = new GPSFileSettings { GPSUpdateFrequencySeconds = 60 };
            DefaultGPSControl control = Create(settings);
            List<GPSRoute> routes = new List<GPSRoute>();
            ManualResetEvent stale = new ManualResetEvent(false);
            int markers = 0;
            // Counts the ADD history events; each of the two positions below adds one, so the
            // count expected afterwards is 2.
            control.OnHistoryEventUpdate += (type, user, evt) => { if (type == UpdateType.ADD) markers++; };
            // The road route replaces the straight one through the route service.
            control.OnRouteUpdate += (type, user, oldRoute, newRoute) => { if (type == UpdateType.CHANGE) lock (routes) routes.Add(newRoute); };
            // A handler that fails once, as one that touches a window off its thread does.
            int failures = 0;
            // This handler is subscribed after the recording one, so the first CHANGE is already
            // in routes when it throws. Because failures++ == 0 is true only on the first call, it
            // throws just once.
            control.OnRouteUpdate += (type, user, oldRoute, newRoute) => { if (type == UpdateType.CHANGE && failures++ == 0) throw new InvalidOperationException("Cross-thread operation not valid"); };
            control.OnGPSFrequencyStatusChanged += user => { if (user.GPSFrequencyStatus == GPSFrequency.STALE) stale.Set(); };

            User car = Radio(101, "Car 1");
            // Two reports 30 s apart, each about 0.01 degree further north and east, at speed 30.
            control.UpdateUserLocation(car, Start, 39.10f, -84.51f, 30, true);
            control.UpdateUserLocation(car, Start.AddSeconds(30), 39.11f, -84.50f, 30, true);

            GPSUser gpsUser = control.GetGPSUserFor(car);
            Assert.Equal(39.11, gpsUser.MostRecentPoint.Point.Lat, 4);
            Assert.Equal(-84.50, gpsUser.MostRecentPoint.Point.Lng, 4);
            // A route with more than two points is a road route rather than the straight line
            // between the two reports. Until polls for up to 10 s because the route arrives
            // asynchronously.
            Assert.True(FormThread.Until(() => { lock (routes) return routes.Any(r => r.Points.Count > 2); }, TimeSpan.FromSeconds(10)), "no road route");
            // The last report, at Start plus 30 s, is about 570 s old, far past the 60 s
            // frequency, so the engine should raise the STALE status change.
            Assert.True(stale.WaitOne(TimeSpan.FromSeconds(5)), "a user last heard ten minutes ago is not reported stale");
            Assert.Equal(2, markers);
            // Moving at 30 between reports, the car is not stopped yet.
            Assert.False(control.SubscriberGPSStatusManager.GetStatus(car).IsStopped);

            // Heard again at the same place two minutes later: stopped.
            control.UpdateUserLocation(car, Start.AddSeconds(150), 39.11f, -84.50f, 0, true);
            // The report has the same coordinates as the previous one, 120 s later (150 minus 30),
            // with speed 0, which makes the status stopped.
            Assert.True(control.SubscriberGPSStatusManager.GetStatus(car).IsStopped);

            // The route of the next move still comes after the failed handler.
            control.UpdateUserLocation(car, Start.AddSeconds(270), 39.12f, -84.49f, 30, true);
            // At least two recorded routes means the engine kept delivering route changes after
            // the handler exception on the earlier change.
            Assert.True(FormThread.Until(() => { lock (routes) return routes.Count >= 2; }, TimeSpan.FromSeconds(10)), "no route after a failed handler");

            // Groups are not tracked.
            control.UpdateUserLocation(new User(5, "Group") { isMototrboRadio = true, isGroup = true }, Start, 39.10f, -84.51f, 0, true);
            // The group's report adds no GPS user, so only the car remains.
            Assert.Single(control.GPSUsers);
        }

        /// <summary>
        /// Builds a fence as a square of size degrees, whose south-west corner is at lat, lng. For
        /// example, Depot at (39.10, -84.52) with size 0.02 covers latitude 39.10 to 39.12 and
        /// longitude -84.52 to -84.50.
        /// </summary>
        internal static GeoFenceData Square(string name, double lat, double lng, double size, params FenceConditionFileSettings[] conditions)
        {
            GeoFenceData fence = new GeoFenceData(name, System.Drawing.Color.Red, new[]
            {
                new PointDoubleData(lat, lng), new PointDoubleData(lat, lng + size),
                new PointDoubleData(lat + size, lng + size), new PointDoubleData(lat + size, lng)
            });
            fence.FenceConditionData = conditions.ToList();
            return fence;
        }

        [Fact]
        public void FenceConditionsAreMetAndFinishedAsUsersEnterStopAndLeave()
        {
            GPSFileSettings settings = new GPSFileSettings();
            // Three squares stacked 0.1 degree apart in latitude, none overlapping; longitude
            // -84.51 lies inside each of them. The conditions test entering (Depot), stopping
            // (Yard) and speed above 50 (School).
            settings.geoFences = new[]
            {
                Square("Depot", 39.10, -84.52, 0.02, new FenceConditionFileSettings(0, new User[0], "inside", FenceType.HIT_TEST, HitTestType.INSIDE)),
                Square("Yard", 39.20, -84.52, 0.02, new FenceConditionFileSettings(0, new User[0], "stopped", FenceType.STOP, HitTestType.INSIDE)),
                Square("School", 39.30, -84.52, 0.02, new FenceConditionFileSettings(0, new User[0], "speeding", FenceType.SPEED, HitTestType.INSIDE) { speed = 50, numberCheck = NumberCheck.GREATER_THAN })
            };
            DefaultGPSControl control = Create(settings);
            List<string> events = new List<string>();
            control.OnGeofenceConditionMet += state => { lock (events) events.Add("met " + state.FenceLogic.Fence.Name + " " + string.Join(",", state.Users.Select(u => u.name))); };
            control.OnGeofenceConditionFinished += state => { lock (events) events.Add("finished " + state.FenceLogic.Fence.Name + " " + string.Join(",", state.Users.Select(u => u.name))); };

            User car = Radio(101, "Car 1");
            User truck = Radio(102, "Truck 2");
            // Traced below. The car goes outside (39.00), into Depot (39.11) and out again, giving
            // "met" then "finished". The truck sits in Yard and reports speed 0 120 s later,
            // giving "met Yard". The car then enters School at 30, which is not above 50, and only
            // the report at 70 meets the School condition.
            control.UpdateUserLocation(car, Start, 39.00f, -84.51f, 30, true);
            control.UpdateUserLocation(car, Start.AddSeconds(30), 39.11f, -84.51f, 30, true);
            control.UpdateUserLocation(car, Start.AddSeconds(60), 39.00f, -84.51f, 30, true);
            control.UpdateUserLocation(truck, Start, 39.21f, -84.51f, 20, true);
            control.UpdateUserLocation(truck, Start.AddSeconds(120), 39.21f, -84.51f, 0, true);
            control.UpdateUserLocation(car, Start.AddSeconds(90), 39.31f, -84.51f, 30, true);
            control.UpdateUserLocation(car, Start.AddSeconds(100), 39.315f, -84.51f, 70, true);

            // The order is the order of the reports, because every condition here is met within an
            // UpdateUserLocation call.
            Assert.Equal(new[] { "met Depot Car 1", "finished Depot Car 1", "met Yard Truck 2", "met School Car 1" }, events.ToArray());
        }

        [Fact]
        public void ACongestedFenceIsMetBySlowUsersInsideIt()
        {
            GPSFileSettings settings = new GPSFileSettings();
            // Bridge covers latitude 39.40 to 39.42. Its condition is met by a user inside whose
            // speed is less than 5.
            settings.geoFences = new[] { Square("Bridge", 39.40, -84.52, 0.02, new FenceConditionFileSettings(0, new User[0], "congested", FenceType.CONGEST, HitTestType.INSIDE) { speed = 5, numberCheck = NumberCheck.LESS_THAN }) };
            DefaultGPSControl control = Create(settings);
            List<string> events = new List<string>();
            control.OnGeofenceConditionMet += state => events.Add("met " + state.FenceLogic.Fence.Name);

            User car = Radio(101, "Car 1");
            control.UpdateUserLocation(car, Start, 39.41f, -84.51f, 30, true);
            // The first report, at 30, does not meet the condition; the second, still inside at
            // speed 2, does. Only one "met" is expected.
            control.UpdateUserLocation(car, Start.AddSeconds(30), 39.411f, -84.51f, 2, true);
            Assert.Equal(new[] { "met Bridge" }, events.ToArray());
        }

        [Fact]
        public void PlacemarkersAreKeptInTheirFileAndEachHasACircleFence()
        {
            DefaultGPSControl control = Create(new GPSFileSettings());
            List<string> events = new List<string>();
            control.OnGeofenceConditionMet += state => events.Add("met " + string.Join(",", state.Users.Select(u => u.name)));
            // The car below, at (39.101, -84.501), is roughly 0.14 km from the placemarker. That
            // is within the 0.5 km radius of the circle fence that the placemarker gets.
            PlacemarkerData hydrant = new PlacemarkerData { name = "Hydrant", lat = 39.1, lng = -84.5, radiusKm = 0.5 };
            control.AddPlacemarker(hydrant);

            // Adding a placemarker writes it to DynamicGpsData.txt in the engine's data folder.
            Assert.True(File.Exists(Path.Combine(dataDir, "DynamicGpsData.txt")));
            control.UpdateUserLocation(Radio(101, "Car 1"), Start, 39.101f, -84.501f, 10, true);
            Assert.Equal(new[] { "met Car 1" }, events.ToArray());

            // Found again after a restart, and gone after its removal.
            DefaultGPSControl restarted = Create(new GPSFileSettings());
            // A new engine on the same folder reads the placemarker back from the file with its
            // name and radius.
            PlacemarkerFence found = Assert.Single(restarted.GetPlacemarkers());
            Assert.Equal("Hydrant", found.PlacemarkerData.ViewName);
            Assert.Equal(0.5, found.PlacemarkerData.RadiusKm);
            restarted.RemovePlacemarker(found.PlacemarkerData);
            // After the removal, yet another engine on the folder finds none, so the removal is
            // written to the file too.
            Assert.Empty(Create(new GPSFileSettings()).GetPlacemarkers());
        }

        [Fact]
        public void TheGPSStatusTableShowsEachSubscribersLatestStatusAndSearches()
        {
            DefaultGPSControl control = Create(new GPSFileSettings());
            using (global::GPSDisplay.SubscriberGPSStatusControl table = new global::GPSDisplay.SubscriberGPSStatusControl(control.SubscriberGPSStatusManager, new KilometerUnitConverter()))
            {
                // The table's model is reached by finding its child control by name. Rows are
                // added as the status manager receives reports.
                XPTable.Models.TableModel rows = table.Controls.Find("gpsStatusTable", true).OfType<XPTable.Models.Table>().Single().TableModel;
                control.UpdateUserLocation(Radio(101, "Car 1"), Start, 39.10f, -84.51f, 30, true);
                control.UpdateUserLocation(Radio(102, "Truck 2"), Start, 39.20f, -84.51f, 20, true);
                control.UpdateUserLocation(Radio(101, "Car 1"), Start.AddSeconds(30), 39.11f, -84.51f, 40, true);

                // One row a subscriber, holding its last report.
                Assert.Equal(2, rows.Rows.Count);
                XPTable.Models.Row car = rows.Rows.Cast<XPTable.Models.Row>().Single(r => r.Cells[0].Text == "Car 1");
                // Column 1 is not checked. Column 2 holds the position as "lat,lng", and column 3
                // holds the status.
                Assert.Equal(new[] { "Car 1", "39.11,-84.51", "Active" }, new[] { car.Cells[0].Text, car.Cells[2].Text, car.Cells[3].Text });
                // The speed cell starts with the number and continues with the unit text from the
                // converter.
                Assert.StartsWith("40 ", car.Cells[4].Text);

                // The search text has surrounding spaces and a different case, yet it still
                // narrows the table to the truck's row.
                table.Controls.Find("txtSearch", true).Single().Text = " TRUCK ";
                Assert.Equal("Truck 2", rows.Rows.Cast<XPTable.Models.Row>().Single().Cells[0].Text);
            }
        }
    }
}
