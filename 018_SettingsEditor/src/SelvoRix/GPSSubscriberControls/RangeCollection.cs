using System.Collections.Generic;
using System.Linq;

namespace SelvoRix.GPSSubscriberControls
{
    /// <summary>
    /// Ranges of subscriber ids that do not overlap, kept in order.
    /// </summary>
    public class RangeCollection : List<Range>
    {
        /// <summary>
        /// How many ids the ranges hold together.
        /// </summary>
        public ulong RangeArea
        {
            get { return this.Aggregate(0UL, (sum, range) => sum + range.Size); }
        }

        /// <summary>
        /// Adds the range unless it shares an id with one already held; says whether it did.
        /// </summary>
        public new bool Add(Range range)
        {
            if (range == null || this.Any(r => r.Min <= range.Max && range.Min <= r.Max))
            {
                return false;
            }
            base.Add(range);
            Sort();
            return true;
        }
    }
}
