using System;

namespace TurboVUi
{
    /// <summary>
    /// An event of the dispatch history: when, from which user, and the gateway, zone and channel
    /// it came through.
    /// </summary>
    public class HistoryEventV2 : HistoryEvent
    {
        public DateTime timestamp;
        public User user;
        public int chan;
        public int zone;
        public string gatewayName;
        public string gatewayIPAddress;
        public ulong gatewayMAC;
        public string zoneName;
        public string channelName;

        public HistoryEventV2()
        {
        }

        public HistoryEventV2(DateTime timestamp, User user, int chan, int zone)
        {
            this.timestamp = timestamp;
            this.user = user;
            this.chan = chan;
            this.zone = zone;
        }
    }
}
