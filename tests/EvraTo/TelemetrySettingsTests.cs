/*
 * Tests the settings dialog and the console's telemetry against a module object built with twelve
 * inputs and two outputs. The first test adds the module through the dialog, makes a pulse action
 * in the action wizard and a trigger that runs it, then saves and loads the result into the
 * console's settings. It reopens the dialog to check the address survives, configures telemetry,
 * and sets the input, expecting the output to go high and then low. The second test builds the
 * same device and action in code and checks that they stay inert until the licence grants
 * telemetry. Each test adds its controller and windows to the class's shared lists, and every read
 * or write of a control goes through window.Invoke onto the form's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelvoRix;
using SelvoRix.Config_Wizard.Forms;
using SettingsEditor;
using Xunit;

namespace Tests.EvraTo
{
    /// <summary>
    /// The settings dialog's telemetry pages with the ADAM module stand-in, and the console's
    /// telemetry devices and triggers.
    /// </summary>
    public partial class DispatchConsoleTests
    {
        [Fact]
        public void AModuleDetectedInTheDialogPulsesAnOutputWhenATriggersInputGoesHigh()
        {
            using (Tests.SelvoRix.GatewayStandIn module = new Tests.SelvoRix.GatewayStandIn("AdamModule", "--type Adam6051 --inputs 12 --outputs 2", new string[0]))
            {
                DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
                // Of this licence's arguments, only the fourth differs from the one the second
                // test starts with, where it is false until SetLicense.
                DispatchLicenseSettings licence = new DispatchLicenseSettings("1234", false, 0, true, 0, false, true, true, 0, null);
                DispatchController controller = new DispatchController(settings, licence);
                controllers.Add(controller);
                // FormThread.Start first ends any window left open, then runs this factory on the
                // shared UI thread.
                FormThread window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                // The tree's nodes are only queried after the form's Load handlers have run.
                window.WaitLoaded();
                SettingsEditorForm dialog = (SettingsEditorForm)window.Form;

                ShowNode(window, dialog, "IO Modules");
                // The new module's node is named "<no name 1>", the name used later to find its
                // page again.
                Assert.Equal("<no name 1>", RunMenuItem(window, dialog, "New Advantech"));
                Control page = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() => page.Controls.Find("txtIPAddress", true)[0].Text = module.Address);
                // The click is posted rather than invoked because it opens a message box: an
                // Invoke would not return until the box closed, while Answer below presses its OK
                // from the test thread.
                window.Form.BeginInvoke(new Action(() => ((Button)page.Controls.Find("btnPing", true)[0]).PerformClick()));
                Assert.True(window.Answer("Success", "OK", Wait));
                window.Form.BeginInvoke(new Action(() => ((Button)page.Controls.Find("btnDetectModuleType", true)[0]).PerformClick()));
                // The page starts on the first module type; the module says it is another.
                Assert.True(window.Answer("Model Changed", "OK", Wait));
                // The page takes the model once the message has returned.
                Assert.True(FormThread.Until(() => window.Invoke(() => page.Controls.Find("cmbModuleType", true)[0].Text == "Adam6051"), Wait));

                // An action that pulses output 1 high for half a second.
                Control actions = ShowNode(window, dialog, "Actions");
                // Posted so that the test thread can go on to WaitForForm, which polls the open
                // forms for up to 30 seconds.
                window.Form.BeginInvoke(new Action(() => Find<Button>(actions, b => b.Text == "New...").PerformClick()));
                ActionWizardForm wizard = window.WaitForForm<ActionWizardForm>();
                Control function = WizardPage(window, wizard);
                window.Invoke(() =>
                {
                    Find<TextBox>(function, t => true).Text = "Pulse the gate";
                    Find<ComboBox>(function, c => true).SelectedItem = WizardControlFunction.Telemetry;
                    // Invoke takes a Func, so the block returns a dummy value.
                    return 0;
                });
                Assert.True(Press(window, wizard, "nextButton"));
                Control devices = WizardPage(window, wizard);
                // Index 0 is the only device, the module added above.
                window.Invoke(() => ((ComboBox)devices.Controls.Find("cmbTelemetryDevices", true)[0]).SelectedIndex = 0);
                Assert.True(Press(window, wizard, "nextButton"));
                Control pulse = WizardPage(window, wizard);
                window.Invoke(() =>
                {
                    ((ComboBox)pulse.Controls.Find("cmbPinNumber", true)[0]).SelectedItem = "1";
                    ((RadioButton)pulse.Controls.Find("radPulse", true)[0]).Checked = true;
                    ((RadioButton)pulse.Controls.Find("radPulseHigh", true)[0]).Checked = true;
                    ((NumericUpDown)pulse.Controls.Find("spnPulseTime", true)[0]).Value = 0.5m;
                    return 0;
                });
                Assert.True(Press(window, wizard, "finishButton"));
                // Finish closes the wizard asynchronously, so the dialog's tree is not touched
                // until the wizard is disposed.
                Assert.True(FormThread.Until(() => window.Invoke(() => wizard.IsDisposed), Wait));

                // A trigger on input 3 going high runs it.
                ShowNode(window, dialog, "Telemetry Triggers");
                RunMenuItem(window, dialog, "Add Telemetry Trigger");
                Control trigger = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
                window.Invoke(() =>
                {
                    ((ComboBox)trigger.Controls.Find("cmbTelemetryDevice", true)[0]).SelectedIndex = 0;
                    // The pin list is read after the device is chosen, so it reflects that device.
                    ComboBox pins = (ComboBox)trigger.Controls.Find("cmbPinNumber", true)[0];
                    // The trigger lists the module's twelve inputs (it has two outputs).
                    Assert.Equal(12, pins.Items.Count);
                    pins.SelectedItem = "3";
                    ComboBox conditions = (ComboBox)trigger.Controls.Find("cmbTelemetryTriggerCondition", true)[0];
                    // The condition is chosen by its text. If no item matched, FindIndex would
                    // give -1, which leaves the combo box with no selection.
                    conditions.SelectedIndex = conditions.Items.Cast<object>().ToList().FindIndex(c => c.ToString() == "Trigger when High");
                    ((NumericUpDown)trigger.Controls.Find("HoldoffTimeSec", true)[0]).Value = 1;
                    ComboBox action = (ComboBox)trigger.Controls.Find("actionSelectionComboBox", true)[0];
                    // The last entry is where the test expects the action made in the wizard.
                    action.SelectedIndex = action.Items.Count - 1;
                    ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick();
                    dialog.Close();
                    return 0;
                });
                Assert.True(window.WaitClosed(Wait));

                // Apply, and the console's telemetry follows the settings.
                settings.LoadSettings(dialog.DispatchFileSettings);
                // Single() also proves the saved settings hold exactly one module.
                Assert.Equal("Adam6051", settings.telemetrySettings.PinControllerSettings.Single().AdamType);

                // Opened again, the module's page keeps its port, and so does Apply.
                window = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(window);
                window.WaitLoaded();
                dialog = (SettingsEditorForm)window.Form;
                // The node is found by the name it got when it was created.
                Control reopened = ShowNode(window, dialog, "<no name 1>");
                Assert.Equal(module.Address, window.Invoke(() => reopened.Controls.Find("txtIPAddress", true)[0].Text));
                // The dialog is saved with no edits, so the following load only shows that the
                // address survives a second save.
                window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); dialog.Close(); return 0; });
                Assert.True(window.WaitClosed(Wait));
                // The closed dialog has released the module's page.
                Assert.True(reopened.IsDisposed);
                // The settings from the second save are loaded before telemetry is configured from
                // them.
                settings.LoadSettings(dialog.DispatchFileSettings);
                controller.ConfigureTelemetry();
                // FindDeviceById can give null before the device exists; `?.` with `== true`
                // counts that case as not yet available.
                Assert.True(FormThread.Until(() => controller.TelemetryManager.FindDeviceById(settings.telemetrySettings.PinControllerSettings.Single().uniqueID)?.TelemetryDevice.IsAvailable == true, Wait));
                // Input 3 going on matches the trigger's pin and its High condition.
                module.Type("input | 3 | on");
                Assert.True(module.Logged(l => l == "output 1 high"));
                // The low line comes after the high one, once the 0.5-second pulse ends.
                Assert.True(module.Logged(l => l == "output 1 low"));
            }
        }

        [Fact]
        public void TheTelemetryModulesAndActionsWaitForTheLicencesTelemetryOption()
        {
            using (Tests.SelvoRix.GatewayStandIn module = new Tests.SelvoRix.GatewayStandIn("AdamModule", "--type Adam6051 --inputs 12 --outputs 2", new string[0]))
            {
                DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
                // The device points at the module's port on the loopback address, so it does not
                // rely on the dialog.
                TelemetryDeviceSettings device = new TelemetryDeviceSettings("127.0.0.1", module.Port) { deviceType = TelemetryDeviceType.ADVANTECH, adamType = "Adam6051" };
                settings.telemetrySettings.PinControllerSettings = new List<TelemetryDeviceSettings> { device };
                // The UID is what GetAction looks the action up by below.
                ActionControlSettings gate = new ActionControlSettings { UID = 5, Name = "Open the gate", Function = WizardControlFunction.Telemetry };
                gate.TelemetrySettings.DeviceUniqueID = device.uniqueID;
                gate.TelemetrySettings.pin = 1;
                gate.TelemetrySettings.digitalSettings.controlType = DigitalControlType.SET_HIGH;
                // Concat keeps any actions the settings file already has and appends this one.
                settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { gate }).ToArray();
                DispatchController controller = new DispatchController(settings, new DispatchLicenseSettings("1234", false, 0, false, 0, false, true, true, 0, null));
                controllers.Add(controller);

                // The module is tried again every 5 seconds until it answers.
                Assert.False(module.Logged(l => l.StartsWith("connection"), 7));
                // Without the telemetry option, the gate's UID gives an EmptyAction.
                Assert.IsType<EmptyAction>(controller.GetAction(gate.UID));

                // Only the fourth argument changes, turning telemetry on for the running
                // controller.
                controller.SetLicense(new DispatchLicenseSettings("1234", false, 0, true, 0, false, true, true, 0, null));
                Assert.True(FormThread.Until(() => controller.TelemetryManager.FindDeviceById(device.uniqueID)?.TelemetryDevice.IsAvailable == true, Wait));
                // MouseUp runs the action; with SET_HIGH, only a high line is expected and no low.
                controller.GetAction(gate.UID).MouseUp();
                Assert.True(module.Logged(l => l == "output 1 high"));
            }
        }
    }
}
