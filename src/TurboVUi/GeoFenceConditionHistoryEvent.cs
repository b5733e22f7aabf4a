using System;

namespace TurboVUi
{
    /// <summary>
    /// A geofence condition met in the history: the fence's name, where, and the users in it.
    /// </summary>
    public class GeoFenceConditionHistoryEvent : HistoryEventV2
    {
        public string address;
        public string Name;
        public string userNames;
        public GeoFenceRegion Region = new GeoFenceRegion();
        public TimeSpan CondionMetFor;

        public GeoFenceConditionHistoryEvent()
        {
        }

        public GeoFenceConditionHistoryEvent(DateTime timestamp, User user)
        {
            this.timestamp = timestamp;
            this.user = user;
        }
    }
}
