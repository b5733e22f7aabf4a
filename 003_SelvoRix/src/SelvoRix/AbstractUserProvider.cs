/*
 * Wraps a DispatchSubscriberList and exposes only the users that a subclass accepts through
 * ShouldProvideUser. Status queries and change events are filtered by that test, while removal
 * events are passed on unfiltered. The constructor subscribes to the list's four events, so
 * filtering happens as changes arrive rather than being cached. Batch events fall back to one call
 * per item when only the single-item event has subscribers.
 */
using DispatchCore.UserManager;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace SelvoRix
{
    public abstract class AbstractUserProvider : IUserProvider
    {
        private DispatchSubscriberList dispatchSubscriberList;
        public event OnDispatchSubscriberStatusChangeDel OnStatusChange;
        public event OnDispatchSubscribersStatusesChangeDel OnStatusesChange;
        public event OnDispatchSubscriberStatusRemoveDel OnStatusRemove;
        public event OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;

        public AbstractUserProvider(DispatchSubscriberList dispatchSubscriberList)
        {
            this.dispatchSubscriberList = dispatchSubscriberList;
            // Hooking the list's events here is what drives every outgoing event, and the list
            // keeps this provider reachable through these handlers.
            dispatchSubscriberList.OnStatusChange += dispatchSubscriberList_OnStatusChange;
            dispatchSubscriberList.OnStatusesChange += DispatchSubscriberList_OnStatusesChange;
            dispatchSubscriberList.OnStatusRemove += dispatchSubscriberList_OnStatusRemove;
            dispatchSubscriberList.OnStatusesRemove += DispatchSubscriberList_OnStatusesRemove;
        }

        public string[] GetGroupOrder()
        {
            return dispatchSubscriberList.ContactList.GroupOrder;
        }

        public DispatchSubscriberStatus[] GetAllUserStatus()
        {
            // The filter runs again on every call, so a change in ShouldProvideUser's answer shows
            // up the next time this is called.
            return dispatchSubscriberList.GetAllUserStatuses().Where(s => ShouldProvideUser(s.User)).ToArray();
        }

        public DispatchSubscriberStatus GetUserStatus(User user)
        {
            // A user that the filter rejects gives null, so callers must handle null for hidden
            // users.
            if (ShouldProvideUser(user))
                return dispatchSubscriberList.GetUserStatus(user);
            return null;
        }

        private void dispatchSubscriberList_OnStatusChange(DispatchSubscriberStatus status)
        {
            if (ShouldProvideUser(status.User))
                FireUserUpdate(status);
        }

        private void DispatchSubscriberList_OnStatusesChange(DispatchSubscriberStatus[] statuses)
        {
            List<DispatchSubscriberStatus> validStatuses = new List<DispatchSubscriberStatus>();
            for(int i = 0; i < statuses.Length; i++)
            {
                if (ShouldProvideUser(statuses[i].User))
                    validStatuses.Add(statuses[i]);
            }
            // If every status in the batch is filtered out, no event is raised at all.
            if (validStatuses.Count > 0)
                FireUserUpdates(validStatuses.ToArray());
        }

        private void dispatchSubscriberList_OnStatusRemove(User user)
        {
            // Removals skip ShouldProvideUser, so subscribers may receive removals for users whose
            // status they never got.
            FireUserRemove(user);
        }

        private void DispatchSubscriberList_OnStatusesRemove(User[] users)
        {
            FireUsersRemove(users);
        }

        private void FireUserUpdate(DispatchSubscriberStatus userStatus)
        {
            if (OnStatusChange != null)
                OnStatusChange(userStatus);
        }

        private void FireUserUpdates(DispatchSubscriberStatus[] userStatuses)
        {
            // The batch event is preferred; with only OnStatusChange subscribed, three statuses
            // give three separate calls, and with neither subscribed nothing happens.
            if (OnStatusesChange != null)
                OnStatusesChange(userStatuses);
            else if(OnStatusChange != null)
            {
                for (int i = 0; i < userStatuses.Length; i++)
                    OnStatusChange(userStatuses[i]);
            }
        }

        private void FireUserRemove(User user)
        {
            if (OnStatusRemove != null)
                OnStatusRemove(user);
        }

        private void FireUsersRemove(User[] users)
        {
            if (OnStatusesRemove != null)
                OnStatusesRemove(users);
            else if (OnStatusRemove != null)
            {
                for(int i = 0; i < users.Length; i++)
                    OnStatusRemove(users[i]);
            }
        }

        /// <summary>
        /// Subclasses decide visibility here; the same answer governs GetAllUserStatus,
        /// GetUserStatus and change events.
        /// </summary>
        protected abstract bool ShouldProvideUser(User user);
    }
}
