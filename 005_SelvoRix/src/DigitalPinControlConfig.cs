/*
 * Serializable settings for one controllable digital pin: the device and pin number, the action to
 * apply, the pulse timing, and the colour and label shown for the on, off and unknown states.
 */
using System;
using System.Drawing;

namespace SelvoRix
{
    [Serializable]
    public class DigitalPinControlConfig
    {
        public string FriendlyName;
        public string deviceID;
        public int pin;
        public TelemetryAction action;
        public TelemetryIOType ioType;
        public PulseOptions pulseOptions;
        public PinState onState;
        public PinState offState;
        public PinState unknownState;

        /// <summary>
        /// Defaults: pin 0, no device ID, the Toggle action and default PulseOptions, with red
        /// "Unknown", green "High" and gray "Low" labels. ioType keeps its zero value, Input.
        /// </summary>
        public DigitalPinControlConfig()
        {
            this.pin = 0;
            this.deviceID = "";
            this.FriendlyName = "New Pin Control";
            this.pulseOptions = new PulseOptions();
            this.action = TelemetryAction.Toggle;
            this.unknownState = new PinState();
            this.unknownState.stateColor = Color.Red;
            this.unknownState.stateText = "Unknown";
            this.onState = new PinState();
            this.onState.stateColor = Color.Green;
            this.onState.stateText = "High";
            this.offState = new PinState();
            this.offState.stateColor = System.Drawing.Color.Gray;
            this.offState.stateText = "Low";
        }
    }
}
