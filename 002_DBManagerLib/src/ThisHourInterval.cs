/*
 * Computes the current clock hour: the reference time is truncated to the hour and the end is one
 * hour later. For example, 10:47 gives 10:00 to 11:00.
 */
using System;

namespace DBManagerLib {
    public class ThisHourInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            return DateTimeUtil.RoundToHour(now);
        }

        public override DateTime getEnd(DateTime time) {
            return getStart(time).AddHours(1);
        }

        public override string ToString() {
            return "This hour (" + string.Format("{0:t}", getStart(ReferenceTime)) + ")";
        }
    }
}
