/*
 * Edits a geofence route on the map as a chain of draggable vertex handles joined by route
 * segments, and fills each segment with a path returned by route requests. A handle sits at the
 * start of every segment and one more at the end of the last, so handle i starts segment i and
 * ends segment i-1. AddPoint, ShiftVertex, ReleaseVertex and RemovePoint rewrite the affected
 * segments as straight two-point segments, working on a list read from RouteSegmentsCopy and
 * written back whole. AddPoint, ReleaseVertex and inner removals then queue a request through
 * RouteRequestManager, and RouteCallback later replaces that segment's points with the routed
 * path. requestMap, guarded by requestLock, tracks the pending request for each segment so stale
 * ones can be cancelled.
 */
using System;
using System.Collections.Generic;
using GMap.NET;
using GMap.NET.WindowsForms;
using System.Drawing;
using GPSHandler;
using SelvoRix;
using System.Drawing.Drawing2D;

namespace GPSDisplay.MapGUI
{
    public class GeoFenceRouteEdit : GeoFenceRoute, IHitTestGroup, IDisposable
    {
        /// <summary>
        /// Keys are the RouteData segment objects themselves, each mapped to its pending request.
        /// Entries are removed when a request is cancelled or its callback runs.
        /// </summary>
        private Dictionary<RouteData, RouteRequest> requestMap;
        private readonly object requestLock = new object();
        /// <summary>
        /// List order follows segment order, so a handle's index is what maps it to its segments.
        /// </summary>
        private List<VertexHandle> vertexHandles;
        private RouteRequestManager routeRequestManager;

        public GeoFenceRouteEdit(GMapControl map, RouteRequestManager requestManager, GeoFenceRouteData routeData) : this(map, requestManager, routeData, false)
        {

        }

        public GeoFenceRouteEdit(GMapControl map, RouteRequestManager requestManager, GeoFenceRouteData routeData, bool editMode) : base(map, routeData, editMode)
        {
            vertexHandles = new List<VertexHandle>();
            GeoFenceRouteData = routeData;
            routeRequestManager = requestManager;
            requestMap = new Dictionary<RouteData, RouteRequest>();
            // Builds the stroke pen and the handles straight away from the given route data.
            UpdateGeoFence();
        }

        ~GeoFenceRouteEdit()
        {
            Dispose();
        }

        /// <summary>
        /// Rebuilds the stroke pen and all handles from GeoFenceRouteData, first cancelling every
        /// pending request.
        /// </summary>
        public void UpdateGeoFence()
        {
            //Cancel any stale requests.
            lock (requestLock)
            {
                foreach (RouteData state in requestMap.Keys)
                {
                    requestMap[state].Cancel();
                }
                // Clearing happens after the loop, because removing keys while enumerating the
                // dictionary would throw.
                requestMap.Clear();
            }
            //Setup the pen.
            if (this.StrokePen != null)
            {
                // The old pen is disposed before it is replaced, so repeated rebuilds do not leave
                // pens behind.
                this.StrokePen.Dispose();
            }
            this.StrokePen = new Pen(GeoFenceRouteData.Color);
            this.StrokePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            this.StrokePen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            this.StrokePen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            //Setup markers.
            vertexHandles.Clear();
            //Get all route segments, populate edit points at first point for every segment.
            List<RouteData> routeSegments = GeoFenceRouteData.RouteSegmentsCopy;
            // Example: 3 segments give handles at the starts of segments 0, 1 and 2, plus the end
            // of segment 2, so 4 handles. With no segments there are no handles, and the one-point
            // placeholder of a lone waypoint gets its one handle, as AddPoint gives it.
            for (int i = 0; i < routeSegments.Count; i++)
            {
                RouteData r = routeSegments[i];
                // PointDoubleData keeps latitude in x and longitude in y, matching the
                // PointLatLng(lat, lng) order used here.
                VertexHandle edit = new VertexHandle(Map, new PointLatLng(r.FirstPoint.x, r.FirstPoint.y));
                vertexHandles.Add(edit);
                if (i == (routeSegments.Count - 1) && r.Points.Count > 1)
                {
                    //Last segment, create the final edit point.
                    VertexHandle finalHandle = new VertexHandle(Map, new PointLatLng(r.LastPoint.x, r.LastPoint.y));
                    vertexHandles.Add(finalHandle);
                }
            }
        }

        /// <summary>
        /// Handles are drawn after the base route so they appear on top of it.
        /// </summary>
        public override void Render(Graphics g)
        {
            base.Render(g);
            //Render the selectors.
            foreach (VertexHandle v in vertexHandles)
            {
                v.Render(g);
            }
        }

