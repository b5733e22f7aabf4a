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
                DispatchLicenseSettings licence = new DispatchLicenseSettings("1234", false, 1, false, 5, false, true, true, 0, null);
                DispatchController controller = new DispatchController(settings, licence);
                controllers.Add(controller);
                FormThread window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                window.WaitLoaded();
                SettingsEditorForm dialog = (SettingsEditorForm)window.Form;

                // Subscriber 101 is licensed for GPS.
                Control licensing = ShowNode(window, dialog, "Subscriber Licensing");
                window.Form.BeginInvoke(new Action(() => ((Button)licensing.Controls.Find("btnAdd", true)[0]).PerformClick()));
                Form range = window.WaitForForm<global::SelvoRix.GPSSubscriberControls.SubscriberRangeEditorForm>();
                window.Invoke(() =>
                {
                    ((NumericUpDown)range.Controls.Find("spnFromID", true)[0]).Value = 101;
                    ((NumericUpDown)range.Controls.Find("spnToID", true)[0]).Value = 101;
                    ((Button)range.Controls.Find("btnOK", true)[0]).PerformClick();
                    return 0;
                });
                Assert.True(FormThread.Until(() => window.Invoke(() => range.IsDisposed || !range.Visible), Wait));

                ShowNode(window, dialog, "View Presets");
                RunMenuItem(window, dialog, "Add View Preset");
                ShowNode(window, dialog, "Geo-fences");
                RunMenuItem(window, dialog, "Add Polygon");
                Control fence = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() =>
                {
                    fence.Controls.Find("name", true)[0].Text = "Depot";
                    fence.Controls.Find("corners", true)[0].Text = "39.10, -84.52\n39.10, -84.50\n39.12, -84.50\n39.12, -84.52";
                    return 0;
                });
                Assert.Equal("Depot", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
                // Its context menu's New fence condition; the condition's page shows it as entering.
                window.Invoke(() => { Editor(dialog).SelectedTreeNode.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "New fence condition").PerformClick(); return 0; });
                Control condition = window.Invoke(() =>
                {
                    Editor(dialog).SelectedTreeNode = (SettingsEditor.SettingsTreeNode)Editor(dialog).SelectedTreeNode.Nodes[0];
                    return Editor(dialog).SelectedTreeNode.GetSettingsControl();
                });
                // Met as soon as the subscriber is inside.
                window.Invoke(() => ((NumericUpDown)condition.Controls.Find("spnTimeInState", true)[0]).Value = 0);
                // A route fence along a road, with a condition on it too.
                ShowNode(window, dialog, "Geo-fences");
                RunMenuItem(window, dialog, "Add Route");
                Control route = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() =>
                {
                    route.Controls.Find("name", true)[0].Text = "Main Street";
                    route.Controls.Find("waypoints", true)[0].Text = "39.30, -84.52\n39.30, -84.40";
                    return 0;
                });
                Assert.Equal("Main Street", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
                window.Invoke(() => { Editor(dialog).SelectedTreeNode.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "New Condition").PerformClick(); return 0; });
                Control onRoute = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() => ((NumericUpDown)onRoute.Controls.Find("spnTimeInState", true)[0]).Value = 0);
                window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); dialog.Close(); return 0; });
                Assert.True(window.WaitClosed(Wait));

                settings.LoadSettings(dialog.DispatchFileSettings);
                Assert.Single(settings.gpsSettings.presets);
                Assert.Equal(HitTestType.INSIDE, settings.gpsSettings.GeoFenceData.First().fenceConditionData.Single().HitTest);

                // The console's GPS tracking on the new settings, as Apply sets it up.
                controller.GPSController = new DefaultGPSControl(settings.gpsSettings, controller.DispatchUserList, new NullReverseGeocoder(), root);
                List<string> met = new List<string>();
                controller.OnGeofenceConditionMet += state => { lock (met) met.Add(state.FenceLogic.Fence.Name + " " + state.Users[0].id); };
                Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().Any(s => s.User.id == 101 && s.IsAvailable), Wait));
                gateway.Type("gps | 101 | 39.00 | -84.51 | 30");
                gateway.Type("gps | 101 | 39.11 | -84.51 | 30");
                Assert.True(FormThread.Until(() => { lock (met) return met.Contains("Depot 101"); }, Wait));
                gateway.Type("gps | 101 | 39.301 | -84.45 | 30");
                Assert.True(FormThread.Until(() => { lock (met) return met.Contains("Main Street 101"); }, Wait));
            }
        }

    }
}
