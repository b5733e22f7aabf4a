using System;
using System.Windows.Forms;
using SharedWinForms;
using DispatchCore;
using DispatchCoreGUI;
using Shared;

namespace SelvoRix.Config_Wizard
{
    /// <summary>
    /// Wizard control that selects a user and then asks for a gateway.
    /// </summary>
    internal class WizardSelectUserAndGateway : WizardSelectUser, IWizardUserControl
    {
        private WizardSelectUserSettings userSettings;             
        private WizardSelectGatewaySettings gatewaySettings;       
        private IClientManagerReadOnlyInterface clientManager;
        private WizardSelectGateway child;

        /// <summary>
        /// Constructor that takes the contact settings to use.
        /// </summary>
        /// <param name="userSettings">Settings to update with the new user selection.</param>
        /// <param name="gatewaySettings">Settings to update with the new gateway selection.</param>
        /// <param name="clientManager">A client manager that contains all of the configured
        /// gateways.</param>
        public WizardSelectUserAndGateway(WizardSelectUserSettings userSettings, 
            WizardSelectGatewaySettings gatewaySettings, IClientManagerReadOnlyInterface clientManager,
            bool allowAllCall, bool allowDefaultContact, bool allowIntercom, ContactSettings contactSettings) :
            base(userSettings, allowAllCall, allowDefaultContact, allowIntercom, contactSettings)
        {
            WizardSelectUserAndGatewayInit(userSettings, gatewaySettings,
                clientManager);
        }

        /// <summary>
        /// Constructor without contact settings.
        /// </summary>
        /// <param name="userSettings">Settings to update with the new user selection.</param>
        /// <param name="gatewaySettings">Settings to update with the new gateway selection.</param>
        /// <param name="clientManager">A client manager that contains all of the configured
        /// gateways.</param>
        public WizardSelectUserAndGateway(WizardSelectUserSettings userSettings,
            WizardSelectGatewaySettings gatewaySettings, IClientManagerReadOnlyInterface clientManager,
            bool allowAllCall, bool allowDefaultContact, bool allowIntercom) :
            base(userSettings, allowAllCall, allowDefaultContact, allowIntercom)
        {
            WizardSelectUserAndGatewayInit(userSettings, gatewaySettings,
                clientManager);
        }

        // Common constructor code
        private void WizardSelectUserAndGatewayInit(WizardSelectUserSettings userSettings, 
            WizardSelectGatewaySettings gatewaySettings, IClientManagerReadOnlyInterface clientManager)
        {
            // Both constructors route here after the base constructor has already run, so a null
            // argument is only rejected once base initialisation is done.
            if (userSettings == null) throw new ArgumentNullException("userSettings");
            if (gatewaySettings == null) throw new ArgumentNullException("gatewaySettings");
            if (clientManager == null) throw new ArgumentNullException("clientManager");

            // userSettings is kept here as well as passed to the base, because
            // GetNextWizardControls reads its SelectedUserMode after OK.
            this.userSettings = userSettings;
            this.gatewaySettings = gatewaySettings;
            this.clientManager = clientManager;
        }   

        /// <summary>
        /// Call after OK button has been clicked, to get any additional wizard controls required.
        /// </summary>
        /// <returns></returns>
        public IWizardUserControl[] GetNextWizardControls()
        {
            // The child shares the same gatewaySettings instance, so its selection is written
            // straight into the settings this control was given. It is made once: the wizard asks
            // for the next pages at each change, and its gateway list polls while it lives.
            if (child == null)
                child = new WizardSelectGateway(
                     gatewaySettings, clientManager);

            // A new operator as well as a shared "Spare" console should not ask for gateway
            if (userSettings.SelectedUserMode == WizardSelectUserMode.Spare ||
                userSettings.SelectedUserMode == WizardSelectUserMode.NewDispatcher)
            {
                child.AllowAssignedToUserOption = false;
            }
            else
            {
                // Set explicitly for every other mode so the option follows the user mode chosen
                // at OK time, not any default inside WizardSelectGateway.
                child.AllowAssignedToUserOption = true;
            }

            // The gateway child is built and configured before this check, but a Cancel mode
            // discards it and returns null so no further wizard step is shown.
            if (userSettings.SelectedUserMode == WizardSelectUserMode.Cancel)
            {
                return null;
            }            

            return new IWizardUserControl[] { child };
        }
    }

    /// <summary>
    /// Wraps the telemetry device, so it can be put into a combo box
    /// and displayed to the user.
    /// </summary>
    internal class TelemetryDeviceWrapper
    {
        /// <summary>
        /// Public field so the caller can recover the selected device from the combo box item.
        /// </summary>
        public TelemetryDeviceSettings settings;

        /// <summary>
        /// Just a constructor...
        /// </summary>
        /// <param name="settings"></param>
        public TelemetryDeviceWrapper(TelemetryDeviceSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// To display the friendly name in the combo box...
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A ComboBox shows items through ToString, so this text is what the operator sees; a
            // null settings throws here when the list is drawn.
            return settings.FriendlyName;
        }
    }
}
