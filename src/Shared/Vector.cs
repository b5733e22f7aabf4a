using System;
using System.Drawing;

namespace Shared
{
    /// <summary>
    /// Plane geometry on screen points.
    /// </summary>
    public static class Vector
    {
        public static float Distance(PointF a, PointF b)
        {
            return (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }

        /// <summary>
        /// The vector of length 1 pointing from one point to the other; (0, 0) for the same point.
        /// </summary>
        public static PointF NormalizeVector(PointF from, PointF to)
        {
            float length = Distance(from, to);
            return length == 0 ? PointF.Empty : new PointF((to.X - from.X) / length, (to.Y - from.Y) / length);
        }

        /// <summary>
        /// Where the line through a1 and a2 crosses the line through b1 and b2; a1 when the lines
        /// are parallel.
        /// </summary>
        public static PointF FindIntersection(PointF a1, PointF a2, PointF b1, PointF b2)
        {
            float denominator = (a1.X - a2.X) * (b1.Y - b2.Y) - (a1.Y - a2.Y) * (b1.X - b2.X);
            if (denominator == 0)
            {
                return a1;
            }
            float a = a1.X * a2.Y - a1.Y * a2.X;
            float b = b1.X * b2.Y - b1.Y * b2.X;
            return new PointF((a * (b1.X - b2.X) - (a1.X - a2.X) * b) / denominator, (a * (b1.Y - b2.Y) - (a1.Y - a2.Y) * b) / denominator);
        }
    }
}
