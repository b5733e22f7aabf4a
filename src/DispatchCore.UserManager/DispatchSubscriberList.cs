using System.Linq;
using TurboVUi;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// The dispatcher's view of the subscribers that its gateways report.
    /// </summary>
    public class DispatchSubscriberList
    {
        private readonly GatewaySubscriberList gatewayList;

        public event OnDispatchSubscriberStatusChangeDel OnStatusChange;
        public event OnDispatchSubscribersStatusesChangeDel OnStatusesChange;
        public event OnDispatchSubscriberStatusRemoveDel OnStatusRemove;
        public event OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;

        public DispatchSubscriberList(GatewaySubscriberList gatewayList)
        {
            this.gatewayList = gatewayList;
            ContactList = new ContactList(this);
        }

        /// <summary>
        /// The contact groups of the subscribers.
        /// </summary>
        public ContactList ContactList { get; private set; }

        public DispatchSubscriberStatus[] GetAllUserStatuses()
        {
            lock (gatewayList.statuses)
            {
                return gatewayList.statuses.ToArray();
            }
        }

        /// <summary>
        /// The status of the user, or null for a user the list does not hold.
        /// </summary>
        public DispatchSubscriberStatus GetUserStatus(User user)
        {
            return GetAllUserStatuses().FirstOrDefault(s => s.User.IsEqualTo(user));
        }
    }
}
