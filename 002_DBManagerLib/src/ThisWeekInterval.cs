/*
 * Computes the current Sunday-started week, from midnight on the latest Sunday on or before the
 * reference time to midnight seven days later.
 */
using System;

namespace DBManagerLib {
    public class ThisWeekInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            return DateTimeUtil.StartOfWeek(now, DayOfWeek.Sunday);
        }

        public override DateTime getEnd(DateTime now) {
            return DateTimeUtil.EndOfWeek(now, DayOfWeek.Sunday);
        }

        public override string ToString() {
            return "This week";
        }
    }
}
