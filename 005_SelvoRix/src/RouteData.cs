/*
 * A serializable route stored as an array of PointDoubleData. It is built either from a list of
 * those or from GMap.NET PointLatLng values, whose Lat goes into x and Lng into y. Points copies
 * the array into a new list on read, and back into a new array on write. Adding or removing items
 * in the returned list therefore leaves the route unchanged, though the point objects themselves
 * are shared. Only Empty sets IsEmpty; an ordinary route with zero points still reports false.
 */
using GMap.NET;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRix
{
    [Serializable]
    public class RouteData
    {
        public PointDoubleData[] points;
        
        public List<PointDoubleData> Points
        {
            get
            {
                return new List<PointDoubleData>(points);
            }

            set
            {
                points = value.ToArray();
            }
        }

        public RouteData() : this(new List<PointDoubleData>())
        { }

        public RouteData(List<PointDoubleData> points) : this(points, false)
        {

        }

        public RouteData(List<PointLatLng> points) : this(Convert(points), false)
        { }

        private RouteData(List<PointDoubleData> points, bool isEmpty)
        {
            this.points = points.ToArray();
            this.IsEmpty = isEmpty;
        }

        static List<PointDoubleData> Convert(List<PointLatLng> points)
        {
            List<PointDoubleData> ret = new List<PointDoubleData>();

            foreach(var point in points)
            {
                ret.Add(new PointDoubleData(point.Lat, point.Lng));
            }

            return ret;
        }

        public bool IsEmpty { get; private set; }

        public static RouteData Empty
        {
            get
            {
                return new RouteData(new List<PointDoubleData>(), true);
            }
        }

        /// <summary>
        /// With no points, FirstPoint and LastPoint each return a new PointDoubleData.Zero. Its
        /// IsEmpty flag lets callers tell it apart from a real point at 0,0.
        /// </summary>
        public PointDoubleData FirstPoint
        {
            get
            {
                if(points.Length > 0)
                {
                    return points[0];
                } else
                {
                    return PointDoubleData.Zero;
                }
            }
        }

        public PointDoubleData LastPoint
        {
            get
            {
                if (points.Length > 0)
                {
                    return points[points.Length - 1];
                }
                else
                {
                    return PointDoubleData.Zero;
                }
            }
        }
    }
}
