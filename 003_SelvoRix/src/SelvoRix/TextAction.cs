/*
 * Sends a text message to the user chosen in the settings, over clients of the configured
 * gateways, when the control is released. The user comes from textSettings.User rather than the
 * current selection, and it is passed to the client lookup. The message is either fixed text or
 * typed into a dialog, and the operator may be asked to confirm; cancelling either dialog sends
 * nothing. Validity needs settings, at least one client and a user that IsValidUser accepts.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class TextAction : ActionActivator
    {          
        WizardTextSettings textSettings;        
        
        public TextAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.TextSettings == null)
                throw new ArgumentNullException("TextSettings cannot be null");

            this.textSettings = settings.TextSettings;
        }

        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            if (this.textSettings == null)
            {
                isValid = false;
            }
            else
            {
                // The user is resolved first because the client lookup takes it as an argument.
                User selectedUser = GetUserFromSettings(this.textSettings.User, false);
                SharedClientProperties[] clients = GetClientsFromSettings(this.textSettings.Gateways, selectedUser, false);
                if (clients == null)
                {
                    isValid = false;
                }
                else if (!HasClient(clients))
                {
                    isValid = false;
                }
                // The user is checked even after a client failure; each check can only set isValid
                // to false.
                if (selectedUser == null)
                {
                    isValid = false;
                }
                else if (!IsValidUser(selectedUser))
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        public override void Validate()
        {
            if (this.textSettings == null)
            {
                throw new System.ApplicationException("textSettings is NULL");
            }
            User selectedUser = GetUserFromSettings(this.textSettings.User, true);
            SharedClientProperties[] clients = GetClientsFromSettings(this.textSettings.Gateways, selectedUser, true);
            if (!HasClient(clients))
            {
                throw new ActionException("No channel is selected or enabled at this time.");
            }           
            // A failed user check throws a plain Exception, not the ActionException that the
            // channel check above throws.
            if (!IsValidUser(selectedUser))
            {
                throw new System.Exception("No subscriber is selected at this time.");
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
            User selectedUser = GetUserFromSettings(this.textSettings.User, true);
            // These null checks follow Validate; when either value is null, the method returns
            // without sending anything.
            if (selectedUser != null)
            {          
                SharedClientProperties[] clients = GetClientsFromSettings(this.textSettings.Gateways, selectedUser, true);
                if (clients != null)
                {

                    // With a TextFunction other than StaticText or FreeFormText, msg stays empty
                    // and the empty string is sent unless confirmation is declined.
                    string msg = "";
                    
                    if (textSettings.TextOptions.TextFunction == WizardTextFunctionEnum.StaticText)
                    {
                        msg = textSettings.TextOptions.StaticText;
                    }
                    else if (textSettings.TextOptions.TextFunction == WizardTextFunctionEnum.FreeFormText)
                    {
                        SendTextForm form = new SendTextForm();
                        form.TextLabel = "Send text to  " + selectedUser.ToString();
                        form.TextMessage = "";
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            msg = form.TextMessage;
                        }
                        else
                        {
                            // Cancelling the entry dialog ends the action before any confirmation
                            // or send.
                            return;
                        }
                    }

                    if (textSettings.TextOptions.ConfirmBeforeSending)
                    {
                        System.Windows.Forms.DialogResult outcome = System.Windows.Forms.MessageBox.Show("Are you sure you would like to send this Text Message?", "Send Text", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
                        // Only OK continues to the send; Cancel returns without sending.
                        if (outcome == System.Windows.Forms.DialogResult.Cancel || outcome == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }
                    }

                    // The same user and client array resolved above go to the controller together
                    // with the message.
                    this.DispatchController.SendTextMessage(selectedUser, clients, msg);
                }                    
            }           
        }

        public override void Cancel()
        {
            return;
        }

    }
}
