/*
 * Sends a radio check to the currently selected single subscriber through the clients of the
 * configured gateway when the control is released. Clients are looked up with no user, and the
 * client check comes before the user check. IsValidNoExceptions reports false when there is no
 * client, no user, or the user is a group. Validate throws on the same conditions, and MouseUp
 * validates before handing the user and clients to the controller's RadioCheck.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class RadioCheckAction : ActionActivator
    {
        private WizardRadioCheckSettings radioCheckSettings;
        private WizardSelectUserSettings userSettings = new WizardSelectUserSettings();
        private DispatchController controller;

        public RadioCheckAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.RadioCheckSettings == null)
                throw new ArgumentNullException("RadioCheckSettings cannot be null");

            this.radioCheckSettings = settings.RadioCheckSettings;
            this.controller = controller;
            // The user is always the current selection at the moment of the check, never one
            // stored in the settings.
            this.userSettings.SelectedUserMode = WizardSelectUserMode.CurrentlySelected;
        }


        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            if (this.radioCheckSettings == null)
            {
                isValid = false;
            }
            else
            {
                SharedClientProperties[] clients = GetClientsFromSettings(this.radioCheckSettings.Gateway, null, false);
                if (clients == null)
                {
                    isValid = false;
                }
                else if (!HasClient(clients))
                {
                    isValid = false;
                }
            }
            // The user check runs whatever the client result was, but it can only turn isValid to
            // false, never back to true.
            User selectedUser = GetUserFromSettings(this.userSettings, false);
            if (selectedUser == null)
            {
                isValid = false;
            }
            else if (selectedUser.isGroup)
            {
                isValid = false;
            }
            return isValid;
        }

        public override void Validate()
        {
            if (this.radioCheckSettings == null)
            {
                // Missing settings raise ApplicationException, which is a different type from the
                // ActionException used for the selection checks below.
                throw new System.ApplicationException("radioCheckSettings is NULL");
            }
            SharedClientProperties[] clients = GetClientsFromSettings(this.radioCheckSettings.Gateway, null, true);
            if (!HasClient(clients))
            {
                throw new ActionException("No channel is selected or enabled at this time.");
            }
            User selectedUser = GetUserFromSettings(this.userSettings, true);
            if (selectedUser == null)
            {
                throw new ActionException("No subscriber is selected.");
            }
            if (selectedUser.isGroup)
            {
                throw new ActionException("Cannot radio check a radio group.");
            }
        }

        public override bool ImplementsMouseDown
        {
            get  { return false; }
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

            // Clients and user are resolved again after Validate, so RadioCheck gets the state at
            // the moment of release.
            SharedClientProperties[] clients = GetClientsFromSettings(this.radioCheckSettings.Gateway, null, true);

            User selectedUser = GetUserFromSettings(this.userSettings, true);

            this.controller.RadioCheck(selectedUser, clients);
        }


        public override void Cancel()
        {
            return;
        }

    }
}
