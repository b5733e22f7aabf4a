using System;
using System.Linq;

namespace SelvoRix
{
    /// <summary>
    /// Range of unsigned values with both bounds inclusive; Min is never greater than Max.
    /// </summary>
    public class Range : IComparable<Range>
    {
        // Left bound of the range
        public ulong Min { get; private set; }
        // Right bound of the range
        public ulong Max { get; private set; }
        // Returns the magnitude of the range.  This is the distance between
        // the max and the min value plus 1
        public ulong Size { get { return this.Max - this.Min + (ulong)1; } }
        public UserDisplayVehicleType VehicleType;
        public bool ShowBearingArrow = false;
        public string ImageFileName = "";
        public System.Drawing.Color UnderlayColor = System.Drawing.Color.Transparent;
        public System.Drawing.Color HighlightColor = System.Drawing.Color.Transparent;
        public float ResizePercent = 1;

        /// <summary>
        /// Initializes the range
        /// </summary>
        /// <param name="min">The left bound of the range.  Must not exceed max.</param>
        /// <param name="max">The right bound of the range.  Must not be less than min.</param>
        public Range(ulong min, ulong max)
        {
            SetRange(min, max);
        }

        /// <summary>
        /// Sets the range
        /// </summary>
        /// <param name="min">The left bound of the range.  Must not exceed max.</param>
        /// <param name="max">The right bound of the range.  Must not be less than min.</param>
        public void SetRange(ulong min, ulong max)
        {
            // Keeps Min <= Max; both bounds may be equal, giving Size 1 (for example 5..5).
            if (min > max)
                throw new ArgumentException("Min cannot exceed max");
            this.Min = min;
            this.Max = max;
        }

        /// <summary>
        /// Determines if the given value is in this range
        /// </summary>
        /// <param name="value">The 64 bit unsigned integer to test</param>
        /// <returns>True if it falls inside the range</returns>
        public bool Contains(ulong value)
        {
            return (this.Min <= value) && (this.Max >= value);
        }

        /// <summary>
        /// Determines if the given range is enclosed by this range
        /// </summary>
        /// <param name="range">The range to test</param>
        /// <returns>True if the given range is entirely enclosed by this range</returns>
        public bool Contains(Range range)
        {
            if (range == null)
                throw new ArgumentNullException("Range cannot be null for contains test.");

            // A range counts as containing itself, because both comparisons are inclusive.
            return (this.Min <= range.Min) && (this.Max >= range.Max);
        }

        /// <summary>
        /// Determines if either bound of the given range falls inside this one
        /// </summary>
        /// <param name="other">The other range to test</param>
        /// <returns>True if the other range's min or max lies within this range, false otherwise</returns>
        public bool Intersects(Range other)
        {
            if (other == null)
                throw new ArgumentNullException("Range cannot be null for intersects test");
            // True when other's Max or Min lies inside this range. With this 3..4 and other 1..9,
            // neither bound of other is inside, so the result is false, while 1..9 tested against
            // 3..4 gives true.
            return (((this.Min <= other.Max) && (this.Max >= other.Max))
                || ((this.Min <= other.Min) && (this.Max >= other.Min)));
        }

        public int CompareTo(Range other)
        {
            // A null other returns -1, so this range sorts before null.
            if (other == null)
            {
                return -1;
            }
            // Only Min is compared, so ranges with the same Min and different Max compare as equal
            // (for example 2..3 and 2..8).
            return Min.CompareTo(other.Min);
        }
    }
}
