using System.Linq;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// The contact groups that the subscribers belong to.
    /// </summary>
    public class ContactList
    {
        private readonly DispatchSubscriberList subscribers;

        public ContactList(DispatchSubscriberList subscribers)
        {
            this.subscribers = subscribers;
        }

        /// <summary>
        /// The names of the groups, each once, in the order the subscribers first name them.
        /// </summary>
        public string[] GroupOrder
        {
            get { return subscribers.GetAllUserStatuses().SelectMany(s => s.GroupNames).Distinct().ToArray(); }
        }
    }
}
