/*
 * Turns a configured control into a GPS locate request for the currently selected single
 * subscriber. IsValidNoExceptions and Validate run the same checks (a selected user, not a group,
 * at least one client for the configured gateway), the first returning false and the second
 * throwing ActionException. Only the mouse-up acts: it validates, then resolves the user and
 * clients again and passes them to the controller's GPSImmediateLocate.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class GpsUpdateAction : ActionActivator
    {
        private WizardGpsUpdateSettings gpsUpdateSettings;
        private WizardSelectUserSettings userSettings = new WizardSelectUserSettings();
        private DispatchController controller;

        public GpsUpdateAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.GpsUpdateSettings == null)
                throw new ArgumentNullException("GpsUpdateSettings cannot be null");

            this.gpsUpdateSettings = settings.GpsUpdateSettings;
            this.controller = controller;
            // The user is always the one selected at the moment the action is checked or run,
            // never one stored in the settings.
            this.userSettings.SelectedUserMode = WizardSelectUserMode.CurrentlySelected;
        }

        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            User selectedUser = GetUserFromSettings(this.userSettings, false);
            if (selectedUser == null)
            {
                isValid = false;
            }
            else
            {
                if (selectedUser.isGroup)
                {
                    isValid = false;
                }

                // This lookup still runs when the user is a group; the result stays false anyway,
                // because isValid is only ever set to false after its first assignment.
                SharedClientProperties[] clients = GetClientsFromSettings(this.gpsUpdateSettings.Gateway, selectedUser, false);
                if (clients == null)
                {
                    isValid = false;
                }
                else if (!HasClient(clients))
                {
                    isValid = false;
                }
            }
            return isValid;
        }


        public override void Validate()
        {
            User selectedUser = GetUserFromSettings(this.userSettings, true);
            if (selectedUser == null)
            {
                throw new ActionException("No subscriber is selected.");
            }
            if (selectedUser.isGroup)
            {
                throw new ActionException("Cannot GPS Update a radio group.");
            }
            SharedClientProperties[] clients = GetClientsFromSettings(this.gpsUpdateSettings.Gateway, selectedUser, true);
            if (!HasClient(clients))
            {
                throw new ActionException("No channel is selected or enabled at this time.");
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


        /// <summary>
        /// Does nothing; ImplementsMouseDown is false, so the action fires on release only.
        /// </summary>
        public override void MouseDown(PTTSource pttSource)
        {
            return;
        }

        public override void MouseUp()
        {
            this.Validate();
            // The user and clients are resolved again after Validate rather than reused, so the
            // locate uses whatever is selected at this moment.
            User selectedUser = GetUserFromSettings(this.userSettings, true);
            SharedClientProperties[] clients = GetClientsFromSettings(this.gpsUpdateSettings.Gateway, selectedUser, true);
            this.controller.GPSImmediateLocate(selectedUser, clients);
        }

        public override void Cancel()
        {
            return;
        }

    }
}
