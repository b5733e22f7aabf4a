using System;

namespace TurboVUi
{
    /// <summary>
    /// A user becoming available or unavailable, in the history.
    /// </summary>
    public class UserStatusHistoryEventV2 : HistoryEventV2
    {
        public bool available;

        public UserStatusHistoryEventV2()
        {
        }

        public UserStatusHistoryEventV2(DateTime timestamp, User user, ushort chan, ushort zone, bool available)
            : base(timestamp, user, chan, zone)
        {
            this.available = available;
        }
    }
}
