/*
 * Tracks one boolean condition and the wall-clock moment it last flipped, so callers can ask how
 * long the current value has held.
 */
using System;

namespace GPSHandler
{
    public class ConditionChangeTimestamp
    {
        public DateTime? ConditionLastChangedTimestamp { get; private set; }
        public DateTime? LastUpdated { get; private set; }
        public bool CurrentCondition { get; private set; }

        /// <summary>
        /// Measured against DateTime.Now, not against event timestamps. If the clock has moved
        /// behind the stored time, the stored time is reset to now and zero is returned, so this
        /// getter can change state.
        /// </summary>
        public TimeSpan TimeInCondition
        {
            get
            {
                if (this.ConditionLastChangedTimestamp.HasValue)
                {
                    DateTime nowTime = DateTime.Now;
                    DateTime lastChangedTime = this.ConditionLastChangedTimestamp.Value;
                    if (nowTime >= lastChangedTime)
                    {
                        TimeSpan timeInCondition = nowTime - lastChangedTime;
                        return timeInCondition;
                    }
                    // clock has gone back, reset clock so times stay digestable.
                    else
                    {
                        this.ConditionLastChangedTimestamp = nowTime;
                    }
                }
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// LastUpdated moves on every call, but the change time moves only on a real flip. Updates
        /// of true at 10:00 and again at 10:05 keep 10:00 as the start.
        /// </summary>
        public void UpdateCondition(bool value, DateTime conditionTimestamp)
        {
            this.LastUpdated = DateTime.Now;
            if (value != this.CurrentCondition)
            {
                this.CurrentCondition = value;
                this.ConditionLastChangedTimestamp = conditionTimestamp;
            }
        }

        public ConditionChangeTimestamp() : this(false)
        {
        }

        /// <summary>
        /// The clock starts at construction, so TimeInCondition grows even before any flip.
        /// </summary>
        public ConditionChangeTimestamp(bool initialCondition)
        {
            this.CurrentCondition = initialCondition;
            this.ConditionLastChangedTimestamp = DateTime.Now;
        }
    }
}
