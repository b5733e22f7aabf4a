namespace TurboVUi
{
    /// <summary>
    /// An event of the dispatch history, with the gateway, zone and channel it came through.
    /// </summary>
    public class HistoryEventV2
    {
        public string gatewayName;
        public string gatewayIPAddress;
        public string zoneName;
        public string channelName;
    }
}
