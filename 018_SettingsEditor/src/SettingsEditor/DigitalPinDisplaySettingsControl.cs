/*
 * Edits one digital pin control's configuration: the Advantech device taken from the telemetry
 * settings, input or output, the pin, what pressing an output does and how long its pulse lasts,
 * and the text and colour shown for high, low and unknown. SettingsToForm rebuilds the device list
 * and then sets each choice from the config, and FormToSettings writes the choices back into a
 * config. The pins offered depend on the chosen device and pin kind, so changing either rebuilds
 * the pin list through ShowPins.
 */
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;
using SettingsEditor.UserControls;
using TelemetryBackendAdvantech;

namespace SettingsEditor
{
    /// <summary>
    /// A pin control's page: the device and pin, whether it is an input or an output, what
    /// pressing an output does (its pulse's level and length), and how each state shows (colour
    /// and text).
    /// </summary>
    public class DigitalPinDisplaySettingsControl : SettingsPage, ISettingsControl<DigitalPinControlConfig>
    {
        /// <summary>
        /// The devices offered come from here and are read again on each SettingsToForm.
        /// </summary>
        private readonly TelemetryFileSettings settings;
        private readonly KryptonComboBox device, ioType, pin, action;
        private readonly KryptonCheckBox pulseHigh;
        private readonly KryptonNumericUpDown pulseTime;
        private readonly KryptonTextBox onText, offText, unknownText;
        private readonly ColorPicker onColor, offColor, unknownColor;

        public DigitalPinDisplaySettingsControl(TelemetryFileSettings settings)
        {
            this.settings = settings;
            device = AddChoice("Device");
            ioType = AddChoice("Pin is an", TelemetryIOType.Input, TelemetryIOType.Output);
            pin = AddChoice("Pin");
            action = AddChoice("Pressing it", TelemetryAction.Set_High, TelemetryAction.Set_Low, TelemetryAction.Toggle, TelemetryAction.Pulse);
            pulseHigh = AddCheck("Pulse high");
            pulseTime = AddNumber("Pulse length (seconds)", 0, 3600);
            // One decimal place allows lengths such as 0.5 seconds; the config keeps the length as
            // a double.
            pulseTime.DecimalPlaces = 1;
            onText = AddText("High shows");
            onColor = AddRow("in", new ColorPicker { Height = 40 });
            offText = AddText("Low shows");
            offColor = AddRow("in", new ColorPicker { Height = 40 });
            unknownText = AddText("Unknown shows");
            unknownColor = AddRow("in", new ColorPicker { Height = 40 });
            device.SelectedIndexChanged += (sender, e) => ShowPins();
            ioType.SelectedIndexChanged += (sender, e) => ShowPins();
        }

        /// <summary>
        /// The pins of the chosen kind that the device has; the pin chosen stays if it is one.
        /// </summary>
        private void ShowPins()
        {
            // The pin is remembered because clearing the items drops the selection. If the new
            // list lacks that pin, none stays selected.
            object chosen = pin.SelectedItem;
            pin.Items.Clear();
            TelemetryDeviceWrapper wrapper = device.SelectedItem as TelemetryDeviceWrapper;
            // With no device, the list is empty. Output counts the device's outputs; anything
            // else, including no kind chosen, counts its inputs. For example, a device with 8
            // inputs and 4 outputs set to Output offers pins 0 to 3.
            int count = wrapper == null ? 0 : (TelemetryIOType?)ioType.SelectedItem == TelemetryIOType.Output ? wrapper.DigitalOutputs : wrapper.DigitalInputs;
            // Pins are boxed ints, so FormToSettings can unbox SelectedItem straight to int.
            pin.Items.AddRange(Enumerable.Range(0, count).Cast<object>().ToArray());
            pin.SelectedItem = chosen;
            // Action and pulse settings apply only to outputs, so they are greyed out otherwise.
            action.Enabled = pulseHigh.Enabled = pulseTime.Enabled = (TelemetryIOType?)ioType.SelectedItem == TelemetryIOType.Output;
        }

        public void SettingsToForm(DigitalPinControlConfig config)
        {
            device.Items.Clear();
            // Only Advantech devices are listed, and each is wrapped with the input and output
            // totals looked up from its module type.
            foreach (TelemetryDeviceSettings d in settings.PinControllerSettings.Where(d => d.deviceType == TelemetryDeviceType.ADVANTECH))
            {
                AdamInfo info = new AdamInfo(AdvantechUtil.getModuleTypeFrom(d.AdamType));
                device.Items.Add(new TelemetryDeviceWrapper(d, info.DigitalInTotal, info.DigitalOutTotal));
            }
            // The device whose uniqueID matches the config is selected; if none matches, nothing
            // is selected.
            device.SelectedItem = device.Items.Cast<TelemetryDeviceWrapper>().FirstOrDefault(w => w.device.uniqueID == config.deviceID);
            ioType.SelectedItem = config.ioType;
            // ShowPins is called directly because the selection events fire only when the index
            // changes. The pin can be set only after its list has been rebuilt.
            ShowPins();
            pin.SelectedItem = config.pin;
            action.SelectedItem = config.action;
            pulseHigh.Checked = config.pulseOptions.pulseHighOrLow;
            // The stored length is clamped into the box's range of 0 to 3600 seconds before it is
            // shown.
            pulseTime.Value = (decimal)System.Math.Max(0, System.Math.Min(3600, config.pulseOptions.pulseTimeSecs));
            onText.Text = config.onState.stateText;
            onColor.SelectedColor = config.onState.stateColor;
            offText.Text = config.offState.stateText;
            offColor.SelectedColor = config.offState.stateColor;
            unknownText.Text = config.unknownState.stateText;
            unknownColor.SelectedColor = config.unknownState.stateColor;
        }

        public void FormToSettings(DigitalPinControlConfig config)
        {
            TelemetryDeviceWrapper wrapper = device.SelectedItem as TelemetryDeviceWrapper;
            // With no device chosen, the config keeps its previous device id.
            if (wrapper != null)
                config.deviceID = wrapper.device.uniqueID;
            config.ioType = (TelemetryIOType)ioType.SelectedItem;
            // No pin chosen is stored as -1.
            config.pin = pin.SelectedItem == null ? -1 : (int)pin.SelectedItem;
            config.action = (TelemetryAction)action.SelectedItem;
            config.pulseOptions.pulseHighOrLow = pulseHigh.Checked;
            config.pulseOptions.pulseTimeSecs = (double)pulseTime.Value;
            config.onState.stateText = onText.Text;
            config.onState.stateColor = onColor.SelectedColor;
            config.offState.stateText = offText.Text;
            config.offState.stateColor = offColor.SelectedColor;
            config.unknownState.stateText = unknownText.Text;
            config.unknownState.stateColor = unknownColor.SelectedColor;
        }

        /// <summary>
        /// A device in a list of devices, with its numbers of digital inputs and outputs.
        /// </summary>
        public class TelemetryDeviceWrapper
        {
            public TelemetryDeviceSettings device;
            public int DigitalInputs;
            public int DigitalOutputs;

            public TelemetryDeviceWrapper(TelemetryDeviceSettings device, int inputs, int outputs)
            {
                this.device = device;
                DigitalInputs = inputs;
                DigitalOutputs = outputs;
            }

            /// <summary>
            /// The device list shows each device by its friendly name.
            /// </summary>
            public override string ToString()
            {
                return device.FriendlyName;
            }
        }
    }
}
