/*
 * Computes the previous full clock hour: the reference time is truncated to its hour and stepped
 * back one, and the end is one hour later. For example, 10:47 gives 09:00 to 10:00.
 */
using System;

namespace DBManagerLib {
    public class LastHourInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            TimeSpan span = TimeSpan.FromHours(1);
            now = new DateTime((now.Ticks / span.Ticks) * span.Ticks);
            now = now.AddHours(-1);
            return now;
        }

        public override DateTime getEnd(DateTime time) {
            DateTime end = getStart(time);
            end = end.AddHours(1);
            return end;
        }

        /// <summary>
        /// Shows the start hour of the last GetTimeInterval call in the current culture's short
        /// time pattern.
        /// </summary>
        public override string ToString() {
            return "Last hour (" + string.Format("{0:t}", getStart(ReferenceTime)) + ")";
        }
    }
}
