/*
 * Puts the clients of the configured gateways into emergency after the operator confirms a Yes/No
 * prompt on release. The settings choose between a plain EnterEmergency and EmergencyRevert.
 * EmergencyRevert also passes a revert zone and channel, a revert time in seconds, and a return
 * zone and channel. Validity needs only a settings object and at least one client; no user is
 * involved.
 */
using System;
using TurboVUi;
using ComponentFactory.Krypton.Toolkit;

namespace SelvoRix
{    
    public class SendEmergencyAction : ActionActivator
    {          
        WizardEmergencySettings emergSettings;

        public SendEmergencyAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.EmergencySettings == null) 
                throw new ArgumentNullException("EmergencySettings cannot be null");

            this.emergSettings = settings.EmergencySettings;
        }

        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            if (this.emergSettings == null)
            {
                isValid = false;
            }
            else
            {
                // Uses the plural Gateways setting, with no user, to pick the clients.
                SharedClientProperties[] clients = GetClientsFromSettings(this.emergSettings.Gateways, null, false);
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
            if (this.emergSettings == null)
            {
                throw new System.ApplicationException("emergSettings is NULL");
            }
            SharedClientProperties[] clients = GetClientsFromSettings(this.emergSettings.Gateways, null, true);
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

        public override void MouseDown(PTTSource pttSource)
        {
            return;
        }

        public override void MouseUp()
        {
            System.Windows.Forms.DialogResult result = KryptonMessageBox.Show("Activate emergency?", this.ActionName,System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);

            // The box offers Yes and No, so Yes is the answer that proceeds; No closes the box
            // without validating or sending.
            if (result == System.Windows.Forms.DialogResult.OK || result == System.Windows.Forms.DialogResult.Yes)
            {
                // Validation runs only after confirmation, so an invalid setup still shows the
                // prompt first and then throws ActionException.
                this.Validate();
                SharedClientProperties[] clients = GetClientsFromSettings(this.emergSettings.Gateways, null, true);
                if (this.emergSettings.RevertChannel)
                {
                    this.DispatchController.EmergencyRevert(clients, this.emergSettings.revertZone, this.emergSettings.revertChan, this.emergSettings.revertTimeSecs, this.emergSettings.returnZone, this.emergSettings.returnChan);
                    // The revert path returns here, so EnterEmergency is not also called.
                    return;
                }
                // Reached only when RevertChannel is false.
                this.DispatchController.EnterEmergency(clients);      
            }
        }

        public override void Cancel()
        {
            return;
        }

    }
}
