/*
 * Read-only contract for a span given by its start and end times.
 */
using System;

namespace DBManagerLib {
    public interface TimeInterval {
        DateTime Start { get; }
        DateTime End { get; }
    }
}
