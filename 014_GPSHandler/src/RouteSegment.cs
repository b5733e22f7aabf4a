/*
 * Holds one stretch of a GPS track as timestamped points plus the history events that happened on
 * it, and works out where each event lies along the track. Reading Points copies the stored points
 * and handles each event in turn. It places the event at the fraction of the segment's length that
 * matches the fraction of the segment's time elapsed at the event, inserts a new point there, and
 * writes that position back into the event. Distance, StartPoint and EndPoint read the stored
 * points only, so inserted event points do not change them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GMap.NET;

namespace GPSHandler
{
    public class RouteSegment
    {
        private List<TimestampGPSPoint> points;
        /// <summary>
        /// Keyed by the event itself, so events stay in the order their comparison defines. Adding
        /// an event equal to one already held throws ArgumentException, because SortedList keys
        /// must be unique.
        /// </summary>
        private SortedList<GPSPositionedHistoryEvent, GPSPositionedHistoryEvent> historyEvents;

        public RouteSegment(TimestampGPSPoint p1, TimestampGPSPoint p2, double combinePointsDistance)
            : this(new List<TimestampGPSPoint>(new TimestampGPSPoint[] { p1, p2 }))
        {
        
        }

        public RouteSegment(List<TimestampGPSPoint> points)
        {
            this.points = new List<TimestampGPSPoint>();
            // Copies the caller's list into a new one, so later changes to the caller's list do
            // not reach the segment.
            this.points.AddRange(points);

            historyEvents = new SortedList<GPSPositionedHistoryEvent, GPSPositionedHistoryEvent>();
        }

        public IEnumerable<GPSPositionedHistoryEvent> HistoryEvents
        {
            get
            {
                // Returns a copied array made under the lock, so callers can enumerate it while
                // other threads add events.
                lock (historyEvents)
                {
                    GPSPositionedHistoryEvent[] evts = new GPSPositionedHistoryEvent[historyEvents.Values.Count];
                    historyEvents.Values.CopyTo(evts, 0);
                    return evts;
                }
            }
        }

        /// <summary>
        /// Projects each point through converter, including inserted event points, and grows a box
        /// around them with a 50 unit margin on each side. With no points every bound keeps its
        /// start value and Rectangle.Empty is returned.
        /// </summary>
        public Rectangle LocalBoundingRectangle(Converter<PointLatLng, GPoint> converter)
        {
            var pnts = Points;
            var rect = Rectangle.Empty;
            double left = double.MaxValue, top = double.MinValue, right = double.MinValue, bottom = double.MaxValue;

            foreach (var pnt in pnts)
            {
                var p = converter(pnt.Point);
                // Each bound stores the padded coordinate, so a later point must pass the padded
                // edge to move it. For example, a first point at X 100 sets left to 50 and right
                // to 150, and a later point at X 120 changes neither.
                if (p.X < left)
                {
                    left = p.X - 50;
                }
                if (p.Y > top)
                {
                    top = p.Y + 50;
                }
                if (p.X > right)
                {
                    right = p.X + 50;
                }
                if (p.Y < bottom)
                {
                    bottom = p.Y - 50;
                }
            }

            if (left != double.MaxValue && right != double.MinValue && top != double.MinValue && bottom != double.MaxValue)
            {
                rect = Rectangle.FromLTRB((int)left, (int)top, (int)right, (int)bottom);
            }

            return rect;
        }

        public double Distance
        {
            get
            {
                // Sums the projection distances between consecutive stored points; zero or one
                // point gives 0.
                double distance = 0;
                for(int i = 1; i < points.Count; i++)
                {
                    double tmp = GetDistance(points[i - 1].Point, points[i].Point);

                    distance += tmp;
                }

                return distance;
            }
        }

        public void AddHistoryEvent(GPSPositionedHistoryEvent state)
        {
            lock (historyEvents)
            {
                historyEvents.Add(state, state);
            }
        }

      
        /// <summary>
        /// Pairs a computed position with the list index where it must be inserted to keep the
        /// route order.
        /// </summary>
        class InsertPointWrapper
        {
            public int index;
            public PointLatLng point;

            public InsertPointWrapper(int index, PointLatLng p)
            {
                this.point = p;
                this.index = index;
            }
        }

        /// <summary>
        /// Walks the route summing segment lengths until the total reaches routeDistance *
        /// normalizedDistance, then interpolates within that segment. Example: segment lengths 2
        /// and 2 with routeDistance 4 and normalizedDistance 0.75 give a target of 3. After the
        /// first segment 2 has been travelled; after the second 4 &gt;= 3, so overTraveled is (3 -
        /// 2) / 2 = 0.5. The point halfway between the second and third points is returned with
        /// index 2. Returns null when the list has fewer than two points or the target lies beyond
        /// the summed length.
        /// </summary>
        private InsertPointWrapper InterpolateOverRoute(List<TimestampGPSPoint> list, double routeDistance, double normalizedDistance)
        {
            double distanceOverRoute = routeDistance * normalizedDistance;

            if (list.Count > 0)
            {
                PointLatLng lastPoint = list[0].Point;
                PointLatLng currentPoint;

                double routeTravelled = 0;
                for (int i = 1; i < list.Count; i++)
                {
                    currentPoint = list[i].Point;
                    double dist = GetDistance(lastPoint, currentPoint);

                    routeTravelled += dist;

                    if (routeTravelled >= distanceOverRoute)
                    {
                        // we're between i - 1 and i

                        double overTraveled = 0;

                        // A zero-length segment would divide by zero, so the point is taken at the
                        // segment's start.
                        if (dist != 0)
                        {
                            overTraveled = (distanceOverRoute - (routeTravelled - dist)) / dist;
                        }

                        double lat = LinearInterpolate(lastPoint.Lat, currentPoint.Lat, overTraveled);
                        double lng = LinearInterpolate(lastPoint.Lng, currentPoint.Lng, overTraveled);

                        var newPoint = new PointLatLng(lat, lng);
                        return new InsertPointWrapper(i, newPoint);
                    }

                    lastPoint = currentPoint;
                }
            }
            return null;
        }

        private double GetDistance(PointLatLng p1, PointLatLng p2)
        {
            var d =  GMap.NET.MapProviders.GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
            return d;
        }

        private double LinearInterpolate(double a, double b, double x)
        {
            // Blends a and b: x of 0 gives a, x of 1 gives b, and 0.5 gives the midpoint.
            return a * (1 - x) + b * (x);
        }

        /// <summary>
        /// Runs against the copy built by Points, so inserting here never changes the stored
        /// points.
        /// </summary>
        private void InsertPoints(List<TimestampGPSPoint> list)
        {
            lock (historyEvents)
            {
                foreach (var evt in historyEvents.Values)
                {
                    var startTime = StartPoint.TimeStamp;
                    var endTime = EndPoint.TimeStamp;
                    double timeDistance = (endTime - startTime).TotalSeconds;
                    double eventTimeTravelled = (evt.Timestamp - startTime).TotalSeconds;
                    // Example: a segment lasting 100 s with the event 25 s after the start gives
                    // 0.25, so the event is placed a quarter of the way along the segment's
                    // distance.
                    double normDistance = eventTimeTravelled / timeDistance;

                    // Events are placed in sorted-list order. Each search walks the list as
                    // already updated by earlier insertions, so the returned index accounts for
                    // them.
                    var result = InterpolateOverRoute(list, Distance, normDistance);

                    if (result != null)
                    {
                        var tsPoint = new TimestampGPSPoint(result.point, evt.Timestamp, evt.State);

                        // Writes the computed position back into the event, so reading Points
                        // changes the events as a side effect.
                        evt.PositionState(result.point.Lat, result.point.Lng);

                        evt.Lat = result.point.Lat;
                        evt.Lng = result.point.Lng;

                        list.Insert(result.index, tsPoint);
                    }
                }
            }
        }

        public List<TimestampGPSPoint> Points
        {
            get
            {
                // Each call builds a new list of copied points that callers can change freely; the
                // copies share each point's State object.
                var clone = new List<TimestampGPSPoint>();

                foreach (var p in points)
                {
                    clone.Add(new TimestampGPSPoint(p));
                }
                InsertPoints(clone);
                return clone;
            }

            set
            {
                // Stores the given list itself rather than a copy, unlike the constructor.
                points = value;
            }
        }

        public TimestampGPSPoint StartPoint
        {
            get
            {
                // Reads the stored points only, and gives null when there are none; EndPoint below
                // does the same for the last point.
                if (points.Count > 0)
                    return points[0];
                return null;
            }
        }

        public TimestampGPSPoint EndPoint
        {
            get
            {
                if (points.Count > 0)
                {
                    return points[points.Count - 1];
                }
                return null;
            }
        }
    }
}
