using System;
namespace GPSHandler
{
    /// <summary>
    /// A wrapper class that takes in a timestamp because it requires a combination of a timestamp
    /// and some boolean condition/flag to do some processing for persistence of a condition.
    /// It also takes in a DateTime so that a user can keep track of when an event or condition occured, so
    /// that the processing latency is not reflected in the time sent to the client.
    /// </summary>
    public class BoolWrapper
    {
        /// <summary>
        /// The Value
        /// </summary>
        /// <value>The value.</value>
        public bool Value { get; set; }
        /// <summary>
        /// When/where the bool value was found. This can be a location and a time. This is the date when the condition was met.
        /// </summary>
        /// <value>The time.</value>
        public DateTime? TimeConditionMet { get; set; }

        /// <summary>
        /// A null time means no sub-check reported when its condition was met.
        /// </summary>
        public BoolWrapper(bool value, DateTime? time)
        {
            this.Value = value;
            this.TimeConditionMet = time;
        }
    }
}
