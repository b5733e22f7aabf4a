using System;
using System.Linq;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// An action that a toolbar button, a USB button or a hotkey runs: MouseDown on press, MouseUp
    /// on release. It finds its subscriber and its gateway connections from its settings.
    /// </summary>
    public abstract class ActionActivator
    {
        private readonly ActionControlSettings settings;

        /// <summary>
        /// Raised when what the action can do may have changed, as when another subscriber is
        /// selected, a gateway connection comes or goes, or a gateway's subscriber list arrives.
        /// </summary>
        public event OnActionActivatorStateChangeDel OnStateChanged;

        protected ActionActivator() : this(new ActionControlSettings(), null)
        {
        }

        protected ActionActivator(ActionControlSettings settings, DispatchController controller)
        {
            this.settings = settings;
            DispatchController = controller;
            if (controller != null)
            {
                controller.OnSelectedUserChanged += (user, channel) => OnStateChanged?.Invoke(ActionActivatorStateChangeEnum.Enabled);
                controller.OnClientConnectionChanged += client => OnStateChanged?.Invoke(ActionActivatorStateChangeEnum.Enabled);
            }
        }

        protected DispatchController DispatchController { get; private set; }

        public string ActionName
        {
            get { return settings.Name; }
        }

        public WizardControlFunction Function
        {
            get { return settings.Function; }
        }

        public abstract bool IsValidNoExceptions();
        public abstract void Validate();
        public abstract bool ImplementsMouseDown { get; }
        public abstract bool ImplementsMouseUp { get; }
        public abstract void MouseDown(PTTSource pttSource);
        public abstract void MouseUp();
        public abstract void Cancel();

        /// <summary>
        /// Whether the action can run now; its button is drawn disabled otherwise.
        /// </summary>
        public bool IsFeatureEnabled()
        {
            return IsValidNoExceptions();
        }

        /// <summary>
        /// The subscriber the settings name: the selected one, or the fixed one. Other modes name
        /// no subscriber here; with throwExceptions that is an error.
        /// </summary>
        protected User GetUserFromSettings(WizardSelectUserSettings userSettings, bool throwExceptions)
        {
            User user = null;
            if (userSettings.SelectedUserMode == WizardSelectUserMode.CurrentlySelected)
            {
                user = DispatchController.SelectedUser;
            }
            else if (userSettings.SelectedUserMode == WizardSelectUserMode.StaticUser)
            {
                user = UserToSettingsConverter.GetUserFromUserSettings(userSettings.StaticUser);
            }
            if (user == null && throwExceptions)
            {
                throw new ActionException("No subscriber is selected.");
            }
            return user;
        }

        /// <summary>
        /// The gateway connections the settings name: all, those of the listed addresses, or the
        /// one on which the user (or else the selected subscriber) was last heard.
        /// </summary>
        protected SharedClientProperties[] GetClientsFromSettings(WizardSelectGatewaySettings gatewaySettings, User user, bool throwExceptions)
        {
            SharedClientProperties[] all = SharedClientProperties.GetAllProperties();
            switch (gatewaySettings.SelectedGatewayMode)
            {
                case WizardSelectGatewayMode.All:
                    return all;
                case WizardSelectGatewayMode.StaticList:
                    TurboVUi_Gateway_Client[] listed = DispatchController.FindClientsByAddress(gatewaySettings.StaticGatewayList);
                    return all.Where(c => listed.Contains(c.client)).ToArray();
                case WizardSelectGatewayMode.CurrentlySelected:
                case WizardSelectGatewayMode.AssignedToUser:
                    User target = user ?? DispatchController.SelectedUser;
                    SharedClientProperties client = target == null ? null : DispatchController.GetClientFromUser(target);
                    return client == null ? new SharedClientProperties[0] : new[] { client };
                default:
                    return new SharedClientProperties[0];
            }
        }

        /// <summary>
        /// Whether one of the connections is up: a gateway that has gone takes no action.
        /// </summary>
        protected static bool HasClient(SharedClientProperties[] clients)
        {
            return clients != null && clients.Any(c => c.client.IsConnected());
        }

        protected static bool IsValidUser(User user)
        {
            return user != null;
        }
    }
}
