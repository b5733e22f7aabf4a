/*
 * Edits the digital-output part of a wizard's telemetry settings: which output pin to drive, and
 * whether to toggle it, set it high or low, or pulse it for a chosen time and level. The
 * constructor stores the shared settings object and calls updateGUI, which copies those settings
 * into the controls. Each control's change handler then writes back into that same object, so the
 * settings always follow the screen. updateSettings turns the four action radio buttons into a
 * DigitalControlType and tells any listener that the form changed. The pin list is filled from the
 * digital output count of the device found by the settings' device ID.
 */
namespace SelvoRix.Config_Wizard
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;


    using SelvoRix;

    using Shared;

    using ComponentFactory.Krypton.Toolkit;
    using ComponentFactory.Krypton.Ribbon;
    using TelemetryBackendAdvantech;



    public partial class WizardTelemetryDigitalOptions : UserControl, IWizardUserControl
    {
        private WizardTelemetrySettings settings;
        private TelemetryFileSettings telemetryFileSettings;

        public event OnWizardFormChangeDel OnWizardFormChange;
        //***********************************************************
        public WizardTelemetryDigitalOptions()
        {
            this.InitializeComponent();
        }
        //***********************************************************
        public WizardTelemetryDigitalOptions(WizardTelemetrySettings settings, TelemetryFileSettings telemetryFileSettings)
            : this()
        {
            this.telemetryFileSettings = telemetryFileSettings;
            this.settings = settings;

            this.updateGUI();

        }
        //***********************************************************
        private void updateGUI()
        {
            // Pulse options start disabled and are only enabled for the PULSE case below, or later
            // when the Pulse button is checked.
            this.panelPulseOptions.Enabled = false;

            // Checking a radio button here also runs its CheckedChanged handler, so updateSettings
            // runs during construction too. An UNKNOWN type leaves the designer default, Toggle,
            // checked.
            switch (settings.digitalSettings.controlType)
            {
                case DigitalControlType.PULSE:
                    this.panelPulseOptions.Enabled = true;
                    this.radPulse.Checked = true;
                    break;
                case DigitalControlType.SET_LOW:
                    this.radSetLow.Checked = true;
                    break;
                case DigitalControlType.SET_HIGH:
                    this.radSetHigh.Checked = true;
                    break;
                case DigitalControlType.TOGGLE:
                    this.radToggle.Checked = true;
                    break;
                case DigitalControlType.UNKNOWN:
                    break;
                default:
                    throw new ArgumentException("Unhandled digital pin type.");
            }

            double seconds = settings.digitalSettings.pulseOptions.secondsPulse;
            // The spinner's minimum is 0.1, so a stored 0.04 (or 0) is raised to 0.1 before it is
            // shown.
            if (seconds < .1)
                seconds = .1;
            // Setting Value also raises ValueChanged, which writes the same length back through
            // the decimal-to-double cast.
            this.spnPulseTime.Value = (decimal)seconds;
            // The length shown is the one kept, also when the spinner is not moved.
            settings.digitalSettings.pulseOptions.secondsPulse = seconds;

            // The two pulse buttons share the group box, so checking one unchecks the other; both
            // handlers write the same highOrLow.
            this.radPulseHigh.Checked = settings.digitalSettings.pulseOptions.highOrLow;
            this.radPulseLow.Checked = !settings.digitalSettings.pulseOptions.highOrLow;


            // Builds the module description from the stored type of the device that matches the
            // settings' device ID. Its digital output count sets how many pins can be offered.
            AdamInfo adamInfo = new AdamInfo(AdvantechUtil.getModuleTypeFrom(
                this.telemetryFileSettings.findDevice(settings.DeviceUniqueID).AdamType));

            for (int i = 0; i < adamInfo.DigitalOutTotal; i++)
            {
                // Items are "0" to "n-1" in order, so an item's index equals its pin number.
                this.cmbPinNumber.Items.Add(i.ToString());
            }

            // A stored pin outside 0 to count-1 (for example -1, or 8 on a device with 8 outputs)
            // falls back to pin 0.
            if (settings.pin > -1 && settings.pin < this.cmbPinNumber.Items.Count)
            { this.cmbPinNumber.SelectedIndex = settings.pin; }
            else
            { this.cmbPinNumber.SelectedIndex = 0; }

        }

        private void radPulse_CheckedChanged(object sender, EventArgs e)
        {
            // The handler also runs for the button that loses its check, so updateSettings runs
            // twice per switch. It reads whichever button is checked at that moment.
            this.panelPulseOptions.Enabled = true;
            this.updateSettings();
        }

        private void radSetLow_CheckedChanged(object sender, EventArgs e)
        {
            this.panelPulseOptions.Enabled = false;
            this.updateSettings();
        }

        private void radSetHigh_CheckedChanged(object sender, EventArgs e)
        {
            this.panelPulseOptions.Enabled = false;
            this.updateSettings();
        }

        private void radToggle_CheckedChanged(object sender, EventArgs e)
        {
            this.panelPulseOptions.Enabled = false;
            this.updateSettings();
        }

        private void cmbPinNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selidx = this.cmbPinNumber.SelectedIndex;
            if (selidx > -1)
            {
                // Parses the item text rather than taking the index; with the list built in
                // updateGUI, both give the same number.
                this.settings.pin = int.Parse(this.cmbPinNumber.Items[selidx].ToString());
            }
        }

        private void spnPulseTime_ValueChanged(object sender, EventArgs e)
        {
            // The spinner holds a decimal, and the settings keep the length in seconds as a
            // double.
            this.settings.digitalSettings.pulseOptions.secondsPulse = (double)(double)this.spnPulseTime.Value;
        }

        private void radPulseHigh_CheckedChanged(object sender, EventArgs e)
        {
            this.settings.digitalSettings.pulseOptions.highOrLow = this.radPulseHigh.Checked;
        }

        private void radPulseLow_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the inverse, so checking Pulse Low gives false, matching Pulse High's value.
            this.settings.digitalSettings.pulseOptions.highOrLow = !this.radPulseLow.Checked;
        }

        public void updateSettings()
        {
            // The checks run in this order, and the first checked button wins. If none is checked,
            // the control type stays as it was.
            if (this.radPulse.Checked)
            {
                this.settings.digitalSettings.controlType = DigitalControlType.PULSE;
            }
            else if (this.radSetHigh.Checked)
            {
                this.settings.digitalSettings.controlType = DigitalControlType.SET_HIGH;
            }
            else if (this.radSetLow.Checked)
            {
                this.settings.digitalSettings.controlType = DigitalControlType.SET_LOW;
            }
            else if (this.radToggle.Checked)
            {
                this.settings.digitalSettings.controlType = DigitalControlType.TOGGLE;
            }
            // Passes true to any subscriber on every call, whatever changed.
            if (OnWizardFormChange != null) { OnWizardFormChange(true); }
        }
        //*************************************************

        public IWizardUserControl[] GetNextWizardControls()
        {
            // This page offers no follow-up wizard pages of its own.
            return null;
        }


        public void ValidateWizardControl()
        {
            // Validation only re-applies the action choice. Pin and pulse values are already
            // written by their own handlers.
            this.updateSettings();
        }

        public string GetWizardTitleText()
        {
            return "Digital Output Options";
        }

        public Image GetWizardTitleIcon()
        {
            return CommonImages.GetImage(CommonImageEnum.ScreenDigitalPin, 40);
        }

        public WizardLayoutMode GetWizardLayoutMode()
        {
            return WizardLayoutMode.Centered;
        }
    }
}
