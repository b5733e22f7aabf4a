using System.Collections.Generic;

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

        public GatewaySubscriberList(bool addUnknownSubscribers)
        {
            this.addUnknownSubscribers = addUnknownSubscribers;
        }
    }
}
