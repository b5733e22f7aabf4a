using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelvoRix;
using SelvoRix.Config_Wizard.Forms;
using SettingsEditor;
using Xunit;

namespace Tests.EvraTo
{
    /// <summary>
    /// The settings dialog's Actions page and its wizard, the toolbar buttons and the hot keys.
    /// </summary>
    public partial class DispatchConsoleTests
    {
        /// <summary>
        /// The wizard's page that shows now.
        /// </summary>
        private static Control WizardPage(FormThread window, ActionWizardForm wizard)
        {
            // The current page is taken as the first child of the panel named pagePanel, found at
            // any depth in the wizard.
            return window.Invoke(() => wizard.Controls.Find("pagePanel", true)[0].Controls[0]);
        }

        /// <summary>
        /// Presses the button, and says whether it was on.
        /// </summary>
        private static bool Press(FormThread window, Form form, string button)
        {
            // Enabled is read before the click because a disabled button raises no Click from
            // PerformClick, so a false result means the press did nothing.
            return window.Invoke(() =>
            {
                Button found = (Button)form.Controls.Find(button, true)[0];
                bool enabled = found.Enabled;
                found.PerformClick();
                return enabled;
            });
        }

        [Fact]
        public void TheActionWizardMakesAndEditsATextActionThatAToolbarButtonSendsToTheGateway()
        {
            using (Tests.SelvoRix.GatewayStandIn gateway = new Tests.SelvoRix.GatewayStandIn("", Tests.SelvoRix.GatewayConnectionTests.Subscribers))
            {
                DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
                settings.gateways = new List<GatewayConnectionSettings> { Tests.SelvoRix.GatewayConnectionTests.Gateway(gateway.Address, "") };
                // A call button, which a licence without the voice option keeps out of the tree.
                settings.ToolbarButtons = new[] { new ToolbarButtonConfig { Name = "Call", ActionId = 1 } };
                DispatchLicenseSettings licence = new DispatchLicenseSettings("1234", false, 1, false, 0, false, false, true, 0, null);
                DispatchController controller = new DispatchController(settings, licence);
                controllers.Add(controller);
                FormThread window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                window.WaitLoaded();
                SettingsEditorForm dialog = (SettingsEditorForm)window.Form;

                Control actions = ShowNode(window, dialog, "Actions");
                // Posting the click with BeginInvoke leaves the test thread free to wait for the
                // wizard form instead of sitting inside the click.
                window.Form.BeginInvoke(new Action(() => Find<Button>(actions, b => b.Text == "New...").PerformClick()));
                ActionWizardForm wizard = window.WaitForForm<ActionWizardForm>();
                // Next stays off until the page is complete.
                Assert.False(window.Invoke(() => wizard.Controls.Find("nextButton", true)[0].Enabled));
                Control function = WizardPage(window, wizard);
                window.Invoke(() => Find<TextBox>(function, t => true).Text = "Page Engine 1");
                Assert.False(window.Invoke(() => wizard.Controls.Find("nextButton", true)[0].Enabled));
                window.Invoke(() => Find<ComboBox>(function, c => true).SelectedItem = WizardControlFunction.TextMessage);
                // True proves Next turned on only once both the name and the function were set.
                Assert.True(Press(window, wizard, "nextButton"));
                // The subscriber: radio 101.
                Control user = WizardPage(window, wizard);
                // Subscriber 101 is the one the test later waits for in the user list and finds in
                // the gateway's log line.
                window.Invoke(() => ((NumericUpDown)user.Controls.Find("id", true)[0]).Value = 101);
                Assert.True(Press(window, wizard, "nextButton"));
                // Use the Channel(s) below, with the gateway ticked.
                Control gateways = WizardPage(window, wizard);
                window.Invoke(() =>
                {
                    ((RadioButton)gateways.Controls.Find("setChannelsOption", true)[0]).Checked = true;
                    // Ticks every client of the controller, here the single gateway given to the
                    // settings; the lambda returns 0 only so it fits window.Invoke, which returns
                    // a result.
                    Find<DevicesListBox>(gateways, l => true).SelectedClients = controller.GetAllClients();
                    return 0;
                });
                Assert.True(Press(window, wizard, "nextButton"));
                Control text = WizardPage(window, wizard);
                window.Invoke(() => Find<ComboBox>(text, c => true).SelectedItem = WizardTextFunctionEnum.StaticText);
                // A static text needs its text.
                Assert.False(window.Invoke(() => wizard.Controls.Find("finishButton", true)[0].Enabled));
                // The enabled text box is the one the static text choice turns on.
                window.Invoke(() => Find<TextBox>(text, t => t.Enabled).Text = "Meet at the depot");
                Assert.True(Press(window, wizard, "finishButton"));
                // Finish disposes the wizard, and the test waits for that before it opens the next
                // one.
                Assert.True(FormThread.Until(() => window.Invoke(() => wizard.IsDisposed), Wait));

                // Edit it: the wizard runs on a copy, which Finish puts in its place.
                window.Form.BeginInvoke(new Action(() => Find<Button>(actions, b => b.Text == "Edit...").PerformClick()));
                wizard = window.WaitForForm<ActionWizardForm>();
                // Two presses pass the function and subscriber pages unchanged to reach the
                // gateway page.
                for (int page = 0; page < 2; page++)
                    Assert.True(Press(window, wizard, "nextButton"));
                Control ticked = WizardPage(window, wizard);
                // The ticked clients come back as they were saved, so the copy the wizard edits
                // starts from the stored action.
                Assert.Equal(controller.GetAllClients(), window.Invoke(() => Find<DevicesListBox>(ticked, l => true).SelectedClients));
                Assert.True(Press(window, wizard, "nextButton"));
                Control edited = WizardPage(window, wizard);
                window.Invoke(() => Find<TextBox>(edited, t => t.Enabled).Text = "Meet at the gate");
                Assert.True(Press(window, wizard, "finishButton"));
                Assert.True(FormThread.Until(() => window.Invoke(() => wizard.IsDisposed), Wait));

                ShowNode(window, dialog, "Toolbar Buttons");
                Assert.Equal("New Button", RunMenuItem(window, dialog, "New Button"));
                Assert.Equal("Depot", EditLabel(window, dialog, "Depot"));
                Control button = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                // Index ActionList.Length + 1 is taken as the action the wizard made, the last in
                // the list; the ActionId assertion below checks that choice.
                window.Invoke(() => Find<ComboBox>(button, c => true).SelectedIndex = settings.Actions.ActionList.Length + 1);
                window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); dialog.Close(); return 0; });
                // Save then Close on the dialog ends its form, and WaitClosed waits for that
                // within the test's time limit.
                Assert.True(window.WaitClosed(Wait));

