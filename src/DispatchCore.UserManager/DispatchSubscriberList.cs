using System.Linq;
using Shared;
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
            gatewayList.OnStatusesChange += gatewayList_OnStatusesChange;
            gatewayList.OnStatusesRemove += gatewayList_OnStatusesRemove;
        }

        /// <summary>
        /// Tells the statuses that the gateways changed, on the UI thread, where the lists and
        /// buttons that show them live: one alone through OnStatusChange, more through
        /// OnStatusesChange.
        /// </summary>
        private void gatewayList_OnStatusesChange(DispatchSubscriberStatus[] statuses)
        {
            UIHandler.Instance.BeginInvoke(() =>
            {
                if (statuses.Length == 1)
                    OnStatusChange?.Invoke(statuses[0]);
                else
                    OnStatusesChange?.Invoke(statuses);
            });
        }

        /// <summary>
        /// Tells a status that the console changed (a call heard or sent) as the gateways' changes
        /// are told.
        /// </summary>
        public void StatusChanged(DispatchSubscriberStatus status)
        {
            gatewayList_OnStatusesChange(new[] { status });
        }

        private void gatewayList_OnStatusesRemove(User[] users)
        {
            UIHandler.Instance.BeginInvoke(() =>
            {
                if (users.Length == 1)
                    OnStatusRemove?.Invoke(users[0]);
                else
                    OnStatusesRemove?.Invoke(users);
            });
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
