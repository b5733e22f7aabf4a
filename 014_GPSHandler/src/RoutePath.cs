/*
 * Keeps a time-ordered list of GPSRoute segments, each a list of timestamped points, and answers
 * which point comes before or after a given moment. Add passes a segment to insertRoute, which
 * either appends it or splits out the segment it lands in, turning that segment into a two-point
 * bridge; trimRoutes then drops segments by count and by age. The segment list is locked on itself
 * for most access, and events fire after the lock is released: insertion removals, then additions,
 * then trim removals, then OnRouteUpdatesComplete. GPSRoute only derives its start, end and time
 * span from its point list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// StartPoint and EndPoint are simply the first and last entries of Points, so the list is
    /// expected in time order. For an empty list they and both DateTime properties return null.
    /// DistanceInKm is only stored, never computed by this class.
    /// </summary>
    public class GPSRoute
    {
        public GPSRoute(List<TimestampGPSPoint> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("Points cannot be null.");
            }
            this.Points = points;
        }

        public TimestampGPSPoint StartPoint
        {
            get { return (Points.Count > 0) ? Points[0] : null; }
        }

        public DateTime? RouteBeganDateTime
        {
            get 
            {
                var point = StartPoint;
                return point != null ? point.TimeStamp as DateTime? : null;
            }
        }

        public DateTime? RouteEndDateTime
        {
            get 
            {
                var point = EndPoint;
                return point != null ? point.TimeStamp as DateTime? : null;
            }
        }

        public TimestampGPSPoint EndPoint 
        { 
            get { return (Points.Count > 0) ? Points[Points.Count - 1] : null; } 
        }
        
        public List<TimestampGPSPoint> Points { get; set; }
        public double DistanceInKm { get; set; }
    }

    public class RoutePath
    {
        private readonly List<GPSRoute> routeSegments;
        private double minutesToTrackRoutes;
        private int maxRoutes;
        /// <summary>
        /// When the routes are trimmed, they should be trimmed this many minutes past their expected start 
        /// time. For instance, if a route thinks it started 3 minutes ago, but we are trimming within a 5 minute
        /// threshhold, we won't delete it just yet. However, when the route goes past 5 minutes, it will be
        /// deleted - along with any anomalies like a route dated for 2015.
        /// </summary>
        private readonly TimeSpan timeRemovalThreshold = TimeSpan.FromMinutes(5d);

        public event GPSRouteAdded OnGPSRouteAdded;
        public event GPSRouteRemoved OnGPSRouteRemoved;
        public event GPSRouteModified OnGPSRouteModified;
        public event HistoryEventAdded OnHistoryEventAdded;
        public event HistoryEventRemoved OnHistoryEventRemoved;
        public event RouteUpdatesComplete OnRouteUpdatesComplete;

        /// <summary>
        /// MaxRoutes is assigned first, and its setter calls trimRoutes; that is harmless here
        /// because the list is still empty. Time trimming is on by default.
        /// </summary>
        public RoutePath(double minutesToTrackRoutes)
        {
            routeSegments = new List<GPSRoute>();
            MaxRoutes = int.MaxValue;
            MinutesToTrackRoutes = minutesToTrackRoutes;
            TrimRoutesByTime = true;
        }

        public double MinutesToTrackRoutes 
        {
            get { return minutesToTrackRoutes; }
            // Zero is accepted. With time trimming on, every segment whose start is not in the
            // future then ages out, down to the single segment trimRoutesByTime always keeps. A
            // new value takes effect at the next Add.
            set
            {
                if (double.IsNaN(value))
                {
                    throw new ArgumentException("Minutes to track routes must be defined.");
                }

                if (double.IsInfinity(value))
                {
                    throw new ArgumentException("Minutes to track routes must be finite.");
                }

                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("Time cannot be negative.");
                }
                minutesToTrackRoutes = value;
            }
        }

        public int MaxRoutes
        {
            get { return maxRoutes; }
            // Private and assigned only by the constructor, always to int.MaxValue, so
            // clampToMaximumRoutes finds nothing to remove.
            private set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Max routes must be postive.");
                }

                maxRoutes = value;
                trimRoutes();
                
            }
        }

        /// <summary>
        /// Clamp down the number of routes if it is really long. We need to free up memory.
        /// </summary>
        private IEnumerable<GPSRoute> clampToMaximumRoutes()
        {
            var list = new List<GPSRoute>();
            lock (routeSegments)
            {
                // Example: 12 segments with MaxRoutes 10 gives removeCount 2, so the two oldest
                // segments, at indices 0 and 1, are returned and removed.
                var removeCount = routeSegments.Count - this.MaxRoutes;
                if (removeCount > 0)
                {
                    // We'll be deleting this many objects from the top of the list, so mark
                    // them as removed later when firing an event..
                    for (int n = 0; n < removeCount; n++)
                    {
                        list.Add(routeSegments[n]);
                    }

                    routeSegments.RemoveRange(0, removeCount);
                }
            }

            return list;
        }

        public bool TrimRoutesByTime { get; set; }

        /// <summary>
        /// Removes aged segments in one pass and returns them for event firing. With
        /// TrimRoutesByTime on, a dated segment goes when its start is at least
        /// MinutesToTrackRoutes old or beyond the future threshold. A segment with no start time,
        /// meaning no points, is removed whether or not trimming is on.
        /// </summary>
        private IEnumerable<GPSRoute> trimRoutesByTime()
        {
            var list = new List<GPSRoute>();
            lock (routeSegments)
            {
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    // Checked on each iteration, so once a single segment remains it is kept even
                    // if stale; trimming never empties a non-empty path.
                    if (routeSegments.Count == 1)
                    {
                        break;
                    }
                    var route = routeSegments[i];
                    var time = route.RouteBeganDateTime;
                    if (TrimRoutesByTime && time != null)
                    {
                        var startTime = (DateTime)time;
                        TimeSpan diffTime = DateTime.UtcNow - startTime;
                        // Timestamps are compared against DateTime.UtcNow. With
                        // MinutesToTrackRoutes 60, a start 61 minutes back is removed, a start 3
                        // minutes ahead gives -3 and stays, and one 6 minutes ahead is removed.
                        if (diffTime.TotalMinutes >= MinutesToTrackRoutes ||
                            diffTime.TotalMinutes < -timeRemovalThreshold.TotalMinutes)
                        {
                            list.Add(route);
                            routeSegments.Remove(route);
                            // Remove shifts later segments down by one, so the index steps back to
                            // revisit the same slot.
                            i--;
                        }
                    }
                    else if (time == null)
                    {
                        list.Add(route);
                        routeSegments.Remove(route);
                        i--;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Clamping runs before the time pass. OnGPSRouteRemoved is raised for each removed segment
        /// only after both passes have released the lock, clamped segments first.
        /// </summary>
        private void trimRoutes()
        {
            var removedRoutes = new List<GPSRoute>();

            var maxRoutesCollection = new List<GPSRoute>(clampToMaximumRoutes());
            var timedRoutesCollection = new List<GPSRoute>(trimRoutesByTime());

            removedRoutes.AddRange(maxRoutesCollection);
            removedRoutes.AddRange(timedRoutesCollection);

            var timeRemoveCount = timedRoutesCollection.Count;
            var maxRemoveCount = maxRoutesCollection.Count;

            if (removedRoutes != null)
            {
                foreach (var removedRoute in removedRoutes)
                {
                    if (OnGPSRouteRemoved != null)
                    {
                        OnGPSRouteRemoved(this, removedRoute);
                    }
                }
            }
        }

        private DateTime? MostRecentRouteTimestamp 
        {
            get 
            {
                lock (routeSegments)
                {
                    return (routeSegments.Count > 0) ? routeSegments[routeSegments.Count-1].RouteEndDateTime : null;
                }
            }
        }

        public bool IsAfterLastUpdate(DateTime timestamp)
        {
            // A lifted comparison with null is false, so the explicit null test is what makes an
            // empty path accept any timestamp. Example: with a last end of 10:05, 10:06 gives true
            // and 10:05 gives false.
            return MostRecentRouteTimestamp < timestamp || MostRecentRouteTimestamp == null;
        }

        /// <summary>
        /// Returns null before the first start and the last EndPoint at or after the last end;
        /// otherwise it returns the StartPoint of the first segment whose span contains the time.
        /// With segments 10:00–10:05 and 10:05–10:10, 10:07 gives the 10:05 point, 10:05 gives the
        /// 10:00 point, and a time in a gap gives null.
        /// </summary>
        public TimestampGPSPoint GetPreviousPointFromTimestamp(DateTime time)
        {
            lock (routeSegments)
            {
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    GPSRoute routesegment = routeSegments[i];
                    DateTime? startTime = routesegment.RouteBeganDateTime;
                    DateTime? endTime = routesegment.RouteEndDateTime;

                    if (i == 0 && startTime != null && startTime > time)
                    {
                        return null;
                    }

                    if (i == routeSegments.Count - 1 && endTime != null && endTime <= time)
                    {
                        return routesegment.EndPoint;
                    }

                    if (startTime != null && startTime <= time && endTime != null && endTime >= time)
                    {
                        return routesegment.StartPoint;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Before the first start this returns the first StartPoint, strictly after the last end
        /// the last EndPoint, and inside a span that segment's EndPoint. A time exactly at the last
        /// end still yields the last EndPoint through the span test.
        /// </summary>
        public TimestampGPSPoint GetNextPointFromTimestamp(DateTime time)
        {
            lock (routeSegments)
            {
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    GPSRoute routesegment = routeSegments[i];
                    DateTime? startTime = routesegment.RouteBeganDateTime;
                    DateTime? endTime = routesegment.RouteEndDateTime;

                    if (i == 0 && startTime != null && startTime > time)
                    {
                        return routesegment.StartPoint;
                    }

                    if (i == routeSegments.Count - 1 && endTime != null && endTime < time)
                    {
                        return routesegment.EndPoint;
                    }

                    if (startTime != null && startTime <= time && endTime != null && endTime >= time)
                    {
                        return routesegment.EndPoint;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns -1 if the route cannot be found.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private int GetPreviousRouteIndex(DateTime time)
        {
            lock (routeSegments)
            {
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    GPSRoute routesegment = routeSegments[i];
                    DateTime? startTime = routesegment.RouteBeganDateTime;
                    DateTime? endTime = routesegment.RouteEndDateTime;

                    if (startTime != null && startTime > time)
                    {
                        return i;
                    }

                    if (i == routeSegments.Count - 1 && endTime != null && endTime <= time)
                    {
                        return routeSegments.Count;
                    }

                    if (startTime != null && startTime <= time && endTime != null && endTime >= time)
                    {
                        return i;
                    }
                }

                return -1;
            }
        }


        /// <summary>
        /// Inserts the route in the proper location, returning any routes it resolved.
        /// We don't support asynchronous network with this, because people need to see
        /// their route instantely without empty space.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private GPSRoute insertRoute(GPSRoute value)
        {
            List<GPSRoute> fireRoutes = new List<GPSRoute>();

            GPSRoute resolvedRoute = null;
            GPSRoute replacedRoute = null;

            lock (routeSegments)
            {
                if (routeSegments.Count == 0)
                {
                    routeSegments.Add(value);
                    fireRoutes.Add(value);
                }
                else
                {
                    // A route with no end time is appended. Otherwise its end time picks the
                    // segment it lands in, or the segment just after it.
                    int previousRouteIndex = value.RouteEndDateTime == null ? routeSegments.Count : GetPreviousRouteIndex((DateTime)value.RouteEndDateTime);
                    if (previousRouteIndex >= routeSegments.Count)
                    {
                        routeSegments.Add(value);
                        fireRoutes.Add(value);
                    }
                    else
                    {
                        GPSRoute destRoute = routeSegments[previousRouteIndex];
                        // Example: path [A 10:00–10:10] with new value 09:50–10:05. Index 0 is
                        // chosen, and A is removed and replaced by a bridge from value's end
                        // (10:05) to A's end (10:10), giving [value, bridge]. A's other points are
                        // dropped.
                        routeSegments.RemoveAt(previousRouteIndex);
                        replacedRoute = destRoute;

                        resolvedRoute = new GPSRoute(new List<TimestampGPSPoint>(new TimestampGPSPoint[]
                        {
                            value.EndPoint, 
                            destRoute.EndPoint
                        }));

                         routeSegments.Insert(previousRouteIndex, resolvedRoute);
                         // Both inserts use the same index, so inserting value second pushes the
                         // bridge behind it, leaving value then bridge.
                         routeSegments.Insert(previousRouteIndex, value);
                         fireRoutes.Add(value);
                         fireRoutes.Add(resolvedRoute);
                    }
                }
            }

            // The replaced segment's removal is raised before the additions. The return value is
            // the bridge, or null when value was simply appended.
            if (replacedRoute != null && OnGPSRouteRemoved != null)
            {
                OnGPSRouteRemoved(this, replacedRoute);
            }

            foreach (var route in fireRoutes)
            {
                if (OnGPSRouteAdded != null)
                {
                    OnGPSRouteAdded(this, route);
                }
            }

            return resolvedRoute;
        }

        /// <summary>
        /// Inserts, then trims, then raises OnRouteUpdatesComplete once, so listeners see the
        /// finished path. Returns insertRoute's bridge or null.
        /// </summary>
        public GPSRoute Add(GPSRoute route)
        {
            if (route == null)
            {
                throw new ArgumentNullException("RoutePath does not accept null routes.");
            }

            GPSRoute resolvedRoute = insertRoute(route);

            trimRoutes();

            if (OnRouteUpdatesComplete != null)
            {
                OnRouteUpdatesComplete(this);
            }

            return resolvedRoute;
        }

        public bool ContainsRoute(GPSRoute route)
        {
            // The list is copied under the lock and searched outside it. GPSRoute does not
            // override Equals, so only the same instance matches.
            GPSRoute[] routes = null;
            lock (routeSegments)
            {
                routes = routeSegments.ToArray();
            }

            foreach (var r in routes)
            {
                if (r.Equals(route))
                {
                    return true;
                }
            }
            return false;
        }

        public bool UpdateRoute(GPSRoute newRoute, GPSRoute oldRoute)
        {
            var routeFound = false;
            lock (routeSegments)
            {
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    // Matches by reference, as in ContainsRoute. The found object keeps its place
                    // and identity but now shares newRoute's point list, so later edits to that
                    // list show up in the path. No events fire when nothing matched.
                    routeFound = routeSegments[i].Equals(oldRoute);
                    if (routeFound)
                    {
                        routeSegments[i].Points = newRoute.Points;
                        break;
                    }
                }
            }

            if (routeFound)
            {
                if (OnGPSRouteModified != null)
                {
                    OnGPSRouteModified(this, oldRoute, newRoute);
                }

                if (OnRouteUpdatesComplete != null)
                {
                    OnRouteUpdatesComplete(this);
                }
            }

            return routeFound;
        }

        /// <summary>
        /// Gets the first point in the HistoryPath.
        /// </summary>
        public TimestampGPSPoint FirstPoint
        {
            get
            {
                lock (routeSegments)
                {
                    return (routeSegments.Count > 0) ? routeSegments[0].StartPoint : null;
                }
            }
        }

        /// <summary>
        /// Gets the last point in the HistoryPath.
        /// </summary>
        public TimestampGPSPoint LastPoint
        {
            get
            {
                lock (routeSegments)
                {
                    return (routeSegments.Count > 0) ? routeSegments[routeSegments.Count - 1].EndPoint : null;
                }
            }
        }

        /// <summary>
        /// Returns all the routes in the HistoryPath.
        /// </summary>
        public List<GPSRoute> RouteSegments
        {
            get { return new List<GPSRoute>(routeSegments.ToArray()); }
        }

        /// <summary>
        /// Returns a list of jointed points, including overlaps.
        /// </summary>
        public List<TimestampGPSPoint> RouteJoints
        {
            get
            {
                // Adds one start point per segment plus the last segment's end, so three segments
                // yield four entries. Segments without points contribute null entries.
                var jointPoints = new List<TimestampGPSPoint>(routeSegments.Count);
                for (int i = 0; i < routeSegments.Count; i++)
                {
                    var startPoint = routeSegments[i].StartPoint;
                    var endPoint = routeSegments[i].EndPoint;
                    if (i == routeSegments.Count - 1)
                    {
                        jointPoints.Add(startPoint);
                        jointPoints.Add(endPoint);
                    }
                    else
                    {
                        jointPoints.Add(startPoint);
                    }
                }

                return jointPoints;
            }
        }

        public List<TimestampGPSPoint> Points
        {
            get
            {
                var points = new List<TimestampGPSPoint>();
                GPSRoute[] routes = null;
                lock (routeSegments)
                {
                    routes = routeSegments.ToArray();
                }

                for (int i = 0; i < routes.Length; i++)
                {
                    points.AddRange(routes[i].Points);
                    if (i < routes.Length - 1)
                    {
                        // A point shared by adjacent segments is kept once: when a segment's end
                        // equals the next start, that copy is removed. Example: [p1,p2] then
                        // [p2,p3] gives p1,p2,p3.
                        if (routes[i].EndPoint != null && 
                            routes[i+1].StartPoint != null && 
                            routes[i].EndPoint.Equals(routes[i+1].StartPoint))
                        {
                            points.RemoveAt(points.Count - 1);
                        }
                    }
                }

                return points;
            }
        }
    }
}
