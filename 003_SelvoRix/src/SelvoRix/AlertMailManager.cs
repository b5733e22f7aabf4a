/*
 * Turns dispatch controller events into alert email. Geofence condition starts and radio
 * emergencies each look up the addresses of configured contact groups and queue one message per
 * address on an AsyncEmailClient, whose failures are logged and re-raised as OnFailedToSendMail. A
 * condition that stays met is mailed once: its ID is kept in a map entry with a 30-minute life
 * span, each repeat renews that span, and the condition-finished event removes the entry so the
 * next start mails again. Dispose must be called to detach the three controller handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TurboVUi;
using GPSHandler;
using DBManagerLib;
using Shared;
using System.Net.Mail;

using System.Security;

using FileLogLib;

namespace SelvoRix
{
    public class AlertMailManager
    {
        readonly ContactSettings contactSettings;
        readonly DispatchController controller;
        AsyncEmailClient asyncClient;
        /// <summary>
        /// Keyed by the condition state's UniqueID; an entry means mail for that condition has
        /// already been queued and must not be repeated while the entry lives.
        /// </summary>
        readonly ExpirableDictionary<string, FenceConditionState> ongoingConditionMap;
        IAlertMailClient mailClient;

        public event Action<string/*message*/, Exception> OnFailedToSendMail;

        /// <summary>
        /// With the null client every message is accepted and discarded, and the empty settings
        /// supply no contact groups.
        /// </summary>
        public AlertMailManager(DispatchController controller) : this(controller, new NullEmailClient(), new ContactSettings()) 
        {

        }

        public AlertMailManager(DispatchController controller, IAlertMailClient client, ContactSettings settings)
        {
            if (controller == null)
                throw new ArgumentNullException("controller cannot be null");
            if (client == null)
                throw new ArgumentNullException("client cannot be null");
            if (settings == null)
                throw new ArgumentNullException("contact settings cannot be null");

            ongoingConditionMap = new ExpirableDictionary<string, FenceConditionState>();
            this.controller = controller;
            contactSettings = settings;
            MailClient = client;

            // These subscriptions keep this object reachable from the controller until Dispose
            // removes them.
            controller.OnGeofenceConditionMet += new ConditionMet(controller_OnFenceConditionMet);
            controller.OnGeofenceConditionFinished += new ConditionFinished(controller_OnConditionFinished);
            controller.OnEmergencyReceive += new OnEmergencyReceiveDel(Controller_OnEmergencyReceive);
        }

        void Controller_OnEmergencyReceive(TurboVUi_Gateway_Client sender, User user)
        {
            // Recipients come from the controller's emergency notification group IDs rather than
            // from a fence condition, so emergencies are never throttled by the condition map.
            IEnumerable<string> recipients = GetEmailContacts(controller.EmergencyNotificationIds);
            string subject = "ObleRo Emergency Notification";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Received emergency from radio: " + user.ToDisplayString());
            sb.AppendLine("Gateway: " + sender.GatewayName);
            sb.AppendLine("Channel: " + sender.ChannelName);
            sb.AppendLine("Zone: " + sender.ZoneName);

            asyncClient.SendEmail(subject, sb.ToString(), recipients);
        }

        public void SendAsyncEmail(string subject, string body, IEnumerable<string> recipients)
        {
            asyncClient.SendEmail(subject, body, recipients);
        }

        void controller_OnConditionFinished(FenceConditionState state)
        {
            lock (ongoingConditionMap)
            {
                // allow new condition mets to be sent.
                ongoingConditionMap.RemoveItem(state.UniqueID);
            }
        }

        /// <summary>
        /// Unregister from Controller events.
        /// </summary>
        public void Dispose()
        {
            // Removing a newly created delegate works because delegates compare equal when they
            // wrap the same method on the same instance.
            controller.OnGeofenceConditionMet -= new ConditionMet(controller_OnFenceConditionMet);
            controller.OnGeofenceConditionFinished -= new ConditionFinished(controller_OnConditionFinished);
            controller.OnEmergencyReceive -= new OnEmergencyReceiveDel(Controller_OnEmergencyReceive);
        }

        public IAlertMailClient MailClient
        {
            get
            {
                return mailClient;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Mail client cannot be null");

                mailClient = value;
                // Each assignment builds a new AsyncEmailClient around the new client and hooks
                // its failure event; the constructor assigns through this property so asyncClient
                // exists before any handler can send.
                asyncClient = new AsyncEmailClient(mailClient);
                asyncClient.OnFailedToSendEmail += new Action<string,Exception>(asyncClient_OnFailedToSendEmail);
            }
        }

        void asyncClient_OnFailedToSendEmail(string message, Exception e)
        {
            FileLog.Error("AlertMailManager.asyncClient_OnFailedToSendEmail: " + message + " Exception: " + (e?.ToString()));

            if (OnFailedToSendMail != null)
                OnFailedToSendMail(message, e);
        }

        /// <summary>
        /// Get the EMAIL for a the contacts.  This is not the name.
        /// </summary>
        /// <param name="emailContactIds"></param>
        /// <returns></returns>
        IEnumerable<string> GetEmailContacts(IEnumerable<int> emailContactIds)
        {
            // Keeps only groups whose UID is among the requested IDs, flattens their contacts and
            // drops duplicate addresses, so a contact in two selected groups gets one message. The
            // query is lazy and re-runs each time it is enumerated, reading contactSettings at
            // that moment.
            var contacts = contactSettings.contactGroups.Where(s => 
                            emailContactIds.Contains(s.contactGroupUID))
                            .SelectMany(s => s.contacts)
                            .Select(s => s.GetContactAddress()) // get the email
                            .Distinct();

            return contacts;
        }

        void controller_OnFenceConditionMet(FenceConditionState state)
        {
            lock (ongoingConditionMap)
            {
                // Example: condition X is met at minute 0, mail is queued and the entry lives to
                // minute 30; met again at minute 20, nothing is sent and the span restarts from
                // minute 20; once the finished event removes X, the next met mails at once.
                if (!ongoingConditionMap.ContainsKey(state.UniqueID))
                {   // don't send a ongoing condition met for the next 30 minutes.
                    ongoingConditionMap.AddItem(state.UniqueID, state, TimeSpan.FromMinutes(30));

                    IEnumerable<string> contacts = GetEmailContacts(state.FenceCondition.contactGroupUIDs);
                    string subject = getSubjectFor(state);
                    string body = getBodyFor(state);

                    asyncClient.SendEmail(subject, body, contacts);
                }
                else
                {
                    ongoingConditionMap.ResetItemLifeSpan(state.UniqueID, TimeSpan.FromMinutes(30));
                }
            }
        }

        string getSubjectFor(FenceConditionState state)
        {
            String cgName = state.FenceCondition.GetName(controller.GPSController.DistanceConversion.OutputUnits);

            // Conditions with a generated name become "user name"; the others keep their own name
            // followed by user, alert type and inside/outside in brackets. Both branches read
            // Users[0], so the state must carry at least one user.
            if (!state.FenceCondition.HasGeneratedName(controller.GPSController.DistanceConversion.OutputUnits))
            {
                // build our custom type if not speeding or stop
                string alertType = GetFenceTypeFriendlyName(state.FenceCondition.fenceType);

                cgName += " - (" + state.Users[0] + " " + alertType + " " + getHitTestFriendly(state.FenceCondition.HitTest) + ")";
            }
            else
            {
                // normal speeding, stop, and zone enter/exit
                cgName = state.Users[0] + " " + state.FenceCondition.GetName(controller.GPSController.DistanceConversion.OutputUnits);
            }
            
            return cgName;
        }

        string getHitTestFriendly(HitTestType hitTest)
        {
            switch (hitTest)
            {
                case HitTestType.INSIDE:
                    return "Inside";
                case HitTestType.OUTSIDE:
                    return "Outside";
            }
            // Any value other than INSIDE or OUTSIDE throws, and the exception propagates out of
            // the condition-met handler.
            throw new ArgumentException("Unsupported hit test type");
        }

        string GetFenceTypeFriendlyName(FenceType type)
        {
            switch (type)
            {
                case FenceType.SPEED:
                    return "Speeding";
                case FenceType.STOP:
                    return "Stopped";
                case FenceType.HIT_TEST:
                    // Hit-test fences add no type word, so the bracket reads as the user, two
                    // spaces, then Inside or Outside.
                    return "";
            }

            throw new ArgumentException("Unsupported fence type.");
        }

        string getBodyFor(FenceConditionState state)
        {
            string generatedName = state.FenceCondition.GeneratedName(controller.GPSController.DistanceConversion.OutputUnits);
            // persistenceMS is in milliseconds; for example 300000 becomes a five-minute TimeSpan
            // before formatting.
            string duration = TimeSpanFormat.ToLongString(TimeSpan.FromMilliseconds(state.FenceCondition.persistenceMS));

            return  "On Geo-Fence: " + state.FenceLogic.Fence.Name +
                    "\n\nCondition Met: " + generatedName +
                    "\n\nDuration: " + duration +
                    "\n\nUser: " + state.Users[0];
        }
    }
}
