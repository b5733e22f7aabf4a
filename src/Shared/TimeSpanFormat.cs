using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// Time spans as the dispatcher reads them.
    /// </summary>
    public static class TimeSpanFormat
    {
        /// <summary>
        /// Every unit that is not zero, in words: "1 day 2 hours 5 seconds"; "0 seconds" for
        /// less than a second.
        /// </summary>
        public static string ToLongString(TimeSpan span)
        {
            string[] parts = Parts(span).Select(p => p.Item1 + " " + p.Item2 + (p.Item1 == 1 ? "" : "s")).ToArray();
            return parts.Length == 0 ? "0 seconds" : string.Join(" ", parts);
        }

        /// <summary>
        /// The two largest units that are not zero, abbreviated: "2h 5m", "40s"; "0s" for less than
        /// a second.
        /// </summary>
        public static string ToShortString(TimeSpan span)
        {
            string[] parts = Parts(span).Take(2).Select(p => p.Item1 + p.Item2.Substring(0, 1)).ToArray();
            return parts.Length == 0 ? "0s" : string.Join(" ", parts);
        }

        private static IEnumerable<Tuple<int, string>> Parts(TimeSpan span)
        {
            span = span.Duration();
            return new[]
            {
                Tuple.Create(span.Days, "day"), Tuple.Create(span.Hours, "hour"),
                Tuple.Create(span.Minutes, "minute"), Tuple.Create(span.Seconds, "second")
            }.Where(p => p.Item1 != 0);
        }
    }
}
