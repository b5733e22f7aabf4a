/*
 * Base for calculators that turn a reference time into an interval: subclasses supply getStart and
 * getEnd, and GetTimeInterval records the reference time, then builds a SimpleTimeInterval from
 * both bounds.
 */
using System;

namespace DBManagerLib {
    public abstract class AbstractTimeIntervalCalculator {
        public abstract DateTime getStart(DateTime time);
        public abstract DateTime getEnd(DateTime time);

        protected DateTime ReferenceTime { get; private set; }

        public AbstractTimeIntervalCalculator() {
            ReferenceTime = DateTime.Now;
        }

        public  TimeInterval GetTimeInterval(DateTime referenceTime)
        {
            // Stored first so subclass ToString labels describe the latest request; before any
            // call it holds the construction time.
            ReferenceTime = referenceTime;
            return new SimpleTimeInterval(getStart(referenceTime), getEnd(referenceTime));
        }
    }
}