                // Apply puts the dialog's copy into the settings, as the console does.
                settings.LoadSettings(dialog.DispatchFileSettings);
                // The wizard's action is the last one in the list, so its UID is what the new
                // toolbar button must point at.
                ActionControlSettings made = settings.Actions.ActionList.Last();
                // The new button comes before the existing Call button.
                Assert.Equal(new[] { "Depot", "Call" }, settings.ToolbarButtons.Select(b => b.Name));
                Assert.Equal(made.UID, settings.ToolbarButtons[0].ActionId);
                // The text is addressed to subscriber 101, so the action is run only once the
                // controller's user list has that user.
                Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().Any(s => s.User.id == 101), Wait));
                // MouseUp runs the action as a release of its toolbar button would.
                controller.GetAction(settings.ToolbarButtons[0].ActionId).MouseUp();
                // The logged line carries the edited text, not the first one, so Finish on the
                // edit replaced the action.
                Assert.True(gateway.Logged(l => l.EndsWith(": TEXT 101 1 Meet at the gate")));
            }
        }

        [Fact]
        public void AHotKeyRunsItsActionWhileTheConsoleHasTheFocus()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            ActionControlSettings report = new ActionControlSettings { UID = 9, Name = "Report trouble", Function = WizardControlFunction.ReportProblem };
            report.ReportProblemSettings.ReportProblemFunction = WizardReportProblemFunctionEnum.StaticText;
            report.ReportProblemSettings.StaticText = "Radio keeps dropping";
            // The report action goes to the end of the list, which the hot key's combo index below
            // relies on.
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { report }).ToArray();
            // Every combination that a new hot key is given from is taken.
            foreach (bool[] modifiers in new[] { new[] { false, false, false }, new[] { true, false, false }, new[] { true, true, false }, new[] { true, true, true } })
                for (Keys key = Keys.F13; key <= Keys.F24; key++)
                    settings.HotkeyFileSettings.AddHotkey(new HotkeyConfig(key, modifiers[0], modifiers[1], modifiers[2], 0));
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            SettingsEditorForm dialog = OpenSettings(window, "layoutToolStripMenuItem");
            // The console hands the dialog its USB devices: none is attached here.
            Assert.Equal("<No devices found>", window.Invoke(() => AllNodes(Editor(dialog).Nodes).Single(n => n.Text == "USB Devices").Nodes.Cast<TreeNode>().Single().Text));

            ShowNode(window, dialog, "Hot Keys");
            window.Form.BeginInvoke(new Action(() => Descendants(Editor(dialog)).OfType<Button>().First(b => b.Text == "Add HotKey").PerformClick()));
            Assert.True(window.Answer("", "OK", Wait));
            // Four modifier sets times the twelve keys F13 to F24 make 48 nodes, so after the box
            // was answered no hot key was added.
            Assert.Equal(48, window.Invoke(() => AllNodes(Editor(dialog).Nodes).Single(n => n.Text == "Hot Keys").Nodes.Count));

            // F13 with no modifiers is the first hot key made above, and its page is the one
            // edited.
            Control page = ShowNode(window, dialog, "F13");
            window.Invoke(() =>
            {
                // OnKeyDown is protected, so it is called through reflection to press Ctrl+F5 on
                // the key box as a user would.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page.Controls.Find("key", true)[0], new object[] { new KeyEventArgs(Keys.Control | Keys.F5) });
                Find<ComboBox>(page, c => true).SelectedIndex = settings.Actions.ActionList.Length;
                return 0;
            });
            // The node's text follows the key that the key box took.
            Assert.Equal("Ctrl+F5", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
            window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); return 0; });
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));

            // Pressed and let go in the console.
            window.Form.BeginInvoke(new Action(() =>
            {
                // Down comes before up, as a real key press would send them, both on the console
                // form itself.
                foreach (string press in new[] { "OnKeyDown", "OnKeyUp" })
                    typeof(Control).GetMethod(press, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { new KeyEventArgs(Keys.Control | Keys.F5) });
            }));
            // The box titled Report Problem shows that the hot key ran the report action.
            Assert.True(window.Answer("Report Problem", "OK", Wait));
        }
    }
}
