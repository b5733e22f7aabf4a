/*
 * A placeholder calculator with an empty interval: both bounds equal the reference time, and
 * ToString returns the constructor's message. Its parameterless getStart and getEnd return the
 * current time, and GetTimeInterval does not call them.
 */
using System;

namespace DBManagerLib {
    public class NullInterval : AbstractTimeIntervalCalculator {
        private string msg;

        public NullInterval(string msg) {
            this.msg = msg;
        }

        public virtual DateTime getStart() {
            return DateTime.Now;
        }

        public virtual DateTime getEnd() {
            return DateTime.Now;
        }

        public override string ToString() {
            return msg;
        }

        public override DateTime getStart(DateTime time) {
            return time;
        }

        public override DateTime getEnd(DateTime time) {
            return time;
        }
    }
}
