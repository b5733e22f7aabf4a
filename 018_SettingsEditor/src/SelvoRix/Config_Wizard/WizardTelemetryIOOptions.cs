/*
 * Asks whether a telemetry point is an input or an output, using two check buttons that act like a
 * pair of radio buttons. The constructor shows the stored choice from the shared settings, and
 * checkChanged keeps exactly one button checked as the user clicks. The choice is only written
 * back to the settings when ValidateWizardControl runs.
 */
namespace SelvoRix.Config_Wizard
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using ComponentFactory.Krypton.Toolkit;

    using SelvoRix;


    public partial class WizardTelemetryIOOptions : UserControl, IWizardUserControl
    {
        private WizardTelemetrySettings settings;
        private TelemetryFileSettings telemetryFileSettings;

        public event OnWizardFormChangeDel OnWizardFormChange;

        /********************************************************************/
        public WizardTelemetryIOOptions()
        {
            this.InitializeComponent();

            // With unchecking turned off, clicking the already-checked button cannot leave both
            // buttons cleared.
            this.btnInput.AllowUncheck = false;
            this.btnOutput.AllowUncheck = false;
        }
        /********************************************************************/
        public WizardTelemetryIOOptions(WizardTelemetrySettings settings, TelemetryFileSettings telemetryFileSettings)
            : this()
        {
            this.settings = settings;
            this.telemetryFileSettings = telemetryFileSettings;

            // True means input; checking one button also sets the other through checkChanged.
            this.btnInput.Checked = settings.InputOrOutput;
            this.btnOutput.Checked = !settings.InputOrOutput;

        }
        /********************************************************************/
        public IWizardUserControl[] GetNextWizardControls()
        {
            return null;
        }
        /********************************************************************/
        public void ValidateWizardControl()
        {
            this.updateSettings();
        }

        /********************************************************************/
        private void updateSettings()
        {
            // Only called from ValidateWizardControl, so toggling the buttons alone changes
            // nothing in the settings.
            this.settings.InputOrOutput = this.btnInput.Checked;
        }
        /********************************************************************/

        public string GetWizardTitleText()
        {
            // For example, AnalogOrDigital true gives "Analog Input or Output?".
            return (this.settings.AnalogOrDigital ? "Analog" : "Digital") + " Input or Output?";
        }

        public Image GetWizardTitleIcon()
        {
            return CommonImages.GetImage(CommonImageEnum.ScreenDigitalPin, 40);
        }

        public WizardLayoutMode GetWizardLayoutMode()
        {
            return WizardLayoutMode.Centered;
        }

        /// <summary>
        /// Both buttons' CheckedChanged events come here. Whichever one changed, the other is set
        /// to its opposite, so exactly one stays checked.
        /// </summary>
        private void checkChanged(object sender)
        {
            if (sender == this.btnInput)
            {
                this.btnOutput.Checked = !this.btnInput.Checked;
            }
            else
            {
                this.btnInput.Checked = !this.btnOutput.Checked;
            }
        }

        private void btnInput_CheckedChanged(object sender, EventArgs e)
        {
            checkChanged(sender);
        }

        private void btnOutput_CheckedChanged(object sender, EventArgs e)
        {
            checkChanged(sender);
        }
    }
}
