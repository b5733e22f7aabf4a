/*
 * Drives the dispatch console end to end on real Windows Forms threads. Each test builds a
 * DispatchFileSettings in a temporary folder, wraps it in a DispatchController, opens
 * TurboVUi_Dispatch through FormThread, and checks what a user would see. The constructor points
 * the current user's lastOpened registry value at that test's settings file and keeps the earlier
 * value and the LastOpened.txt contents. Dispose closes every window the tests opened, disposes
 * every controller, puts both values back and deletes the folder. Clicks that open dialogs are
 * posted with BeginInvoke so the test thread can wait for the dialog and answer it. Private fields
 * and handlers are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using DispatchCore.UserManager;
using Microsoft.Win32;
using SelvoRix;
using SelvoRix.TabPages;
using Shared;
using TurboVUi;
using Xunit;

namespace Tests.EvraTo
{
    /// <summary>
    /// The dispatch console as its user runs it: the settings file that the last-opened entry
    /// names, the main window, its menus and its grid pages.
    /// </summary>
    public partial class DispatchConsoleTests : IDisposable
    {
        /// <summary>
        /// Registry path under the current user whose lastOpened value names the settings file that
        /// the console opens at start; the constructor and Dispose both read and write it.
        /// </summary>
        private const string KEY = @"SOFTWARE\BraroRio\TurboVUi_Dispatch\";
        /// <summary>
        /// Single timeout passed to every FormThread wait and WaitOne in these tests.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and settings
        /// or history files from other runs do not collide; Dispose deletes it recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N"));
        private readonly string settingsFile;
        /// <summary>
        /// Machine-wide file that the tests can change; its contents before the test are kept in
        /// lastOpenedTextBefore so that Dispose can restore them.
        /// </summary>
        private readonly string lastOpenedText = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "LastOpened.txt");
        /// <summary>
        /// Registry value before the test, or null when it was absent; in that case Dispose deletes
        /// the value instead of writing null.
        /// </summary>
        private readonly object lastOpened;
        /// <summary>
        /// Null means the file did not exist, and Dispose then deletes whatever the test left
        /// there.
        /// </summary>
        private readonly string lastOpenedTextBefore;
        /// <summary>
        /// Every window and controller a test opens is recorded here, so Dispose still closes and
        /// disposes them when an assertion fails partway through.
        /// </summary>
        private readonly List<FormThread> windows = new List<FormThread>();
        private readonly List<DispatchController> controllers = new List<DispatchController>();

        public DispatchConsoleTests()
        {
            // The folder is created before the registry is pointed at settingsFile, so the path
            // always names a folder that exists.
            Directory.CreateDirectory(root);
            settingsFile = Path.Combine(root, "Dispatch.settings");
            // CreateSubKey opens the key or creates it, so a machine where the console has never
            // run still has a key to save into.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                lastOpened = key.GetValue("lastOpened");
                key.SetValue("lastOpened", settingsFile);
            }
            // Read once, at construction; null tells a missing file apart from an empty one.
            lastOpenedTextBefore = File.Exists(lastOpenedText) ? File.ReadAllText(lastOpenedText) : null;
        }

        public void Dispose()
        {
            windows.ForEach(w => w.Close());
            // As Program.Main does when its window has closed.
            controllers.ForEach(c => c.Dispose());
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                // The false argument makes DeleteValue ignore a value that is already absent.
                if (lastOpened == null)
                    key.DeleteValue("lastOpened", false);
                else
                    key.SetValue("lastOpened", lastOpened);
            }
            // File.Delete does not throw when the file is absent, so a test that never caused the
            // file to be written still cleans up.
            if (lastOpenedTextBefore == null)
                File.Delete(lastOpenedText);
            else
                File.WriteAllText(lastOpenedText, lastOpenedTextBefore);
            // Runs last, after every window that could hold files under root has been closed, and
            // removes settings, history and logs together.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Builds a page of subscriber grid buttons filtered to one contact group; it writes into
        /// gridPageSettings and relies on the constructor having created that object.
        /// </summary>
        private static TabPageSettings GridPage(string name, string group)
        {
            TabPageSettings page = new TabPageSettings { name = name, pageType = TabPageType.SubscriberGRID };
            page.gridPageSettings.contactGroup = group;
            return page;
        }

        /// <summary>
        /// Licence settings with an empty key, every boolean false, every number zero and a null
        /// last argument; the tests use them where no licensed option should be on.
        /// </summary>
        private static DispatchLicenseSettings NoLicense()
        {
            return new DispatchLicenseSettings("", false, 0, false, 0, false, false, false, 0, null);
        }

        /// <summary>
        /// A subscriber that the gateways report in the contact group. (The window's licence check
        /// leaves no gateway connected here, so the test puts it in the list itself.)
        /// </summary>
        private static DispatchSubscriberStatus AddSubscriber(DispatchController controller, User user, string group)
        {
            // GetField returns null for a renamed field, which makes the following GetValue throw;
            // both the private gatewayList of DispatchSubscriberList and the private statuses of
            // GatewaySubscriberList are needed.
            object gatewayList = typeof(DispatchSubscriberList).GetField("gatewayList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller.DispatchUserList);
            List<DispatchSubscriberStatus> statuses = (List<DispatchSubscriberStatus>)typeof(GatewaySubscriberList).GetField("statuses", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gatewayList);
            // A single group name and IsAvailable true put the subscriber into that group as a
            // live member.
            DispatchSubscriberStatus status = new DispatchSubscriberStatus(user) { GroupNames = new[] { group }, IsAvailable = true };
            statuses.Add(status);
            // The status is returned so that callers can fill in more fields, as the GPS licensing
            // test does with a time and a position.
            return status;
        }

        /// <summary>
        /// Opens the console window on its own thread and returns only after WaitLoaded; the
        /// controller is recorded first, so Dispose cleans it up even when the window fails to
        /// start.
        /// </summary>
        private FormThread Open(DispatchController controller, DispatchFileSettings settings)
        {
            controllers.Add(controller);
            // As Program.Main does, on the window's thread.
            FormThread window = FormThread.Start(() =>
            {
                // Runs inside the thread lambda, before the form is constructed, so the UI
                // handler's context belongs to the window's thread.
                UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
                return new TurboVUi_Dispatch(controller, settings);
            });
            windows.Add(window);
            window.WaitLoaded();
            return window;
        }

        /// <summary>
        /// Reads a private instance field of TurboVUi_Dispatch by name; callers touch the control
        /// it returns on the window's thread, inside Invoke or a posted action.
        /// </summary>
        private static T Field<T>(Form form, string name)
        {
            return (T)typeof(TurboVUi_Dispatch).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Clicks the menu item later in the form's turn, so that a dialog it opens does not hold
        /// the test.
        /// </summary>
        private static void ClickMenu(FormThread window, string item)
        {
            // PerformClick runs later on the window's thread and this method returns at once, so
            // the caller must then wait for the dialog it expects.
            window.Form.BeginInvoke(new Action(() => Field<ToolStripMenuItem>(window.Form, item).PerformClick()));
        }

        private static string[] PageNames(FormThread window)
        {
            // Runs on the window's thread and returns the navigator's page titles in tab order,
            // which the tests compare as whole arrays.
            return window.Invoke(() => Field<KryptonNavigator>(window.Form, "tabControl1").Pages.Select(p => p.Text).ToArray());
        }

        [Fact]
        public void StartOpensTheLastOpenedLayout()
        {
            // The layout is written to disk first, because Main finds it only through the
            // lastOpened value that the constructor set.
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            settings.tabPages = new List<TabPageSettings> { GridPage("Engines", "Fire") };
            settings.ClockVisibility = ToolbarButtonVisibility.Always;
            settings.SaveSettings();

            // Main is private and static in the console assembly, so it is found by reflection
            // through the assembly-qualified type name.
            MethodInfo main = Type.GetType("EvraTo.Program, EvraTo").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Main builds its own controller and window; the returned handle is what the end of
            // the test waits on to see Main return.
            WaitHandle returned = FormThread.RunMain(() => main.Invoke(null, null));
            TurboVUi_Dispatch form = null;
            Assert.True(FormThread.Until(() =>
            {
                // The list of open windows changes on Main's thread while it is read here.
                try
                {
                    form = Application.OpenForms.OfType<TurboVUi_Dispatch>().FirstOrDefault();
                }
                catch (InvalidOperationException)
                {
                }
                // The form must exist and have its handle created before BeginInvoke can be called
                // on it.
                return form != null && form.IsHandleCreated;
            }, Wait));
            // No FormThread wraps the window that Main opened, so work is marshalled by hand:
            // BeginInvoke posts the function to the form's thread and EndInvoke blocks until its
            // result is ready.
            Func<Func<object>, object> onForm = f => form.EndInvoke(form.BeginInvoke(f));
            // The handle can exist before the form is shown, so visibility is polled on its own
            // before the contents are read.
            Assert.True(FormThread.Until(() => (bool)onForm(() => form.Visible), Wait));

            // Only the one page that the saved layout held may appear.
            Assert.Equal(new[] { "Engines" }, (string[])onForm(() => Field<KryptonNavigator>(form, "tabControl1").Pages.Select(p => p.Text).ToArray()));
            // ClockVisibility set to Always must show the clock group outside edit mode.
            Assert.True((bool)onForm(() => Field<ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup>(form, "clockGroup").Visible));
            // The clock is wide enough for its time.
            Assert.True((bool)onForm(() => Field<ClockControl>(form, "clockControl1").Width >= 80));
            // Exit closes the window, and Main returns.
            onForm(() => { Field<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick(); return null; });
            // The posted Exit must lead to Main returning within the timeout, or the test fails.
            Assert.True(returned.WaitOne(Wait));
        }

        [Fact]
        public void NewGridPageIsSavedAndComesBackAfterRestart()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            DispatchController controller = new DispatchController(settings, NoLicense());
            // Subscribers are added before the window opens, so the group selector lists both of
            // their groups.
            AddSubscriber(controller, new User(7, "Engine 7"), "Fire");
            AddSubscriber(controller, new User(8, "Medic 8"), "EMS");
            FormThread window = Open(controller, settings);

            // New opens the group selector as a dialog, hence the posted click and the wait for
            // GroupSelectorForm.
            ClickMenu(window, "newToolStripMenuItem");
            GroupSelectorForm selector = window.WaitForForm<GroupSelectorForm>();
            window.Invoke(() =>
            {
                ComboBox groups = (ComboBox)selector.Controls.Find("groupComboBox", true)[0];
                // The selector lists exactly the two groups of the added subscribers, in the order
                // asserted.
                Assert.Equal(new object[] { "Fire", "EMS" }, groups.Items.Cast<object>().ToArray());
                groups.SelectedItem = "Fire";
                selector.Controls.Find("tabNameTextBox", true)[0].Text = "Engines";
                ((Button)selector.Controls.Find("kryptonButton1", true)[0]).PerformClick();
                // Invoke needs a value back, so lambdas that only act return 0.
                return 0;
            });
            // Polled, because the new page may appear only after the click has returned.
            Assert.True(FormThread.Until(() => PageNames(window).Contains("Engines"), Wait));
            // Apply in Layout Preferences keeps the page, which is not saved yet.
            SettingsEditor.SettingsEditorForm dialog = OpenSettings(window, "layoutToolStripMenuItem");
            // The dialog is waited on until disposed before the pages are read, so the check sees
            // the state after Apply.
            window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); return 0; });
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));
            Assert.Equal(new[] { "Engines" }, PageNames(window));
            // Invoked rather than posted, so the save has finished before the window closes.
            window.Invoke(() => { Field<ToolStripMenuItem>(window.Form, "saveToolStripMenuItem").PerformClick(); return 0; });
            window.Close();

            // Saving made the file the one that the console opens next.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY))
                Assert.Equal(settingsFile, key.GetValue("lastOpened"));
            // A fresh settings object reads the saved file back, so the second window shows only
            // what reached the disk.
            DispatchFileSettings saved = new DispatchFileSettings(settingsFile);
            saved.LoadSettings();
            DispatchController restarted = new DispatchController(saved, NoLicense());
            // The restarted controller is a separate object and gets the same two subscribers
            // again.
            AddSubscriber(restarted, new User(7, "Engine 7"), "Fire");
            AddSubscriber(restarted, new User(8, "Medic 8"), "EMS");
            FormThread again = Open(restarted, saved);
            Assert.Equal(new[] { "Engines" }, PageNames(again));
            // The page shows the subscribers of its group only.
            Assert.Equal(1, again.Invoke(() => Descendants(again.Form).OfType<GridButtonUserControl>().Count()));
        }

        /// <summary>
        /// Yields the control and then all of its descendants, depth first; callers wrap it in
        /// Invoke because it reads the child collections of live controls.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Descendants));
        }

        [Fact]
        public void WithoutLicenceFileOrKeyTheLicenceIsOff()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // A licence that held before: the window's first check finds no licence file and no
            // hardware key, and takes it away.
            DispatchController controller = new DispatchController(settings, new DispatchLicenseSettings("1234", false, 4, true, 10, true, true, true, 0, null));
            // The asserts read the licence straight after Open returns, relying on the window's
            // first check having run by the time it has loaded.
            Open(controller, settings);

            Assert.False(controller.GetLicense().GPSOption);
            Assert.Equal(0, controller.GetLicense().MaxConnections);
        }

        [Fact]
        public void MenusOpenTheirWindowsAndEditModeShowsItsButtons()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // EditModeOnly keeps the microphone group hidden until edit mode is switched on, which
            // the end of the test checks.
            settings.MicVolumeVisibility = ToolbarButtonVisibility.EditModeOnly;
            // History goes under root so that the Archive Viewer's RootPath can be compared with
            // it and the folder is removed with the rest.
            settings.settings.HistoryLogging.Path = Path.Combine(root, "history");
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);

            // The microphone dialog is modal, so the menu click is posted and the test waits for
            // the form.
            ClickMenu(window, "microphoneConfigurationToolStripMenuItem");
            ConfigMicrophoneForm microphone = window.WaitForForm<ConfigMicrophoneForm>();
            Assert.NotNull(microphone);
            window.Invoke(() => { microphone.Close(); return 0; });

            // The support pages cannot be fetched here; the window opens with its fixed links.
            ClickMenu(window, "technicalSupportToolStripMenuItem");
            TechnicalSupportForm support = window.WaitForForm<TechnicalSupportForm>();
            Assert.NotNull(support);
            // A control with the text Operators Manual and a string Tag must be present among the
            // window's fixed links.
            Assert.True(window.Invoke(() => Descendants(support).Any(c => c.Text == "Operators Manual" && c.Tag is string)));
            window.Invoke(() => { support.Close(); return 0; });

            // View Activity: the Archive Viewer on the console's history, behind its own licence
            // check, which finds no licence file here.
            window.Form.BeginInvoke(new Action(() => typeof(TurboVUi_Dispatch).GetMethod("kryptonRibbonGroupButton3_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { null, EventArgs.Empty })));
            // The View Activity handler was posted, because the viewer it opens shows a licence
            // message box; the test waits for the viewer before answering that box.
            global::DatabaseViewer.DatabaseViewerForm viewer = window.WaitForForm<global::DatabaseViewer.DatabaseViewerForm>();
            Assert.Equal(settings.settings.HistoryLogging.Path, window.Invoke(() => viewer.DatabaseManager.RootPath));
            // The missing-licence box is dismissed first; Yes to the viewer's Exit question then
            // closes the viewer, which is polled for next.
            Assert.True(window.CloseMessageBox("Missing License", Wait));
            Assert.True(window.Answer("Exit", "Yes", Wait));
            Assert.True(FormThread.Until(() => window.Invoke(() => viewer.IsDisposed), Wait));
            // The viewer's database manager is disposed by the test once the viewer is gone.
            viewer.DatabaseManager.Dispose();

            // Reads the group's Visible on the window's thread each time it is called, so the two
            // checks see the state before and after the switch.
            Func<bool> micShown = () => window.Invoke(() => Field<ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup>(window.Form, "MicRibbonGroup").Visible);
            Assert.False(micShown());
            // Invoked rather than posted, because switching edit mode opens no dialog and the next
            // read must see its effect.
            window.Invoke(() => { Field<ToolStripMenuItem>(window.Form, "editModeToolStripMenuItem").PerformClick(); return 0; });
            Assert.True(micShown());
        }

        [Fact]
        public void WithoutLicenceManageGatewaysKeepsTheGatewayButDoesNotConnectIt()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            using (Tests.SelvoRix.GatewayStandIn gateway = new Tests.SelvoRix.GatewayStandIn("--password secret", Tests.SelvoRix.GatewayConnectionTests.Subscribers))
            {
                FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
                ClickMenu(window, "manageGatewaysToolStripMenuItem");
                ManageGatewaysForm manage = window.WaitForForm<ManageGatewaysForm>();
                // Add opens AddGatewayForm as a dialog, so the click is posted like the menu
                // clicks.
                window.Form.BeginInvoke(new Action(() => ((Button)manage.Controls.Find("addButton", true)[0]).PerformClick()));
                AddGatewayForm dialog = window.WaitForForm<AddGatewayForm>();
                window.Invoke(() =>
                {
                    // Address and password are set through the dialog's properties rather than
                    // through its text boxes.
                    dialog.Address = new ObleRoClientConnectionDefinition(gateway.Address);
                    dialog.Password = "secret";
                    ((Button)dialog.Controls.Find("addButton", true)[0]).PerformClick();
                    return 0;
                });

                // The gateway is in the layout; the licence leaves it no connection.
                Assert.True(FormThread.Until(() => settings.gateways?.Count == 1, Wait));
                XPTable.Models.Table table = window.Invoke(() => (XPTable.Models.Table)manage.Controls.Find("table1", true)[0]);
                // Column 4 of the gateway table holds the status text; the one row must show the
                // licence refusal.
                Assert.True(FormThread.Until(() => window.Invoke(() => table.TableModel.Rows.Count == 1 && table.TableModel.Rows[0].Cells[4].Text == "Not enough licenses"), Wait));
                Assert.False(gateway.Logged(l => l.Contains("login"), 2));
                window.Invoke(() => { manage.Close(); return 0; });
            }
        }

        /// <summary>
        /// Presses and releases the button with the mouse later in the form's turn, so that a
        /// message box it opens does not hold the test.
        /// </summary>
        private static void Press(FormThread window, Control button)
        {
            // Left button, a single click, at pixel (5, 5) inside the button; the same arguments
            // serve for both press and release.
            MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            window.Form.BeginInvoke(new Action(() =>
            {
                // OnMouseDown and OnMouseUp are protected on Control, so they are invoked by
                // reflection to reach the button's mouse handling without a real pointer.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { left });
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { left });
            }));
        }

        [Fact]
        public void CustomButtonsRunTheActionsOfTheSettings()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // A unique text lets the log check match only this run's report.
            string details = "radio silent " + Guid.NewGuid();
            // UID 5 is the id that the Problem toolbar button names in its ActionId.
            ActionControlSettings report = new ActionControlSettings { UID = 5, Name = "Report", Function = WizardControlFunction.ReportProblem };
            report.ReportProblemSettings.ReportProblemFunction = WizardReportProblemFunctionEnum.StaticText;
            report.ReportProblemSettings.StaticText = details;
            // The report is appended to the existing actions, keeping the ones the other buttons
            // point to with ids 1, 3 and 4.
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { report }).ToArray();
            settings.ToolbarButtons = new[]
            {
                new ToolbarButtonConfig { Name = "Problem", ActionId = 5 },
                // A call, which the licence's voice option allows.
                new ToolbarButtonConfig { Name = "Call", ActionId = 1 },
                new ToolbarButtonConfig { Name = "Emergency", ActionId = 4 },
                new ToolbarButtonConfig { Name = "Calls", IsButtonGroup = true, ChildButtons = new[] { new ToolbarButtonConfig { Name = "Text group 10", ActionId = 3 } } },
            };
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            // The emergency button stands in the emergency group.
            Assert.True(window.Invoke(() => Field<ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup>(window.Form, "customButtonRibbonGroup").Visible
                && Field<ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple>(window.Form, "emergencyTriple").Items.Count == 1));
            // Finds the first button-like control with the given text anywhere in the window;
            // First throws when there is none, which fails the test.
            Func<string, Control> button = text => window.Invoke(() => Descendants(window.Form).First(c => c is ButtonBase && c.Text == text));
            Assert.NotNull(button("Text group 10"));
            // Under NoLicense the voice option is off, so the Call button is left out of the
            // toolbar.
            Assert.False(window.Invoke(() => Descendants(window.Form).Any(c => c is ButtonBase && c.Text == "Call")));

            // The report goes to the log at once.
            Press(window, button("Problem"));
            // The report shows a box titled Report Problem; OK dismisses it before the log is
            // read.
            Assert.True(window.Answer("Report Problem", "OK", Wait));
            // Flushes buffered log writes so that log.txt holds the report when it is read.
            FileLogLib.FileLog.FlushAllFiles();
            Assert.Contains("Problem details: " + details, File.ReadAllText(Path.Combine(FileLogLib.FileLog.LogDirectory, "log.txt")));

            // The emergency asks first; no gateway is connected, so no channel takes it.
            Press(window, button("Emergency"));
            // Yes confirms the emergency; the Action box that follows reports the outcome and OK
            // closes it.
            Assert.True(window.Answer("Send Emergency on all channels", "Yes", Wait));
            Assert.True(window.Answer("Action", "OK", Wait));
        }

        [Fact]
        public void GPSTrackingStartsWithTheFencesOfTheSettings()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // A square fence spanning latitudes 39.10 to 39.12 and longitudes -84.52 to -84.50.
            GeoFenceData depot = new GeoFenceData("Depot", System.Drawing.Color.Red, new[]
            {
                new PointDoubleData(39.10, -84.52), new PointDoubleData(39.10, -84.50),
                new PointDoubleData(39.12, -84.50), new PointDoubleData(39.12, -84.52)
            }) { isAreaName = true };
            // One condition of type HIT_TEST with INSIDE, so it is met when a subscriber is inside
            // the square.
            depot.FenceConditionData = new List<FenceConditionFileSettings> { new FenceConditionFileSettings(0, new User[0], null, FenceType.HIT_TEST, HitTestType.INSIDE) };
            settings.gpsSettings.geoFences = new[] { depot };
            DispatchController controller = new DispatchController(settings, NoLicense());
            FormThread window = Open(controller, settings);

            // A place inside an area-name fence is called by the fence's name.
            global::GPSHandler.DefaultGPSControl gps = (global::GPSHandler.DefaultGPSControl)controller.GPSController;
            // 39.11, -84.51 lies inside the square (39.10 to 39.12, -84.52 to -84.50), so the City
            // comes back as the fence name.
            Assert.Equal("Depot", gps.Geocoder.LocationToAddress(global::GPSHandler.GeocodeAccuracyHint.Fast, new global::GPSHandler.Location(39.11, -84.51)).City);

            // A met fence condition is listed, by its generated name, until it is finished.
            User car = new User(101, "Car 1") { isMototrboRadio = true };
            DateTime start = DateTime.UtcNow;
            Func<string[]> rows = () => window.Invoke(() => ((System.Windows.Forms.ListBox)Field<FenceConditionDockingPanel>(window.Form, "fenceConditionDockingPanel").Controls.Find("conditionList", true)[0]).Items.Cast<string>().ToArray());
            // The first fix, at latitude 39.00, is south of the fence and gives a starting point
            // outside it.
            gps.UpdateUserLocation(car, start, 39.00f, -84.51f, 30, true);
            // Thirty seconds later the car is at 39.11, inside the square, which meets the INSIDE
            // condition.
            gps.UpdateUserLocation(car, start.AddSeconds(30), 39.11f, -84.51f, 30, true);
            // The list changes on the window's thread, so it is polled.
            Assert.True(FormThread.Until(() => rows().Length == 1, Wait));
            // The row ends with the fence name, the hit type and the user name; only its end is
            // compared.
            Assert.EndsWith("Depot: Inside  Car 1", rows()[0]);
            // Going back to 39.00, outside, finishes the condition and its row is removed.
            gps.UpdateUserLocation(car, start.AddSeconds(60), 39.00f, -84.51f, 30, true);
            Assert.True(FormThread.Until(() => rows().Length == 0, Wait));
        }

        [Fact]
        public void ANewGPSControlStartsFromTheLastPlacesOfTheLicensedSubscribers()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // GPS licensing covers ids 100 to 109, so car 101 is inside the range and truck 200 is
            // not.
            settings.gpsSettings.LicenseSubscribers = new[] { new SubscriberRangeSettings { min = 100, max = 109 } };
            DispatchController controller = new DispatchController(settings, new DispatchLicenseSettings("1234", false, 4, false, 10, false, false, false, 0, null));
            User car = new User(101, "Car 1") { isMototrboRadio = true };
            User truck = new User(200, "Truck 2") { isMototrboRadio = true };
            foreach (User user in new[] { car, truck })
            {
                DispatchSubscriberStatus status = AddSubscriber(controller, user, "Fire");
                // Both subscribers get a recent time and the same position, so only the licence
                // range tells them apart.
                status.LastUpdated = DateTime.UtcNow;
                status.Latitude = 39.11f;
                status.Longitude = -84.51f;
            }
            // The tracker is built by hand on the controller's user list, with NullReverseGeocoder
            // and root as its folder, instead of through a window.
            global::GPSHandler.DefaultGPSControl gps = new global::GPSHandler.DefaultGPSControl(settings.gpsSettings, controller.DispatchUserList, new global::GPSHandler.NullReverseGeocoder(), root);
            controller.GPSController = gps;

            // No window owns this controller, so it is registered for Dispose directly.
            controllers.Add(controller);

            // Only subscribers in the licensed range get a GPS user: car 101 does, truck 200 does
            // not.
            controller.UpdateAllLicensedGpsUsers();
            Assert.NotNull(gps.GetGPSUserFor(car));
            Assert.Null(gps.GetGPSUserFor(truck));
        }
    }
}
