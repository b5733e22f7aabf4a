/*
 * Computes the whole previous calendar month, from midnight on its 1st to midnight on the 1st of
 * the reference month. For example, March 15 gives Feb 1 to Mar 1.
 */
using System;
using System.Globalization;

namespace DBManagerLib {
    public class LastMonthInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime lastMonth) {
            // AddMonths clamps the day, so March 31 lands on the last day of February before
            // moving to the 1st.
            lastMonth = lastMonth.AddMonths(-1);
            DateTime start = DateTimeUtil.StartOfMonth(lastMonth).Date;
            return start;
        }

        public override DateTime getEnd(DateTime now) {
            DateTime end = DateTimeUtil.StartOfMonth(now).Date;
            return end;
        }

        public override string ToString() {
            // Invariant abbreviated month of the start, for example "Feb".
            string moy = getStart(ReferenceTime).ToString("MMM", CultureInfo.InvariantCulture);
            return "Last month (" + moy + ")";
        }
    }

}
