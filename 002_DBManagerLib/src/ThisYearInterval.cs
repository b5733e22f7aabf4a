/*
 * Computes the current calendar year, from midnight January 1 of the reference year to January 1
 * of the next year. The label shows that year.
 */
using System;

namespace DBManagerLib {
    public class ThisYearInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            return new DateTime(now.Year, 1, 1, 0, 0, 0);
        }

        public override DateTime getEnd(DateTime start) {
            start = getStart(start);
            return start.AddYears(1);
        }

        public override string ToString() {
            return "This year (" + getStart(ReferenceTime).Year.ToString() + ")";
        }


    }

}
