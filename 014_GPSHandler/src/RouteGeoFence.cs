using System;
using System.Collections.Generic;
using SelvoRix;

namespace GPSHandler
{
    public class RouteGeoFence : IGeoFence
    {
        /// <summary>
        /// The route list is stored as given, so later changes to it by the caller change the
        /// fence.
        /// </summary>
        public RouteGeoFence(string name, List<RouteData> points, double sizeInKilometers)
        {
            if (name == null)
                throw new ArgumentNullException("Route geofence name name cannot be null");
            if (points == null)
                throw new ArgumentNullException("Route geofence data cannot be null");
            if (sizeInKilometers < 0)
                throw new ArgumentException("Size cannot be negative.");

            this.Name = name;
            this.Points = points;
            this.SizeInKilometers = sizeInKilometers;
        }

        public double SizeInKilometers { get; private set; }
        public List<RouteData> Points { get; private set; }

        /// <summary>
        /// Tests each consecutive pair of vertices in every route. A route with fewer than two
        /// vertices never counts as a hit. The width is split in half on each side of the line.
        /// </summary>
        public bool HitTest(double x, double y)
        {
            for (int i = 0; i < Points.Count; i ++)
            {
                RouteData line = Points[i];
                List<PointDoubleData> lineVertexes = line.Points;
                if(lineVertexes.Count > 1)
                {
                    int idx1 = 0;
                    for (int idx2 = 1; idx2 < lineVertexes.Count; idx2++)
                    {
                        PointDoubleData vertex1 = lineVertexes[idx2];
                        PointDoubleData vertex2 = lineVertexes[idx1];
                        // Coordinates are narrowed to float before the distance test, so very
                        // small offsets can be lost.
                        bool hit = lineHitTest((float)vertex1.x, (float)vertex1.y, (float)vertex2.x, (float)vertex2.y, (float)x, (float)y, this.SizeInKilometers / 2d);
                        if (hit)
                        {
                            return true;
                        }
                        idx1 = idx2;
                    }
                }
            }
            return false;
        }

        static public bool lineHitTest(float x1, float y1, float x2, float y2, float x3, float y3, double radius)
        {
            double dist = distanceToSegment(x1, y1, x2, y2, x3, y3);
            double radius2 = radius;
            bool isHit = dist <= radius2;

            return isHit;
        }

        /// <summary>
        /// Takes in the decimal LatLng point data of a line segment and the decimal latlng point data of a point
        /// and calculates how far away the point is from the line.
        /// </summary>
        /// <param name="x1">Point 1 line segment latitude in decimal coordinates.</param>
        /// <param name="y1">Point 1 line segment longitutude in decimal coordinates.</param>
        /// <param name="x2">Point 2 line segment latitude in decimal coordinates.</param>
        /// <param name="y2">Point 2 line segment longitutde in decimal coordinates.</param>
        /// <param name="x3">Point latitude in decimal coordinates.</param>
        /// <param name="y3">Point longitude in decimal coordinates.</param>
        /// <returns>A number that you compare to see if the point is inside a radius for a route geofence.</returns>
        static public double distanceToSegment(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // The point is projected onto the segment in raw degree space. Only the final distance
            // is measured in kilometres.
            double dx = x2 - x1;
            double dy = y2 - y1;
            double x4 = x1;
            double y4 = y1;
            // For a zero-length segment the distance is measured to the first vertex.
            if (dx != 0 || dy != 0)
            {
                double t = ((x3 - x1) * dx + (y3 - y1) * dy) / (dx * dx + dy * dy);
                // Clamping keeps the nearest point on the segment. For example, t = 1.5 becomes 1,
                // which is the second endpoint.
                t = Math.Max(0, Math.Min(1, t));
                x4 = x1 + t * dx;
                y4 = y1 + t * dy;
            }

            double dist = GMapsDistanceMeasurer.Instance.DistanceInKm(x4, y4, x3, y3);

            return dist;
        }

        public string Name
        {
            get;
            private set;
        }
    }
}
