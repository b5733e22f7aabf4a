/*
 * Computes the previous Sunday-started week by going back seven days and taking that week's
 * bounds. The end is the midnight that starts the current week.
 */
using System;

namespace DBManagerLib {
    public class LastWeekInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            return DateTimeUtil.StartOfWeek(now.AddDays(-7), DayOfWeek.Sunday);
        }

        public override DateTime getEnd(DateTime now) {
            return DateTimeUtil.EndOfWeek(now.AddDays(-7), DayOfWeek.Sunday);
        }

        public override string ToString() {
            return "Last week";
        }

    }

}
