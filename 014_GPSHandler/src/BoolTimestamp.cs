using System;
using TurboVUi;

namespace GPSHandler
{
    /// <summary>
    /// Raises an event and continously raises the event while the conditions for a flag are met
    /// </summary>
    public class BoolTimestamp
    {
        /// <summary>
        /// A raised state needs both flags: the requirements and the persistence time.
        /// </summary>
        public bool ConditionRequirementsMet { get; set; }

        public bool ConditionPersistenceMet { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>
        /// holds a user's last recorded gps history event for reference when users have met the condition.
        /// </summary>
        public GPSHistoryEventV2 GPSHistoryEvent { get; set; }

        public BoolTimestamp(bool value)
        {
            this.ConditionRequirementsMet = value;
            this.ConditionPersistenceMet = false;
            this.Timestamp = DateTime.Now;
        }

        /// <summary>
        /// This constructor leaves ConditionPersistenceMet at its default of false.
        /// </summary>
        public BoolTimestamp(bool value, DateTime timestamp)
        {
            this.ConditionRequirementsMet = value;
            this.Timestamp = timestamp;
        }

        public bool ShouldRaiseEvent
        {
            get { return ConditionRequirementsMet && ConditionPersistenceMet; }
        }

        /// <summary>
        /// If the clock has gone back, the result is clamped to zero and the timestamp is reset to
        /// now.
        /// </summary>
        public TimeSpan ElapsedTimeSinceTimestamp()
        {
            TimeSpan dt = DateTime.Now - Timestamp;
            if (dt < TimeSpan.Zero)
            {
                dt = TimeSpan.Zero;
                this.Timestamp = DateTime.Now;
            }
            return dt;
        }
    }
}
