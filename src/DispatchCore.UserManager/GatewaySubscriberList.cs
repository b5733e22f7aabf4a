using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// The subscribers that the gateways report, with their statuses.
    /// </summary>
    public class GatewaySubscriberList
    {
        /// <summary>
        /// Whether subscribers that the list does not hold yet are taken in when a gateway reports
        /// them; every caller passes true.
        /// </summary>
        private readonly bool addUnknownSubscribers;

        internal readonly List<DispatchSubscriberStatus> statuses = new List<DispatchSubscriberStatus>();

        /// <summary>
        /// What each connected gateway reports.
        /// </summary>
        private readonly Dictionary<TurboVUi_Gateway_Client, GatewaySubscriber[]> reports = new Dictionary<TurboVUi_Gateway_Client, GatewaySubscriber[]>();

        internal event OnDispatchSubscribersStatusesChangeDel OnStatusesChange;
        internal event OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;

        public GatewaySubscriberList(bool addUnknownSubscribers)
        {
            this.addUnknownSubscribers = addUnknownSubscribers;
        }

        /// <summary>
        /// What a connected gateway reports now: its subscribers are available, under their names
        /// and in the contact groups that the gateways give them; one that no gateway reports any
        /// more leaves the list.
        /// </summary>
        public void SetGatewaySubscribers(TurboVUi_Gateway_Client gateway, GatewaySubscriber[] subscribers)
        {
            List<DispatchSubscriberStatus> changed = new List<DispatchSubscriberStatus>();
            List<User> removed = new List<User>();
            lock (statuses)
            {
                GatewaySubscriber[] before;
                reports.TryGetValue(gateway, out before);
                reports[gateway] = subscribers;
                foreach (GatewaySubscriber subscriber in subscribers)
                {
                    DispatchSubscriberStatus status = statuses.FirstOrDefault(s => s.User.IsEqualTo(subscriber.User));
                    if (status == null && addUnknownSubscribers)
                    {
                        status = new DispatchSubscriberStatus(subscriber.User);
                        statuses.Add(status);
                    }
                    // A new status always changes: it becomes available.
                    if (status != null && Update(status))
                    {
                        changed.Add(status);
                    }
                }
                foreach (GatewaySubscriber gone in (before ?? new GatewaySubscriber[0]).Where(b => !subscribers.Any(s => s.User.IsEqualTo(b.User))))
                {
                    if (Reporting(gone.User).Length == 0)
                    {
                        statuses.RemoveAll(s => s.User.IsEqualTo(gone.User));
                        removed.Add(gone.User);
                    }
                }
            }
            Raise(changed.ToArray(), removed.ToArray());
        }

        /// <summary>
        /// A gateway that went away: the subscribers that no other gateway reports are unavailable.
        /// </summary>
        public void GatewayLost(TurboVUi_Gateway_Client gateway)
        {
            List<DispatchSubscriberStatus> changed = new List<DispatchSubscriberStatus>();
            lock (statuses)
            {
                GatewaySubscriber[] before;
                if (!reports.TryGetValue(gateway, out before))
                {
                    return;
                }
                reports.Remove(gateway);
                foreach (GatewaySubscriber subscriber in before)
                {
                    DispatchSubscriberStatus status = statuses.FirstOrDefault(s => s.User.IsEqualTo(subscriber.User));
                    if (status != null && Update(status))
                    {
                        changed.Add(status);
                    }
                }
            }
            Raise(changed.ToArray(), new User[0]);
        }

        /// <summary>
        /// The reports of the gateways that name the user.
        /// </summary>
        private GatewaySubscriber[] Reporting(User user)
        {
            return reports.Values.SelectMany(r => r).Where(s => s.User.IsEqualTo(user)).ToArray();
        }

        /// <summary>
        /// Sets the status from the reports of the gateways; tells whether it changed.
        /// </summary>
        private bool Update(DispatchSubscriberStatus status)
        {
            GatewaySubscriber[] reported = Reporting(status.User);
            bool available = reported.Length > 0;
            string[] groups = available ? reported.SelectMany(s => s.ContactGroups).Distinct().ToArray() : status.GroupNames;
            string name = available ? reported[reported.Length - 1].User.name : status.User.name;
            bool changed = available != status.IsAvailable || !groups.SequenceEqual(status.GroupNames) || name != status.User.name;
            status.IsAvailable = available;
            status.GroupNames = groups;
            status.User.name = name;
            status.Alias = status.User.ToDisplayString();
            return changed;
        }

        private void Raise(DispatchSubscriberStatus[] changed, User[] removed)
        {
            if (removed.Length > 0)
            {
                OnStatusesRemove?.Invoke(removed);
            }
            if (changed.Length > 0)
            {
                OnStatusesChange?.Invoke(changed);
            }
        }
    }
}
