/*
 * Drives a digital output pin on a telemetry device when the control is released. MouseUp
 * validates the settings and refuses analog output. It then finds the device by its unique ID
 * through the controller's TelemetryManager, checks that the device is available, gets the
 * configured pin and applies the configured control type. Each failed step throws an exception
 * that names the SelectedDevice text.
 */
using System;
using TurboVUi;
using TelemetryBackend;

namespace SelvoRix
{
    public class TelemetryCustomAction : ActionActivator
    {          
        WizardTelemetrySettings telemSettings;
        

        public TelemetryCustomAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.TelemetrySettings == null)
                throw new ArgumentNullException("TelemetrySettings cannot be null");

            this.telemSettings = settings.TelemetrySettings;
        }

        /// <summary>
        /// Only checks that settings exist; device and pin problems show up only when the action
        /// runs.
        /// </summary>
        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            if (this.telemSettings == null)
            {
                isValid = false;
            }
            
            return isValid;
        }

        public override void Validate()
        {
            if (this.telemSettings == null)
            {
                throw new System.ApplicationException("telemSettings is NULL");
            }            
        }

        public override bool ImplementsMouseDown
        {
            get { return false; }
        }

        public override bool ImplementsMouseUp
        {
            get { return true; }
        }

        public override void MouseDown(PTTSource pttSource)
        {
            return;
        }

        public override void MouseUp()
        {
            this.Validate();

            // A true AnalogOrDigital means analog output here, and it is rejected before any
            // device lookup.
            if (telemSettings.AnalogOrDigital)
                throw new Exception("Telemetry analog output not supported");
                
             ITelemetryDeviceManager iTelemDevMan = this.DispatchController.TelemetryManager.FindDeviceById(telemSettings.DeviceUniqueID);
             if (iTelemDevMan == null)
                 throw new Exception("Telemetry device could not be found: " + telemSettings.SelectedDevice);

             if (!iTelemDevMan.TelemetryDevice.IsAvailable)
                 throw new Exception("Telemetry device is not connected: " + telemSettings.SelectedDevice);

             IWriteableDigitalPin pin = iTelemDevMan.TelemetryDevice.GetDigitalOutputPin(telemSettings.pin);
             if (pin == null)
                 throw new Exception(string.Format("Pin {0} is not availabled on device: ",telemSettings.pin) + telemSettings.SelectedDevice);

             // TOGGLE, SET_HIGH, SET_LOW and PULSE are tested separately. SET_HIGH and SET_LOW
             // write through the pin cast to IWriteablePin<bool>, and any other control type
             // leaves the pin untouched.
             if (telemSettings.digitalSettings.controlType == DigitalControlType.TOGGLE)
                 pin.Toggle();
             else
             {
                 if (telemSettings.digitalSettings.controlType == DigitalControlType.SET_HIGH)
                 {
                     ((IWriteablePin<bool>)pin).WriteValue(true);
                 } 
             }
             if (telemSettings.digitalSettings.controlType == DigitalControlType.SET_LOW)
             {
                 ((IWriteablePin<bool>)pin).WriteValue(false);
             }
             if (telemSettings.digitalSettings.controlType == DigitalControlType.PULSE)
             {
                 // The pulse level comes from highOrLow and its length from secondsPulse through
                 // TimeSpan.FromSeconds; for example, a value of 2 gives a two-second pulse.
                 pin.Pulse(telemSettings.digitalSettings.pulseOptions.highOrLow, TimeSpan.FromSeconds(telemSettings.digitalSettings.pulseOptions.secondsPulse));
             }                          
        }

        public override void Cancel()
        {
            return;
        }

    }
}
