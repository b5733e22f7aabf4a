/*
 * Computes the reference day, from its midnight to the next midnight. .Date keeps the DateTime's
 * Kind, and the label gives the invariant abbreviated weekday, for example "Today (Mon)".
 */
using System;
using System.Globalization;

namespace DBManagerLib {
    public class TodayInterval :  AbstractTimeIntervalCalculator, TimeIntervalCalculator {
        public override DateTime getStart(DateTime time) {
            time = time.Date;
            return time;
        }

        public override DateTime getEnd(DateTime time) {
            time = time.Date;
            time = time.AddDays(1);
            return time;
        }

        public override string ToString() {
            string dow = getStart(ReferenceTime).ToString("ddd", CultureInfo.InvariantCulture);
            return "Today (" + dow + ")";
        }
    }

}
