/*
 * Computes the day before the reference time, from that day's midnight to the reference day's
 * midnight. The label gives its invariant abbreviated weekday.
 */
using System;
using System.Globalization;

namespace DBManagerLib {
    public class YesterdayInterval :  AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime now) {
            now = now.Date;
            now = now.AddDays(-1);
            return now;
        }

        public override DateTime getEnd(DateTime now) {
            return now.Date;
        }

        public override string ToString() {
            string dow = getStart(ReferenceTime).ToString("ddd", CultureInfo.InvariantCulture);
            return "Yesterday (" + dow + ")";
        }
    }

}
