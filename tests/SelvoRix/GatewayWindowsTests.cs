/*
 * Drives the console's gateway windows on FormThread UI threads against a GatewayStandIn process
 * named Station 1 with the password secret. The windows use GatewayConnectionTests' subscriber
 * lines and a two-gateway licence. Show binds the UIHandler synchronization context on each new UI
 * thread before the form is created, records the window and waits until it loads. Buttons that
 * open modal windows are clicked through BeginInvoke, so the test thread can go on to find and
 * answer the dialog or message box. Dispose closes every window first, then disposes controllers
 * ahead of processes, then deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using global::SelvoRix;
using global::SelvoRix.TabPages;
using global::SelvoRix.UserListDockingPanel;
using Shared;
using TurboVUi;
using XPTable.Models;
using Xunit;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The gateway dialog, Manage Gateways, a grid page and the subscriber list against the
    /// gateway stand-in, behind the licence: the windows are made with a controller that holds a
    /// licence object of the test's own.
    /// </summary>
    public class GatewayWindowsTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Each test instance gets its own folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "gateway-windows-" + Guid.NewGuid().ToString("N"));
        private readonly List<IDisposable> started = new List<IDisposable>();
        /// <summary>
        /// Dispose closes these before anything in started is disposed.
        /// </summary>
        private readonly List<FormThread> windows = new List<FormThread>();

        public GatewayWindowsTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            windows.ForEach(w => w.Close());
            started.ForEach(d => d.Dispose());
            Directory.Delete(root, true);
        }

        private GatewayStandIn StandIn(params string[] lines)
        {
            // Every process takes the same password and name; the dialog test passes "wrong" to
            // have the login rejected.
            GatewayStandIn standIn = new GatewayStandIn("--password secret --name \"Station 1\"", lines);
            started.Add(standIn);
            return standIn;
        }

        private DispatchController Controller(DispatchFileSettings settings)
        {
            DispatchController controller = new DispatchController(settings, GatewayConnectionTests.Licence(2));
            // Inserted first so controllers are disposed before the processes they connect to.
            started.Insert(0, controller);
            return controller;
        }

        private FormThread Show(Func<Form> create)
        {
            FormThread window = FormThread.Start(() =>
            {
                // Runs on the form's own UI thread before create, so UIHandler is bound to the
                // thread that owns the form.
                UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
                return create();
            });
            windows.Add(window);
            window.WaitLoaded();
            return window;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and takes the first match; no match throws on the index.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Fills the gateway dialog's fields.
        /// </summary>
        private static void Fill(FormThread window, AddGatewayForm dialog, string address, int port, string password)
        {
            // The 0 is returned only because Invoke needs a result.
            window.Invoke(() =>
            {
                Find<TextBox>(dialog, "gatewayTxt").Text = address;
                Find<NumericUpDown>(dialog, "portNumber").Value = port;
                Find<TextBox>(dialog, "passwordTxt").Text = password;
                return 0;
            });
        }

        [Fact]
        public void TheGatewayDialogsTestSaysWhetherTheGatewayTakesTheLogin()
        {
            GatewayStandIn gateway = StandIn(GatewayConnectionTests.Subscribers);
            FormThread window = Show(() => new AddGatewayForm());
            AddGatewayForm dialog = (AddGatewayForm)window.Form;
            Func<string> status = () => window.Invoke(() => Find<Control>(dialog, "statusLabel").Text);
            // BeginInvoke returns without waiting for the click handler, so the test thread can
            // poll the status label or close a message box the handler shows.
            Action test = () => window.Form.BeginInvoke(new Action(() => Find<Button>(dialog, "testButton").PerformClick()));

            Fill(window, dialog, "127.0.0.1", gateway.Port, "secret");
            test();
            Assert.True(FormThread.Until(() => status() == "Connection successful", Wait));
            // The probe goes once the answer is there.
            Assert.True(gateway.Logged(l => l.Contains("(Test) login: ACCEPTED")));
            Assert.True(gateway.Logged(l => l.EndsWith(" left")));

            Fill(window, dialog, "127.0.0.1", gateway.Port, "wrong");
            test();
            Assert.True(FormThread.Until(() => status() == "Invalid password.", Wait));

            // After Stop nothing listens on that port, so the same fields now fail to connect.
            gateway.Stop();
            test();
            Assert.True(FormThread.Until(() => status() == "Cannot connect to server.", Wait));

            // An address that is none is not tried.
            Fill(window, dialog, "not an address", gateway.Port, "secret");
            test();
            Assert.True(window.CloseMessageBox("", Wait));
        }

        /// <summary>
        /// Returns the cell texts of one row; ElementAtOrDefault gives null past the last row,
        /// which the remove step uses to see the table empty.
        /// </summary>
        private static string[] Row(FormThread window, DevicesListBox table, int index)
        {
            return window.Invoke(() => Find<Table>(table, "table1").TableModel.Rows.Cast<Row>().Select(r => r.Cells.Cast<Cell>().Select(c => c.Text).ToArray()).ElementAtOrDefault(index));
        }

        [Fact]
        public void ManageGatewaysAddsEditsAndRemovesTheLayoutsGatewaysAndTheConnectionsFollow()
        {
            GatewayStandIn gateway = StandIn(GatewayConnectionTests.Subscribers);
            DispatchFileSettings settings = new DispatchFileSettings(Path.Combine(root, "Dispatch.settings"));
            DispatchController controller = Controller(settings);
            FormThread window = Show(() => new ManageGatewaysForm(controller, settings));
            DevicesListBox table = window.Invoke(() => Find<DevicesListBox>(window.Form, "devicesListBox"));

            // Add: the gateway joins the layout and is connected.
            window.Form.BeginInvoke(new Action(() => Find<Button>(window.Form, "addButton").PerformClick()));
            AddGatewayForm dialog = window.WaitForForm<AddGatewayForm>();
            Fill(window, dialog, "127.0.0.1", gateway.Port, "secret");
            window.Invoke(() => { Find<Button>(dialog, "addButton").PerformClick(); return 0; });
            // The ?. handles the list being null before the first add.
            Assert.True(FormThread.Until(() => settings.gateways?.Count == 1, Wait));
            Assert.Equal(gateway.Address, settings.gateways[0].address);
            // Cell 4 is the status; "(Pri)" means the primary address answered.
            Assert.True(FormThread.Until(() => Row(window, table, 0)?[4] == "Connected (Pri) - 1.0.0", Wait));
            // Skip(2).Take(5) keeps cells 2 to 6, and the Where drops the third of those, cell 4,
            // the status already checked; that leaves address, name, "Auto" and the version.
            Assert.Equal(new[] { gateway.Address, "Station 1", "Auto", "R02.10.00" }, Row(window, table, 0).Skip(2).Take(5).Where((c, i) => i != 2));
            Assert.Equal(4, controller.DispatchUserList.GetAllUserStatuses().Count(s => s.IsAvailable));

            // The play box of the row mutes the gateway in the layout.
            window.Invoke(() => { Find<Table>(table, "table1").TableModel.Rows[0].Cells[9].Checked = false; return 0; });
            Assert.True(settings.gateways[0].properties.radioMute);

            // Edit: the changed gateway takes the old one's place, with its properties.
            window.Invoke(() => { table.SelectedClientStatus = table.GetAllGatewayStatus()[0]; return 0; });
            window.Form.BeginInvoke(new Action(() => Find<Button>(window.Form, "editButton").PerformClick()));
            dialog = window.WaitForForm<AddGatewayForm>();
            Assert.Equal("127.0.0.1", window.Invoke(() => Find<TextBox>(dialog, "gatewayTxt").Text));
            // The 500 set here appears both in the settings and as a 500 ms TransmitDelay on the
            // controller's holder.
            window.Invoke(() => { Find<NumericUpDown>(dialog, "transmitDelay").Value = 500; Find<Button>(dialog, "addButton").PerformClick(); return 0; });
            Assert.True(FormThread.Until(() => settings.gateways[0].transmitDelay == 500, Wait));
            // radioMute survives the edit, showing the new entry carries the old properties.
            Assert.True(settings.gateways[0].properties.radioMute);
            Assert.Equal(TimeSpan.FromMilliseconds(500), controller.GetAllClientHolders().Single().TransmitDelay);

            // Saved and opened again, as after a restart, the layout connects its gateway.
            settings.SaveSettings();
            // A new settings object is read back from the saved file, as after a restart, and gets
            // its own controller.
            DispatchFileSettings saved = new DispatchFileSettings(settings.GetFilename());
            saved.LoadSettings();
            DispatchController restarted = Controller(saved);
            Assert.True(FormThread.Until(() => restarted.GetAllClients().Single().IsConnected(), Wait));

            // Remove asks first; the gateway leaves the layout and its subscribers are unavailable.
            window.Invoke(() => { table.SelectedClientStatus = table.GetAllGatewayStatus()[0]; return 0; });
            window.Form.BeginInvoke(new Action(() => Find<Button>(window.Form, "removeButton").PerformClick()));
            // Remove shows a confirmation box, which is answered Yes.
            Assert.True(window.Answer("Remove Gateway", "Yes", Wait));
            Assert.True(FormThread.Until(() => settings.gateways.Count == 0 && Row(window, table, 0) == null, Wait));
            // This is the first controller, which connected the removed gateway.
            Assert.True(controller.DispatchUserList.GetAllUserStatuses().All(s => !s.IsAvailable));
        }

        [Fact]
        public void AGridPageAndTheSubscriberListShowWhatTheGatewayReports()
        {
            GatewayStandIn gateway = StandIn(GatewayConnectionTests.Subscribers);
            DispatchFileSettings settings = new DispatchFileSettings(Path.Combine(root, "Dispatch.settings"));
            // The gateway is already in the settings, so the controller connects it without the
            // Manage window.
            settings.gateways = new List<GatewayConnectionSettings> { GatewayConnectionTests.Gateway(gateway.Address, "secret") };
            DispatchController controller = Controller(settings);
            FormThread window = Show(() =>
            {
                Form form = new Form();
                DispatchGridTab tab = new DispatchGridTab(controller) { Name = "grid", Dock = DockStyle.Fill };
                // This grid page shows the subscribers of contact group Fire only.
                TabPageSettings page = new TabPageSettings { name = "Engines", pageType = TabPageType.SubscriberGRID };
                page.gridPageSettings.contactGroup = "Fire";
                tab.SetSettings(page);
                form.Controls.Add(tab);
                TurboVUiGroupListView list = new TurboVUiGroupListView(controller.DispatchUserList) { Name = "list", Dock = DockStyle.Left, Width = 250 };
                form.Controls.Add(list);
                // As the console does: what came before the list was made is shown once it is.
                form.Load += (s, e) => list.ReloadList();
                return form;
            });
            // Texts of every push-to-talk button under the grid, in control order.
            Func<string[]> buttons = () => window.Invoke(() => Find<Control>(window.Form, "grid").Controls.Find("pttKryptonButton", true).Select(b => b.Text).ToArray());

            // The buttons of the page's contact group come as the gateway reports them.
            Assert.True(FormThread.Until(() => buttons().SequenceEqual(new[] { "Fire Dispatch", "Engine 1", "Engine 2" }), Wait));
            gateway.Type("subscriber | 103 | Engine 3 | Fire | radio");
            Assert.True(FormThread.Until(() => buttons().Contains("Engine 3"), Wait));

            // The subscriber list: a page for each contact group after All.
            TurboVUiGroupListView view = window.Invoke(() => Find<TurboVUiGroupListView>(window.Form, "list"));
            // The groups are All first, then each contact group.
            Assert.True(FormThread.Until(() => window.Invoke(() => view.GetAllGroups().Select(g => g.Name).ToArray()).SequenceEqual(new[] { "All", "Fire", "EMS" }), Wait));
            Assert.True(FormThread.Until(() => window.Invoke(() => view.GetGroupByName("EMS").SubscriberListView.Items.Cast<SubscriberItem>().Select(i => i.User.name).SequenceEqual(new[] { "Medic 1" })), Wait));
            // The navigator also has a Search page in front of All.
            Assert.Equal(new[] { "Search", "All", "Fire", "EMS" }, window.Invoke(() => view.Controls.OfType<KryptonNavigator>().Single().Pages.Select(p => p.Text).ToArray()));

            // The gateway goes: its subscribers' buttons and rows show them unavailable.
            gateway.Stop();
            // Image == compares references, so the buttons must hold the very instance GetImage
            // returns.
            Image unavailable = CommonImages.GetImage(CommonImageEnum.UnavailableUser, 20);
            // Fire Dispatch, the talkgroup, is left out of the image check.
            Assert.True(FormThread.Until(() => window.Invoke(() => Find<Control>(window.Form, "grid").Controls.Find("pttKryptonButton", true).Cast<KryptonButton>().All(b => b.Text == "Fire Dispatch" || b.Values.Image == unavailable)), Wait));
            // The lookup key needs only the id and isMototrboRadio; the test takes 1 as the
            // unavailable value.
            Assert.True(FormThread.Until(() => window.Invoke(() => view.GetSubscriberItem(new User(101, "") { isMototrboRadio = true }).Availability) == 1, Wait));
        }
    }
}
