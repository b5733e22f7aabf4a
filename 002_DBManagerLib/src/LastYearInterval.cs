/*
 * Computes the whole previous calendar year at midnight on both ends. For example, any 2024 date
 * gives 2023-01-01 to 2024-01-01.
 */
using System;

namespace DBManagerLib {
    public class LastYearInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime time) {
            int year = time.Year;
            time = new DateTime(year, 1, 1);
            time = time.AddYears(-1);
            return time;
        }

        public override DateTime getEnd(DateTime time) {
            time = getStart(time);
            time = time.AddYears(1);
            return time;
        }

        public override string ToString() {
            // The label shows the previous year's number, taken from the last reference time.
            return "Last year (" + getStart(ReferenceTime).Year.ToString()  + ")";
        }
    }
}
