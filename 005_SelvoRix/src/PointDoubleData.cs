/*
 * A mutable, serializable x/y pair of doubles with an IsEmpty marker. The public constructors set
 * IsEmpty to false; only Zero creates an empty point, and the copy constructor carries the flag
 * over. Equality compares coordinates only, so Zero equals new PointDoubleData(0, 0) even though
 * their IsEmpty values differ.
 */
using System;

namespace SelvoRix
{
    [Serializable]
    public class PointDoubleData
    {
        public double x;
        public double y;

        public PointDoubleData()
            : this(0, 0)
        { }

        public PointDoubleData(PointDoubleData data)
        {
            if (data != null)
            {
                this.x = data.x;
                this.y = data.y;
                this.IsEmpty = data.IsEmpty;
            } else
            {
                throw new ArgumentNullException("Data cannot be null.");
            }
        }

        public PointDoubleData(double x, double y) : this(x, y, false)
        { }

        private PointDoubleData(double x, double y, bool empty)
        {
            this.x = x;
            this.y = y;
            this.IsEmpty = empty;
        }

        /// <summary>
        /// Returns a new instance on every read, so translating one returned point does not move
        /// later ones.
        /// </summary>
        public static PointDoubleData Zero
        {
            get
            {
                return new PointDoubleData(0, 0, true);
            }
        }

        public bool IsEmpty
        {
            get; private set;
        }

        public void Translate(double dx, double dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public override bool Equals(object obj)
        {
            if(obj is PointDoubleData)
            {
                PointDoubleData other = (PointDoubleData)obj;

                return other.x == this.x && other.y == this.y;
            }

            return false;
        }
    }

}
