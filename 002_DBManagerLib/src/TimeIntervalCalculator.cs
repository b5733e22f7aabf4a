/*
 * Contract for producing a time interval relative to a given reference time.
 */
using System;

namespace DBManagerLib {
    public interface TimeIntervalCalculator {
        TimeInterval GetTimeInterval(DateTime referenceTime);
    }
}
