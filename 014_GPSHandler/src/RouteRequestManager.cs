/*
 * Turns GPSRoute start and end pairs into MapRoute paths on one background thread. Callers queue
 * RouteRequest objects with RequestRoute. The worker wakes on an AutoResetEvent and takes the
 * whole queue under a lock on that event. For each request not cancelled, it either asks the
 * IGPSRouteResolver for a road route or falls back to a straight two-point line, then raises
 * OnAnyRouteResolved and the request's callback on the worker thread. Distance and implied-speed
 * checks decide when the resolver is asked and whether its answer is kept. A subclass turns both
 * checks off, and Dispose stops and joins the worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TurboVUi;
using SelvoRix;
using GMap.NET;

namespace GPSHandler
{
    /// <summary>
    /// Start and End are read from the route on each access, so they follow any change to its
    /// Points list.
    /// </summary>
    public class RouteRequest
    {
        private GPSRoute route;
        private bool avoidHighways = false;
        private RouteCallback callback;
        /// <summary>
        /// Set by Cancel and read by the worker once, before resolving; cancelling after that check
        /// does not stop the callbacks.
        /// </summary>
        private bool canceled = false;

        public RouteRequest(GPSRoute route, RouteCallback callback) : this(route, callback, null)
        { }

        public RouteRequest(GPSRoute route, RouteCallback callback, object state)
        {
            if (route == null)
            {
                throw new ArgumentNullException("Route cannot be null");
            }
            this.route = route;
            this.callback = callback;
            this.canceled = false;
            this.State = state;
        }

        /// <summary>
        /// Not used by the manager; it reaches the callback through the request object.
        /// </summary>
        public object State { get; set; }

        public bool IsCanceled
        {
            get { return canceled; }
        }

        public void Cancel()
        {
            canceled = true;
        }


        public RouteCallback Callback
        {
            get
            {
                return callback;
            }
        }
        public GPSRoute Route
        {
            get
            {
                return route;
            }
        }
        public TimestampGPSPoint Start
        {
            get
            {
                return route.StartPoint;
            }
        }
        public TimestampGPSPoint End
        {
            get
            {
                return route.EndPoint;
            }
        }
    }

    public class RouteRequestManager : IDisposable
    {
        public event RouteCallback OnAnyRouteResolved;

        public RouteRequestManager()
        {
            requestQueue = new List<RouteRequest>();
            RouteResolver = new GoogleRouteResolver();
            queueSignal = new AutoResetEvent(false);
            requestsMade = 0;
            ShouldResolveRoute = true;
            IsActive = true;

            // The worker starts at once and blocks on queueSignal until the first request is
            // queued.
            thread = new Thread(Thread_ProcessRequests);
            thread.Name = "RouteRequestManagerThread";
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Incremented for each completed ResolveRoute, fallback lines included; not read in this
        /// class.
        /// </summary>
        private int requestsMade;
        /// <summary>
        /// Also the lock object guarding requestQueue.
        /// </summary>
        private readonly AutoResetEvent queueSignal;
        private readonly Thread thread;
        private readonly List<RouteRequest> requestQueue;
        private IGPSRouteResolver routeResolve;
        private const double MilesPerKm = 0.621371d;
        private const double FeetPerMile = 5280d;
        /// <summary>
        /// 30 feet expressed in miles, about 0.00568, so points closer than that are never sent to
        /// the resolver.
        /// </summary>
        private const double MinimumResolveMiles = 30d / FeetPerMile;
        private const int MaximumResolveMiles = 20;
        private const int MaximumTravelMPH = 110;

        public IGPSRouteResolver RouteResolver 
        {
            get { return this.routeResolve; }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Route resolver cannot be null.");
                }
                this.routeResolve = value;
            }
        }

        ~RouteRequestManager()
        {
            Dispose();
        }

        public bool ShouldResolveRoute { get; set; }

        public void RemoveRequest(RouteRequest request)
        {
            // Affects only requests still queued; once the worker has drained the queue, the
            // request is already being processed.
            lock (queueSignal)
            {
                requestQueue.Remove(request);
            }
        }

        public void CancelRouteReqeustFor(GPSRoute route)
        {
            lock (queueSignal)
            {
                foreach (var request in requestQueue)
                {
                    // Compares by reference, since GPSRoute defines no == operator; every queued
                    // request for the same route object is cancelled.
                    if (request.Route == route)
                    {
                        request.Cancel();
                    }
                }
            }
        }

        public void RequestRoute(RouteRequest request)
        {
            if (request == null )
            {
                throw new ArgumentNullException("Request cannot be null");
            }

            lock (queueSignal)
            {
                // Beyond 10000 queued requests, a new one is dropped without error and its
                // callback never runs.
                if (requestQueue.Count < 10000)
                {
                    requestQueue.Add(request);
                }
            }

            // The event stays set until the worker wakes, and each wake drains the whole queue, so
            // many calls between wakes cost one pass.
            queueSignal.Set();
        }

        private bool DistanceInResolveRange(PointLatLng start, PointLatLng end)
        {
            var distanceInKM = GMapsDistanceMeasurer.Instance.DistanceInKm(
                start.Lat,
                start.Lng,
                end.Lat,
                end.Lng
            );

            // Example: 5 km is about 3.11 miles and is in range; 40 km is about 24.85 miles and
            // exceeds the 20-mile limit. Both bounds are exclusive.
            var distanceInMiles = distanceInKM * RouteRequestManager.MilesPerKm;
            if (distanceInMiles > RouteRequestManager.MinimumResolveMiles &&
                distanceInMiles < RouteRequestManager.MaximumResolveMiles)
            {
                return true;
            }

            return false;
        }

        private bool IsSpeedReasonable(TimestampGPSPoint start, TimestampGPSPoint end)
        {
            var timeDiff = end.TimeStamp - start.TimeStamp;
            // A zero or negative time span fails, so out-of-order points are never resolved.
            // Example: 10 km in 6 minutes is 6.21 miles over 0.1 hours, or 62.1 mph, which is
            // under 110 and accepted.
            if (timeDiff > TimeSpan.Zero)
            {
                var distanceInKm = GMapsDistanceMeasurer.Instance.DistanceInKm(start.Point.Lat, start.Point.Lng,
                    end.Point.Lat, end.Point.Lng);

                double distanceInMiles = distanceInKm * RouteRequestManager.MilesPerKm;
                var speedMPH = distanceInMiles / timeDiff.TotalHours;

                if (speedMPH < RouteRequestManager.MaximumTravelMPH)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests to determine whether we should attempt to resolve the route using google.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        protected virtual bool ShouldResolveSpecificRoute(TimestampGPSPoint start, TimestampGPSPoint end)
        {
            return (DistanceInResolveRange(start.Point, end.Point) && IsSpeedReasonable(start, end));
        }

        /// <summary>
        /// Measures the average distance in MPH between both the first and last points, and the route in between.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="route"></param>
        /// <returns></returns>
        private double MeasureAverageRouteMPH(TimestampGPSPoint start, TimestampGPSPoint end, MapRoute route)
        {
            if (route != null)
            {
                var timeDiff = end.TimeStamp - start.TimeStamp;
                if (timeDiff > TimeSpan.Zero)
                {
                    // Speed here is the summed length of the resolved path over the elapsed time,
                    // not the straight-line distance. A single-point path gives 0, which always
                    // passes the speed check.
                    var routePoints = route.Points;
                    if (routePoints.Count == 1)
                    {
                        return 0.0d;
                    }
                    else
                    {
                        SelvoRix.GMapsDistanceMeasurer distanceMeasurer = GMapsDistanceMeasurer.Instance;
                        var distanceInKm = GMapsDistanceMeasurer.Instance.DistanceInKm(start.Point.Lat, start.Point.Lng,
                            end.Point.Lat, end.Point.Lng);
                        PointLatLng last = (PointLatLng)routePoints[0];
                        double distanceAccumulation = 0;
                        for (int pointIndex = 1; pointIndex < routePoints.Count; pointIndex++)
                        {
                            PointLatLng current = (PointLatLng)routePoints[pointIndex];
                            double segmentDistance = distanceMeasurer.DistanceInKm(last.Lat, last.Lng, current.Lat, current.Lng);
                            distanceAccumulation += segmentDistance;
                            last = current;
                        }
                        return (distanceAccumulation * RouteRequestManager.MilesPerKm) / timeDiff.TotalHours;
                    }
                }
            }

            // A null route or a non-positive time span gives double.MaxValue, so
            // ShouldUseResolvedRoute rejects it and the straight line is used.
            return double.MaxValue;
        }

        /// <summary>
        /// Measures the average distance to ensure that the distance of the route traveled would yield
        /// a reasonable average speed.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="route"></param>
        /// <returns></returns>
        protected virtual bool ShouldUseResolvedRoute(TimestampGPSPoint start, TimestampGPSPoint end, MapRoute route)
        {
            // Example: 12 road miles over 15 minutes is 48 mph, so the resolved route is kept; 40
            // road miles over the same time is 160 mph, and a straight line replaces it.
            double averageSpeedMPH = MeasureAverageRouteMPH(start, end, route);
            return (averageSpeedMPH < RouteRequestManager.MaximumTravelMPH);
        }

        /// <summary>
        /// Returns a resolved route or a simple direct line path. Returning the direct line path is low cost
        /// and handy to avoid DOS'ing on google maps means to derive the routes.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private MapRoute ResolveRoute(RouteRequest request)
        {
            MapRoute returnRoute = null;
            try
            {
                // Every path except one ends in a straight two-point MapRoute from Start to End.
                // Only a resolved route that passes both the distance and speed checks is returned
                // as is. Any exception is logged and yields null, which is then passed to the
                // callbacks.
                if (ShouldResolveRoute)
                {
                    if (ShouldResolveSpecificRoute(request.Start, request.End))
                    {
                        MapRoute route = RouteResolver.ResolveRoute(request.Start.Point, request.End.Point);
                        if (!ShouldUseResolvedRoute(request.Start, request.End, route))
                        {
                            returnRoute = new MapRoute(new PointLatLng[] { request.Start.Point, request.End.Point }, "");
                        }
                        else
                        {
                            returnRoute = route;
                        }
                    }
                    else
                    {
                        returnRoute = new MapRoute(new PointLatLng[] { request.Start.Point, request.End.Point }, "");
                    }
                }
                else
                {
                    returnRoute = new MapRoute(new PointLatLng[] { request.Start.Point, request.End.Point }, "");
                }
                requestsMade++;
            }
            catch (Exception ex)
            {
                FileLogLib.FileLog.Error("RouteRequestManager.FlushRequests() Error retrieving route: " + ex);
                Console.WriteLine("RouteRequestManager.FlushRequests() Error retrieving route: " + ex);
            }
            return returnRoute;
        }

        private bool IsActive { get; set; }

        private void Thread_ProcessRequests()
        {
            while (IsActive)
            {
                RouteRequest[] requestQueueCopy = new RouteRequest[0];
                // WaitOne returns once per Set. IsActive is rechecked inside the lock, so a wake
                // from Dispose copies nothing and the loop then exits.
                queueSignal.WaitOne();
                lock (queueSignal)
                {
                    if (IsActive)
                    {
                        requestQueueCopy = new RouteRequest[requestQueue.Count];
                        requestQueue.CopyTo(requestQueueCopy);
                        // The queue is copied and cleared under the lock and resolved outside it,
                        // so RequestRoute callers are not held up by slow resolver calls.
                        requestQueue.Clear();
                    }
                }

                foreach (RouteRequest request in requestQueueCopy)
                {
                    if (!request.IsCanceled)
                    {
                        MapRoute mapRoute = ResolveRoute(request);
                        try
                        {
                            // OnAnyRouteResolved runs first. If it throws, the request's own
                            // callback is skipped and the error is only logged.
                            if (OnAnyRouteResolved != null)
                            {
                                OnAnyRouteResolved(mapRoute, request);
                            }
                            request.Callback(mapRoute, request);
                        }
                        catch (Exception ex)
                        {
                            FileLogLib.FileLog.Error("RouteRequestManager.Thread_ProcessRequests() Error in route callback: " + ex);
                            Console.WriteLine("RouteRequestManager.Thread_ProcessRequests() Error in route callback: " + ex);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            // The order matters: clear the flag, drop queued requests, wake the worker, then Join,
            // which waits for any batch already in progress to finish.
            IsActive = false;

            lock (queueSignal)
            {
                requestQueue.Clear();
            }

            queueSignal.Set();
            thread.Join();

            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// When ShouldResolveRoute is true, every request goes to the resolver and whatever it returns
    /// is used, with no distance or speed checks.
    /// </summary>
    public class RouteRequestManagerNoFiltering : RouteRequestManager
    {
        protected override bool ShouldResolveSpecificRoute(TimestampGPSPoint start, TimestampGPSPoint end)
        {
            return true;
        }

        protected override bool ShouldUseResolvedRoute(TimestampGPSPoint start, TimestampGPSPoint end, MapRoute route)
        {
            return true;
        }
    }
    }
