/*
 * A start and end pair set once by the constructor; nothing checks that start precedes end.
 */
using System;

namespace DBManagerLib {
    public class SimpleTimeInterval : TimeInterval {
        public SimpleTimeInterval(DateTime start, DateTime end) {
            this.Start = start;
            this.End = end;
        }

        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }

    }
}
