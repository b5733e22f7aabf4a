using System;

namespace TurboVUi
{
    /// <summary>
    /// A stop in the history: where a user stood still, and for how long.
    /// </summary>
    public class StopHistoryEvent : GPSHistoryEventV2
    {
        public TimeSpan stoppedFor;
    }
}