        private void CancelRouteRequestsFor(RouteData route)
        {
            CancelRoutesFor(new RouteData[] { route });
        }

        /// <summary>
        /// Runs under requestLock; a segment with no pending request is skipped.
        /// </summary>
        private void CancelRoutesFor(IEnumerable<RouteData> routes)
        {
            lock (requestLock)
            {
                foreach (RouteData route in routes)
                {
                    if (requestMap.ContainsKey(route))
                    {
                        requestMap[route].Cancel();
                        requestMap.Remove(route);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a drop: rewrites the segments that touch the handle as straight lines, like
        /// ShiftVertex does, and then requests a routed path for each one.
        /// </summary>
        public void ReleaseVertex(IRenderable vertex, PointLatLng point)
        {
            VertexHandle v = (VertexHandle)vertex;
            v.Position = point;
            int index = vertexHandles.IndexOf(v);
            List<RouteData> routes = GeoFenceRouteData.RouteSegmentsCopy;

            // A single handle is a lone waypoint, so there is no segment to route.
            if (vertexHandles.Count == 1)
            {
                SetLoneWaypoint(point);
            }
            else if (index == 0)
            {
                // The first handle only starts segment 0; the segment is rebuilt from the dropped
                // point to its old end point.
                PointDoubleData secondPoint = GeoFenceRouteData.RouteSegmentsCopy[0].LastPoint;
                List<PointDoubleData> points = new List<PointDoubleData>(new PointDoubleData[] { new PointDoubleData(point.Lat, point.Lng), secondPoint });
                routes[0] = new RouteData(points);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
                RequestRoute(point, new PointLatLng(secondPoint.x, secondPoint.y), routes[0]);
            }
            else if (index == (vertexHandles.Count - 1))
            {
                // The last handle only ends the last segment, which keeps its start point and gets
                // the dropped point as its end.
                PointDoubleData penultimatePoint = routes[(routes.Count - 1)].FirstPoint;
                List<PointDoubleData> points = new List<PointDoubleData>(new PointDoubleData[] { penultimatePoint, new PointDoubleData(point.Lat, point.Lng) });
                CancelRouteRequestsFor(routes[(routes.Count - 1)]);
                routes[(routes.Count - 1)] = new RouteData(points);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
                RequestRoute(new PointLatLng(penultimatePoint.x, penultimatePoint.y), point, routes[(routes.Count - 1)]);
            }
            else
            {
                // An inner handle i ends segment i-1 and starts segment i. For example, with
                // handles 0 to 3, dropping handle 2 rebuilds segments 1 and 2 and issues two
                // requests.
                RouteData firstSegment = routes[(index - 1)];
                RouteData secondSegment = routes[index];
                PointDoubleData firstPoint = firstSegment.FirstPoint;
                PointDoubleData lastPoint = secondSegment.LastPoint;
                List<PointDoubleData> firstRouteSegment = new List<PointDoubleData>(new PointDoubleData[] { firstPoint, new PointDoubleData(point.Lat, point.Lng) });
                List<PointDoubleData> secondRouteSegment = new List<PointDoubleData>(new PointDoubleData[] { new PointDoubleData(point.Lat, point.Lng), lastPoint });
                routes[(index - 1)] = new RouteData(firstRouteSegment);
                routes[index] = new RouteData(secondRouteSegment);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
                RequestRoute(new PointLatLng(firstPoint.x, firstPoint.y), point, routes[(index - 1)]);
                RequestRoute(point, new PointLatLng(lastPoint.x, lastPoint.y), routes[index]);
            }
        }

        /// <summary>
        /// Runs while a handle is dragged: it cancels pending requests for the touched segments and
        /// stores straight two-point segments, but sends no new requests.
        /// </summary>
        public void ShiftVertex(IRenderable vertex, PointLatLng point)
        {
            VertexHandle v = (VertexHandle)vertex;
            v.Position = point;
            List<RouteData> routes = GeoFenceRouteData.RouteSegmentsCopy;
            int index = vertexHandles.IndexOf(v);

            // The index cases match ReleaseVertex: a lone waypoint, the start of segment 0, the
            // end of the last segment, or the join of segments index-1 and index.
            if (vertexHandles.Count == 1)
            {
                SetLoneWaypoint(point);
            }
            else if (index == 0)
            {
                PointDoubleData secondPoint = routes[0].LastPoint;
                List<PointDoubleData> points = new List<PointDoubleData>(new PointDoubleData[] { new PointDoubleData(point.Lat, point.Lng), new PointDoubleData(secondPoint) });
                CancelRouteRequestsFor(routes[0]);
                routes[0] = new RouteData(points);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
            }
            else if (index == (vertexHandles.Count - 1))
            {
                PointDoubleData penultimatePoint = routes[(routes.Count - 1)].FirstPoint;
                List<PointDoubleData> points = new List<PointDoubleData>(new PointDoubleData[] { penultimatePoint, new PointDoubleData(point.Lat, point.Lng) });
                CancelRouteRequestsFor(routes[(routes.Count - 1)]);
                routes[(routes.Count - 1)] = new RouteData(points);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
            }
            else
            {
                RouteData firstSegment = routes[(index - 1)];
                RouteData secondSegment = routes[index];
                CancelRouteRequestsFor(firstSegment);
                CancelRouteRequestsFor(secondSegment);
                PointDoubleData firstPoint = firstSegment.FirstPoint;
                PointDoubleData lastPoint = secondSegment.LastPoint;
                List<PointDoubleData> firstRouteSegment = new List<PointDoubleData>(new PointDoubleData[] { firstPoint, new PointDoubleData(point.Lat, point.Lng) });
                List<PointDoubleData> secondRouteSegment = new List<PointDoubleData>(new PointDoubleData[] { new PointDoubleData(point.Lat, point.Lng), lastPoint });
                routes[(index - 1)] = new RouteData(firstRouteSegment);
                routes[index] = new RouteData(secondRouteSegment);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
            }
        }

        /// <summary>
        /// The request goes from p1 to p2, and the segment object becomes its State, which is its
        /// key in requestMap and what RouteCallback updates.
        /// </summary>
        private void RequestRoute(PointLatLng p1, PointLatLng p2, RouteData state)
        {
            // Cancelling first removes any entry for this same segment, so the Add below does not
            // meet a duplicate key.
            CancelRouteRequestsFor(state);
            RouteRequest request = new RouteRequest(new GPSHandler.GPSRoute(new List<TimestampGPSPoint>() { new TimestampGPSPoint(p1, DateTime.Now, null), new TimestampGPSPoint(p2, DateTime.Now, null) }), RouteCallback);
            request.State = state;
            // Sending the request and recording it under the same lock means a callback on another
            // thread cannot do its removal before the entry is added.
            lock (requestLock)
            {
                routeRequestManager.RequestRoute(request);
                requestMap.Add(state, request);
            }
        }

        /// <summary>
        /// Appends a handle and a segment from the current last point to the new point, then routes
        /// it. With no segments yet, it stores only a one-point placeholder.
        /// </summary>
        public void AddPoint(PointLatLng point)
        {
            VertexHandle f = new VertexHandle(Map, point);
            vertexHandles.Add(f);
            //Check to see if we have a path route segment we can add to. If not, add a RouteData with one point as a marker so we can reference this later.
            RouteData lastSegment = GeoFenceRouteData.LastRouteSegment;
            if (!lastSegment.IsEmpty)
            {
                PointDoubleData start = lastSegment.LastPoint;
                List<RouteData> routes = GeoFenceRouteData.RouteSegmentsCopy;
                RouteData data = new RouteData(new List<PointLatLng>() { new PointLatLng(start.x, start.y), point });
                // A lone waypoint is stored as one one-point segment. That placeholder is dropped
                // so the new segment replaces it: waypoint A plus point B becomes the single
                // segment A to B, with two handles.
                if (routes.Count == 1 && routes[0].Points.Count == 1)
                {
                    routes.RemoveAt(0);
                }                
                routes.Add(data);
                GeoFenceRouteData.RouteSegmentsCopy = routes;
                RequestRoute(new PointLatLng(start.x, start.y), point, data);
            }
            else
            {
                // The route is empty, so the new point becomes a one-point placeholder and no
                // request is sent.
                List<RouteData> routes = new List<RouteData>();
                List<PointLatLng> points = new List<PointLatLng>();
                points.Add(point);
                routes.Add(new RouteData(points));
                GeoFenceRouteData.RouteSegmentsCopy = routes;
            }
        }

        /// <summary>
        /// Receives the result of a route request and, if it is still current, copies the routed
        /// points into the segment.
        /// </summary>
        private void RouteCallback(MapRoute route, RouteRequest request)
        {
            lock (requestLock)
            {
                RouteData state = (RouteData)request.State;
                // Cancelled requests change no points, but the map entry is still removed and the
                // map is still redrawn below.
                if (!request.IsCanceled)
                {
                    //Because the state for two neighboring route segments is the same RouteData object, it is possible for a route which is outdated to update the route data, so we need
                    //a check to see if this is the current state of the route. We can do this by comparing the points of the given route with the state points.
                    if (request.Route.StartPoint.Point.Lat == state.FirstPoint.x && request.Route.StartPoint.Point.Lng == state.FirstPoint.y &&
                        request.Route.EndPoint.Point.Lat == state.LastPoint.x && request.Route.EndPoint.Point.Lng == state.LastPoint.y)
                    {
                        // When no route comes back, the segment keeps its straight two-point line.
                        if (route != null)
                        {
                            List<PointDoubleData> points = new List<PointDoubleData>();
                            foreach (PointLatLng p in route.Points)
                            {
                                PointDoubleData newP = new PointDoubleData(p.Lat, p.Lng);
                                points.Add(newP);
                            }
                            state.Points = points;
                        }
                    }
                }
                // The entry is removed whether the result was used or not, so each finished
                // request leaves requestMap.
                if (requestMap.ContainsKey(state))
                {
                    requestMap.Remove(state);
                }
            }
            // Invalidate runs outside the lock, so the redraw is requested after every callback.
            this.Map.Invalidate();
        }

        /// <summary>
        /// A route of one waypoint holds it as a one-point placeholder segment, as AddPoint makes
        /// it.
        /// </summary>
        private void SetLoneWaypoint(PointLatLng point)
        {
            GeoFenceRouteData.RouteSegmentsCopy = new List<RouteData> { new RouteData(new List<PointLatLng> { point }) };
        }

        /// <summary>
        /// Removing an end handle drops the single segment it touches; of a single segment, the
        /// other end stays as a lone waypoint. Removing an inner handle replaces the two segments
        /// that meet at it with one, and their pending requests are cancelled first.
        /// </summary>
        public void RemovePoint(IRenderable vertex)
        {
            VertexHandle destinationVertex = (VertexHandle)vertex;
            List<RouteData> routes = GeoFenceRouteData.RouteSegmentsCopy;
            int index = vertexHandles.IndexOf(destinationVertex);
            // With two handles, removing one leaves the other as a lone waypoint: index 0 keeps
            // handle 1, and index 1 keeps handle 0.
            if (vertexHandles.Count == 2)
            {
                SetLoneWaypoint(vertexHandles[1 - index].Position);
            }
            else if (index == 0)
            {
                // Removing the first handle drops segment 0, and the old handle 1 becomes the new
                // first handle.
                GeoFenceRouteData.RemoveRouteSegment(0);
            }
            else if (index == (vertexHandles.Count - 1))
            {
                // Removing the last handle drops the last segment. With 4 handles, removing handle
                // 3 removes segment 2.
                GeoFenceRouteData.RemoveRouteSegment(index - 1);
            }
            else
            {
                // For example, with handles 0 to 3, removing handle 1 joins segment 0's start to
                // segment 1's end, leaving the combined segment followed by segment 2.
                RouteData firstSegment = routes[(index - 1)];
                RouteData secondSegment = routes[index];
                CancelRouteRequestsFor(firstSegment);
                CancelRouteRequestsFor(secondSegment);
                GeoFenceRouteData.RemoveRouteSegment(index - 1);
                GeoFenceRouteData.RemoveRouteSegment(index - 1);
                PointDoubleData firstPoint = firstSegment.FirstPoint;
                PointDoubleData lastPoint = secondSegment.LastPoint;
                RouteData combined = new RouteData(new List<PointDoubleData>(new PointDoubleData[] { firstPoint, lastPoint }));
                // routes is the copy read before the removals, so it still holds both segments; it
                // is edited here and written back whole below.
                routes[index - 1] = combined;
                routes.RemoveAt(index);
                RequestRoute(new PointLatLng(firstPoint.x, firstPoint.y), new PointLatLng(lastPoint.x, lastPoint.y), combined);
                //Ensure the datapoints are updated for the origin route.
                GeoFenceRouteData.RouteSegmentsCopy = routes;
            }

            //Remove destinationVertex along with its associated markers from the list.
            vertexHandles.RemoveAt(index);
        }

        public GeoFenceRouteData GeoFenceRouteData
        {
            get;
            set;
        }

        /// <summary>
        /// Returns at most one handle, the first in list order whose bounds contain the point, or
        /// an empty list if none does.
        /// </summary>
        public List<IRenderable> HitTest(int x, int y)
        {
            foreach (VertexHandle gui in vertexHandles)
            {
                if (gui.InvadateBounds.Contains(x, y))
                {
                    return new List<IRenderable>(new IRenderable[] { gui });
                }
            }
            return new List<IRenderable>();
        }

        /// <summary>
        /// Rectangle hit tests never select a handle and always return an empty list.
        /// </summary>
        public List<IRenderable> HitTest(System.Drawing.Rectangle rect)
        {
            return new List<IRenderable>();
        }

        public void Dispose()
        {
            
        }
    }
}
