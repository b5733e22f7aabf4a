/*
 * Sends an SMS text / email to the contacts of the groups picked for emergency notifications when
 * the mouse button is released. The constructor stores the text and contact settings, and MouseUp
 * validates them and resolves the groups to distinct addresses. It then takes the body from static
 * text or a prompt, optionally asks for confirmation, and passes subject, body and addresses to
 * the controller's mail manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelvoRix
{
    class EmailTextMessageAction : ActionActivator
    {
        WizardTextSettings textSettings;
        ContactSettings _contactSettings;
        DispatchController _controller;

        /// <summary>
        /// Throws on null text settings, controller or contact settings before any field is
        /// assigned.
        /// </summary>
        public EmailTextMessageAction(ActionControlSettings settings, DispatchController controller,ContactSettings contactSettings) : base(settings, controller)
        {
            if (settings.TextSettings == null) { throw new ArgumentNullException("TextSettings cannot be null"); }
            if (controller == null) { throw new ArgumentNullException("DispatchController cannot be null"); }
            if (contactSettings == null) { throw new ArgumentNullException("ContactSettings cannot be null"); }

            textSettings = settings.TextSettings;
            _controller = controller;
            _contactSettings = contactSettings;
        }

        /// <summary>
        /// Same checks as Validate, reported as a boolean instead of an exception.
        /// </summary>
        public override bool IsValidNoExceptions()
        {
            bool returnvalue = true;
            if(textSettings == null) { returnvalue = false; }
            if(_contactSettings == null) { returnvalue = false; }
            return returnvalue;
        }
        public override void Validate()
        {
            if (textSettings == null) { throw new ApplicationException("textSettings is NULL"); }
            if (_contactSettings == null) { throw new ApplicationException("ContactSettings is NULL"); }
        }
        public override bool ImplementsMouseDown { get { return false; } }

        /// <summary>
        /// Only release is handled, so one send is attempted per click.
        /// </summary>
        public override bool ImplementsMouseUp { get { return true; } }
        public override void MouseDown(PTTSource pttSource)
        {
            
        }

        public override void MouseUp()
        {
            Validate();
            // With no groups selected nothing is sent and no prompt appears.
            if (textSettings.User.EmergencyNotifications.Count > 0)
            {
                // The query is deferred, so Count() in the label enumerates it again against the
                // current contact groups.
                IEnumerable<string> PhoneNumbers = GetEmailContacts(textSettings.User.EmergencyNotifications);
                if (PhoneNumbers != null)
                {
                    string text = "";

                    // Static text is sent as configured and free-form text is asked for; any other
                    // function keeps the initial empty body.
                    if(textSettings.TextOptions.TextFunction == WizardTextFunctionEnum.StaticText)
                    {
                        text = textSettings.TextOptions.StaticText;
                    }
                    else if (textSettings.TextOptions.TextFunction == WizardTextFunctionEnum.FreeFormText)
                    {
                        //show prompt for text
                        SendTextForm form = new SendTextForm();
                        form.TextLabel = "Send SMS Text / Email to " + PhoneNumbers.Count() + " destinations.";

                        form.TextMessage = "";
                        DialogResult dialogResult = form.ShowDialog();

                        if (dialogResult == DialogResult.OK)
                        {
                            text = form.TextMessage;
                        }
                        else
                        {
                            // Cancelling the prompt ends here, before confirmation and sending.
                            return; //user cancelled so lets get out here                            
                        }
                    }

                    if (textSettings.TextOptions.ConfirmBeforeSending == true)
                    {
                        DialogResult result = MessageBox.Show("Are you sure you would like to send this SMS Text / Email Message?", "Send SMS Text / Email", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        // An OKCancel box returns OK or Cancel, so Cancel is the refusal that
                        // stops the send.
                        if (result == DialogResult.Cancel || result == DialogResult.No) { return; }
                    }

                    String subject = "ObleRo Notification";
                    _controller.MailManager.SendAsyncEmail(subject, text, PhoneNumbers);
                }
            }
        }

        public override void Cancel()
        {

        }

        /// <summary>
        /// Keeps groups whose UID is in the list, flattens their contacts and removes duplicate
        /// addresses; for example, groups 1 {a, b} and 2 {b, c} with ids [1, 2] give a, b, c, and
        /// the prompt reports 3 destinations.
        /// </summary>
        private IEnumerable<string> GetEmailContacts(IEnumerable<int> emailContactIds)
        {
            return _contactSettings.contactGroups
                .Where(s => emailContactIds.Contains(s.contactGroupUID))
                .SelectMany(s => s.contacts)
                .Select(s=>s.GetContactAddress()).Distinct();
        }
            
    }
}
