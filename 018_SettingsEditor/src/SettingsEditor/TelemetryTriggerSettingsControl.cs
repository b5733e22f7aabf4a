/*
 * A settings panel that edits one telemetry trigger: the device and its input pin, the trigger
 * condition, the hold-off time, the action to run, and whether and when the trigger re-arms. The
 * constructor keeps the settings objects, fills the condition list and builds the device list
 * through reloadForm. SettingsToForm rebuilds that list, selects the stored device (its change
 * handler then rebuilds the pin list), and then loads the other fields, clamping times into the
 * spinners' ranges. FormToSettings reads the controls back and converts seconds and minutes to
 * milliseconds. The action-duration row is shown only for actions whose activator handles both
 * mouse-down and mouse-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Advantech.Adam;
using TelemetryBackendAdvantech;
using SelvoRix;

namespace SettingsEditor
{
    public partial class TelemetryTriggerSettingsControl : UserControl, ISettingsControl<TelemetryTriggerConfig>
    {
        /// <summary>
        /// Used only to look up the selected action's activator. When null, the action-duration row
        /// stays hidden.
        /// </summary>
        DispatchController _controller;
        TelemetryFileSettings _telemetryFileSettings;
        TelemetryTriggerFileSettings _telemetryTriggerFileSettings;
        ActionsSettings _actionSettings;
        /// <summary>
        /// Read by IsActionLicensed to filter the actions offered.
        /// </summary>
        DispatchLicenseSettings _license;

        public TelemetryTriggerSettingsControl(DispatchController controller,
                                                ActionsSettings actionSettings,
                                                DispatchLicenseSettings license,
                                                DispatchFileSettings settings)
        {
            InitializeComponent();

            _controller = controller;
            _actionSettings = actionSettings;
            _license = license;
            _telemetryFileSettings = settings.telemetrySettings;
            _telemetryTriggerFileSettings = settings.TelemetryTriggerFileSettings;

            // SettingsToForm selects entries by EnumToDescription text, and
            // getSelectedTelemetryTriggerActivation maps the chosen text back with
            // DescriptionToEnum, so these strings must match those descriptions.
            cmbTelemetryTriggerCondition.DataSource = Shared.EnumHelper.ToStringList(typeof(TelemetryTriggerCondition));

            // Fills the device list right away, so the control is usable before SettingsToForm
            // runs.
            reloadForm();
        }

        private void reloadForm()
        {
            // Each configured device that exposes digital pins becomes a wrapper that carries its
            // input and output pin counts.
            List<TelemetryDeviceSettings> actions = _telemetryFileSettings.PinControllerSettings;

            cmbTelemetryDevice.Items.Clear();
            foreach (TelemetryDeviceSettings action in actions)
            {
                if (action.deviceType == TelemetryDeviceType.ADVANTECH)
                {
                    // For Advantech modules the pin counts come from the module type. A module
                    // without digital pins is not offered.
                    AdamInfo cap = new AdamInfo( AdvantechUtil.getModuleTypeFrom(action.AdamType) );
                    
                    if (cap.HasDigitalPins)
                    {
                        cmbTelemetryDevice.Items.Add
                            (new DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper(action, cap.DigitalInTotal, cap.DigitalOutTotal));
                    }
                }
                else if (action.deviceType == TelemetryDeviceType.xidAgent)
                {
                    // Fixed counts: 8 inputs and no outputs.
                    cmbTelemetryDevice.Items.Add( 
                        new DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper(action, 8, 0));
                } else if (action.deviceType == TelemetryDeviceType.xidIntegration )
                {
                    // Fixed counts: 5 inputs and 5 outputs.
                    cmbTelemetryDevice.Items.Add(
                        new DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper(action, 5, 5));
                } else if (action.deviceType == TelemetryDeviceType.SPRITEBOX || action.deviceType == TelemetryDeviceType.MOTOTRBO_RADIO)
                {
                    // The IO Modules page adds these, but no pins of theirs are known: they offer
                    // none to a trigger.
                } else
                {
                    // Any other device type throws, so a new device type needs its own branch here
                    // or the control fails to load.
                    throw new NotImplementedException($"Unknown device type {action.deviceType.ToString()}");
                }
            }

            // With no usable device, the device and pin lists are disabled and the error label is
            // shown. FormToSettings then leaves deviceID unchanged.
            if (cmbTelemetryDevice.Items.Count == 0)
            {
                cmbPinNumber.Enabled = false;
                cmbTelemetryDevice.Enabled = false;
                lblError.Visible = true;
            }
            else
            {
                lblError.Visible = false;
                // Setting the index fires cmbTelemetryDevice_SelectedIndexChanged, which fills the
                // pin list and enables the action list.
                cmbTelemetryDevice.SelectedIndex = 0;
                cmbTelemetryDevice.Enabled = true;
            }
        }

        public TelemetryTriggerCondition getSelectedTelemetryTriggerActivation()
        {
            return Shared.EnumHelper.DescriptionToEnum<TelemetryTriggerCondition>( cmbTelemetryTriggerCondition.SelectedItem?.ToString() ?? "");
        }

        public int getSelectedPin()
        {
            object v = cmbPinNumber.SelectedItem;
            if (v != null)
            {
                // The pin items are decimal strings made in updatePinNumbers, so they parse. With
                // no selection the method returns -1.
                return Int32.Parse(v?.ToString() ?? "");
            }
            else
            {
                return -1;
            }
        }

        public void FormToSettings(TelemetryTriggerConfig settingsObject)
        {
            settingsObject.TriggerCondition = getSelectedTelemetryTriggerActivation();
            settingsObject.pin = getSelectedPin();
            // Null when no device is selected. In that case the config keeps its previous
            // deviceID.
            var selected = (DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper)cmbTelemetryDevice.SelectedItem;
            if (selected != null)
            {
                settingsObject.deviceID = selected.device.uniqueID;
            }

            // Seconds to milliseconds: for example, 2 seconds gives 2000.
            settingsObject.stateChangeHoldoffTimeMs = (int)TimeSpan.FromSeconds((double)HoldoffTimeSec.Value).TotalMilliseconds;
            settingsObject.ActionId = actionSelectionComboBox.SelectedAction;
            settingsObject.allowRetrigger = chkAutoResetTrigger.Checked;
            // Minutes to milliseconds: the default of 20 gives 1,200,000, and the maximum of 10080
            // gives 604,800,000, which still fits in an int.
            settingsObject.reTriggerTimeMs = (int)TimeSpan.FromMinutes((double)TriggerResetTimeMin.Value).TotalMilliseconds;
            settingsObject.requireDispatchAck = chkRequireDispatcherAcknowledge.Checked;
            settingsObject.actionDurationMs = (int)TimeSpan.FromSeconds((double)ActionDurationSec.Value).TotalMilliseconds;
        }

        /// <summary>
        /// Only AudioCall (the voice option) and Telemetry (the telemetry option) depend on a
        /// license option. Every other function is always allowed.
        /// </summary>
        private bool IsActionLicensed(ActionControlSettings action)
        {
            // Functions not listed here fall through and return true.
            switch (action.Function)
            {
                case WizardControlFunction.AudioCall:
                    if (_license.VoiceOption == false) return false;
                    break;

                case WizardControlFunction.Telemetry:
                    if (_license.TelemetryOption == false) return false;
                    break;
            }

            return true;
        }

        public void SettingsToForm(TelemetryTriggerConfig settingsObject)
        {
            // Rebuilding first drops any devices and selection left from an earlier load.
            reloadForm();

            // Devices are matched by uniqueID. If none matches, the first device stays selected
            // from reloadForm.
            for (int i = 0; i < cmbTelemetryDevice.Items.Count; ++i)
            {
                if (((DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper)cmbTelemetryDevice.Items[i]).device.uniqueID == settingsObject.deviceID)
                {
                    cmbTelemetryDevice.SelectedIndex = i;
                    break;
                }
            }

            cmbTelemetryTriggerCondition.SelectedItem = Shared.EnumHelper.EnumToDescription(settingsObject.TriggerCondition);

            // This has to come after the device is selected, because selecting a device rebuilds
            // the pin items.
            cmbPinNumber.SelectedItem = settingsObject.pin.ToString() ?? "";

            // Milliseconds to seconds, clamped to 1..86400: for example, 500 ms gives 0.5, which
            // is raised to 1.
            decimal tmp = (decimal)TimeSpan.FromMilliseconds((double)settingsObject.stateChangeHoldoffTimeMs).TotalSeconds;
            if (tmp < HoldoffTimeSec.Minimum)
            {
                tmp = HoldoffTimeSec.Minimum;
            }
            if (tmp > HoldoffTimeSec.Maximum)
            {
                tmp = HoldoffTimeSec.Maximum;
            }
            HoldoffTimeSec.Value = tmp;

            // Only licensed actions are offered. They are set before SelectedAction so that the
            // stored ID can be found among them.
            var licensedActions = _actionSettings.ActionList.Where(s => IsActionLicensed((ActionControlSettings)s));
            actionSelectionComboBox.SetActions(licensedActions.ToArray());
            actionSelectionComboBox.SelectedAction = settingsObject.ActionId;

            chkRequireDispatcherAcknowledge.Checked = settingsObject.requireDispatchAck;

            // Enabled is set here as well, because CheckedChanged fires only when the checked
            // state actually changes.
            if (settingsObject.allowRetrigger == true)
            {
                chkAutoResetTrigger.Checked = true;
                TriggerResetTimeMin.Enabled = true;
            }
            else
            {
                chkAutoResetTrigger.Checked = false;
                TriggerResetTimeMin.Enabled = false;
            }

            // Milliseconds to minutes, clamped to 1..10080: 1,200,000 ms gives 20, and 0 is raised
            // to 1.
            tmp = (decimal)TimeSpan.FromMilliseconds((double)settingsObject.reTriggerTimeMs).TotalMinutes;
            if (tmp < TriggerResetTimeMin.Minimum)
            {
                tmp = TriggerResetTimeMin.Minimum;
            }
            if (tmp > TriggerResetTimeMin.Maximum)
            {
                tmp = TriggerResetTimeMin.Maximum;
            }

            TriggerResetTimeMin.Value = tmp;
            // For example, 5000 ms gives 5 seconds.
            ActionDurationSec.Value = (decimal)TimeSpan.FromMilliseconds((double)settingsObject.actionDurationMs).TotalSeconds;

            // Runs after the action is selected, so the duration row matches the loaded action.
            checkShowActionDuration();
        }

        void checkShowActionDuration()
        {
            // The row is shown only when a controller exists and the activator implements both
            // mouse-down and mouse-up.
            var showActionDuration = false;
            if (_controller != null)
            {
                ActionActivator actionActivator = _controller.GetAction(actionSelectionComboBox.SelectedAction);
                if (actionActivator != null && actionActivator.ImplementsMouseUp && actionActivator.ImplementsMouseDown)
                {
                    showActionDuration = true;
                }
            }

            lblActionDuration.Visible = showActionDuration;
            ActionDurationSec.Visible = showActionDuration;
        }

        private void cmbTelemetryDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            updatePinNumbers();

            // The action list stays enabled only while a device is shown.
            if (String.IsNullOrEmpty(cmbTelemetryDevice.Text))
            {
                updatePinNumbers();
                actionSelectionComboBox.Enabled = false;
            }
            else
            {
                actionSelectionComboBox.Enabled = true;
            }
        }

        private void updatePinNumbers()
        {
            // The current pin is remembered across the rebuild: pin "3" stays selected if the new
            // device has at least 4 inputs, and otherwise the selection falls back to pin "0".
            string currentSelection = cmbPinNumber.SelectedItem?.ToString() ?? "";

            cmbPinNumber.Items.Clear();

            // A trigger watches an input, so the input pins are offered.
            int numberOfInDigitalPins = ( (DigitalPinDisplaySettingsControl.TelemetryDeviceWrapper)cmbTelemetryDevice.SelectedItem).DigitalInputs;

            // A device with no inputs leaves the list empty and disabled, and getSelectedPin then
            // returns -1.
            if (numberOfInDigitalPins > 0)
            {
                cmbPinNumber.Enabled = true;
                for (int i = 0; i < numberOfInDigitalPins; i++)
                {
                    cmbPinNumber.Items.Add(i.ToString() ?? "");
                }
            }
            else
            {
                cmbPinNumber.Enabled = false;
            }

            if (cmbPinNumber.Items.Contains(currentSelection))
            {
                cmbPinNumber.SelectedItem = currentSelection;
            }
            else if (cmbPinNumber.Items.Count > 0)
            {
                cmbPinNumber.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The reset time can be edited only while auto reset is checked.
        /// </summary>
        private void chkAutoResetTrigger_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoResetTrigger.Checked)
            {
                TriggerResetTimeMin.Enabled = true;
            }
            else
            {
                TriggerResetTimeMin.Enabled = false;
            }
        }

        /// <summary>
        /// Changing the action re-checks whether the duration row applies.
        /// </summary>
        private void actionSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkShowActionDuration();
        }
    }
}
