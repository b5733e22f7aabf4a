/*
 * Implements IUserProvider with no users: its events are never raised and each query returns an
 * empty array or null.
 */
using DispatchCore.UserManager;
using TurboVUi;

namespace SelvoRix
{
    public class EmptyUserProvider : IUserProvider
    {
        #region Events
        public event OnDispatchSubscriberStatusChangeDel OnStatusChange;
        public event OnDispatchSubscribersStatusesChangeDel OnStatusesChange;

        public event OnDispatchSubscriberStatusRemoveDel OnStatusRemove;
        public event OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;
        #endregion

        public DispatchSubscriberStatus[] GetAllUserStatus()
        {
            return new DispatchSubscriberStatus[0];
        }

        /// <summary>
        /// Returns null for any user, so callers must cope with a missing status.
        /// </summary>
        public DispatchSubscriberStatus GetUserStatus(User user) 
        {
            return null;
        }

        public string[] GetGroupOrder()
        {
            return new string[] { };
        }
    }
}
