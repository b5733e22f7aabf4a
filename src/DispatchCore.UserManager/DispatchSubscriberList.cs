namespace DispatchCore.UserManager
{
    /// <summary>
    /// The dispatcher's view of the subscribers that its gateways report.
    /// </summary>
    public class DispatchSubscriberList
    {
        private readonly GatewaySubscriberList gatewayList;

        public DispatchSubscriberList(GatewaySubscriberList gatewayList)
        {
            this.gatewayList = gatewayList;
        }

        public DispatchSubscriberStatus[] GetAllUserStatuses()
        {
            lock (gatewayList.statuses)
            {
                return gatewayList.statuses.ToArray();
            }
        }
    }
}
