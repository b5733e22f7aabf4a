/*
 * A wizard page that lists the telemetry pin controllers whose Advantech module type has at least
 * one digital output, and lets the user pick one. Picking a device, or calling
 * ValidateWizardControl, stores the device's unique ID and friendly name in the
 * WizardTelemetrySettings and reports validity through OnWizardFormChange. GetNextWizardControls
 * then builds the following page from the selected device's type, passing it these settings and
 * the file settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using TelemetryBackendAdvantech;

namespace SelvoRix.Config_Wizard
{
    public partial class WizardTelemetryDeviceSelection : UserControl, IWizardUserControl
    {
        public event OnWizardFormChangeDel OnWizardFormChange;
        WizardTelemetrySettings settings = new WizardTelemetrySettings();

        private readonly IClientManagerReadOnlyInterface clientManager;
        private TelemetryFileSettings telemetryFileSettings;

        public WizardTelemetryDeviceSelection()
        {
            InitializeComponent();
        }

        public WizardTelemetryDeviceSelection(WizardTelemetrySettings settings, TelemetryFileSettings telemetryFileSettings,
            IClientManagerReadOnlyInterface clientManager) : this()
        {
            if (clientManager == null)
            {
                throw new ArgumentNullException("Client manager cannot be null.");
            }
            this.telemetryFileSettings = telemetryFileSettings;
            this.settings = settings;
            this.clientManager = clientManager;

            // Stays -1 when no listed device matches the saved DeviceUniqueID; if several match,
            // the last one wins.
            int selectedIndex = -1;
            for (int i = 0; i < telemetryFileSettings.PinControllerSettings.Count; i++)
            {
                var s = telemetryFileSettings.PinControllerSettings[i];

               // Controllers whose module type reports no digital outputs are left out, so combo
               // indexes need not match PinControllerSettings indexes.
               if ((new AdamInfo(AdvantechUtil.getModuleTypeFrom(s.adamType))).DigitalOutTotal > 0)
               {
                    cmbTelemetryDevices.Items.Add(new TelemetryDeviceWrapper(s));

                    if (s.uniqueID == settings.DeviceUniqueID)
                    {
                        selectedIndex = cmbTelemetryDevices.Items.Count - 1;
                    }
               }
            }

            // Setting SelectedIndex here can run UpdateSettings through the change handler while
            // the constructor is still running, before anyone outside can have subscribed to
            // OnWizardFormChange.
            if (selectedIndex > -1)
            {
                cmbTelemetryDevices.SelectedIndex = selectedIndex;
            }

            // An empty list disables the combo, which makes UpdateSettings always report the page
            // invalid.
            if (cmbTelemetryDevices.Items.Count == 0)
            {
                cmbTelemetryDevices.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the wrapped settings of the chosen item, or null when the list is empty or
        /// nothing is selected.
        /// </summary>
        private TelemetryDeviceSettings GetSelectedDeviceGUI()
        {
            int selectedIndex = cmbTelemetryDevices.SelectedIndex;
            if (cmbTelemetryDevices.Items.Count > 0 && selectedIndex > -1)
            {
                return ((TelemetryDeviceWrapper)(cmbTelemetryDevices.Items[selectedIndex])).settings;
            }

            return null;
        }

        /// <summary>
        /// With no selection the result is an empty array rather than null. Only ADVANTECH devices
        /// produce pages; RING, STAR and any other type throw NotImplementedException.
        /// </summary>
        public IWizardUserControl[] GetNextWizardControls()
        {
            List<IWizardUserControl> wizardControls = new List<IWizardUserControl>();

            var tds = GetSelectedDeviceGUI();
            if (tds != null)
            {
                switch (tds.deviceType)
                {
                    case TelemetryDeviceType.ADVANTECH:
                        wizardControls.AddRange(getAdvantechControls(tds));
                        break;
                    case TelemetryDeviceType.RING:
                        throw new NotImplementedException();
                    case TelemetryDeviceType.STAR:
                        throw new NotImplementedException();
                    default:
                        throw new NotImplementedException("Unhandled " + typeof(TelemetryDeviceType).Name + " type : " + tds.deviceType.ToString());
                }
            }

            return wizardControls.ToArray();
        }

        private List<IWizardUserControl> getAdvantechControls(TelemetryDeviceSettings deviceSettings)
        {
            List<IWizardUserControl> controls = new List<IWizardUserControl>();

            // Add a control for the telemetry options
            AdamInfo adamInfo = new AdamInfo(AdvantechUtil.getModuleTypeFrom(deviceSettings.AdamType));
            // This is the only page added for an Advantech device.
            var wizardDigitalOptions = new WizardTelemetryDigitalOptions(settings,telemetryFileSettings);
            controls.Add(wizardDigitalOptions);

            return controls;
        }

        public void ValidateWizardControl()
        {
            UpdateSettings();
        }

        private void UpdateSettings()
        {
            // A valid state needs an enabled combo, which means at least one item, and a
            // selection; when it is invalid, the stored device ID and name are left as they were.
            var valid = cmbTelemetryDevices.Enabled && cmbTelemetryDevices.SelectedIndex > -1;
            if (valid)
            {
                var wrapper = (TelemetryDeviceWrapper)cmbTelemetryDevices.Items[cmbTelemetryDevices.SelectedIndex];
                settings.DeviceUniqueID = wrapper.settings.uniqueID;
                settings.SelectedDevice = wrapper.settings.FriendlyName;
            }

            OnWizardFormChange?.Invoke(valid);
        }

        public string GetWizardTitleText()
        {
            return "Select Telemetry Device";
        }

        public Image GetWizardTitleIcon()
        {
            return CommonImages.GetImage(CommonImageEnum.PhoneExport, 40);
        }

        public WizardLayoutMode GetWizardLayoutMode()
        {
            return WizardLayoutMode.Centered;
        }

        private void cmbTelemetryDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores a -1 index and changes on a disabled combo, so those events never report the
            // page as invalid.
            if (cmbTelemetryDevices.SelectedIndex > -1 && cmbTelemetryDevices.Enabled)
            {
                UpdateSettings();
            }
        }
    }
}
