/*
 * Computes the current calendar month, from midnight on the 1st to midnight on the next month's
 * 1st, labelled with the invariant abbreviated month. For example, Dec 20 2024 gives Dec 1 to Jan
 * 1 2025.
 */
using System;
using System.Globalization;

namespace DBManagerLib {
    public class ThisMonthInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            int month = now.Month;
            return new DateTime(now.Year, month, 1);
        }

        public override DateTime getEnd(DateTime now) {
            now = getStart(now);
            return now.AddMonths(1);
        }

        public override string ToString() {
            string month = getStart(ReferenceTime).ToString("MMM", CultureInfo.InvariantCulture);
            return "This month (" + month + ")";
        }
    }
}
