/*
 * Draws a user's route as a stroked pixel polyline on the map. Map drag, zoom changes and route
 * update events only mark the route dirty. The screen bounds and the GraphicsPath are rebuilt
 * lazily from the route's lat/lng points the next time InvadateBounds or Render is called, so
 * several events cause only one rebuild. The optional border pen is stroked under the main path
 * pen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GPSHandler;
using GMap.NET.WindowsForms;
using GMap.NET;
using System.Drawing.Drawing2D;

namespace GPSDisplay.MapGUI
{
    public class UserRouteGUI : AbstractRenderable
    {
        /// <summary>
        /// Set when projected pixel positions may be out of date; cleared only after bounds and
        /// path are rebuilt.
        /// </summary>
        private bool isDirty;
        private Rectangle bounds;
        private double strokeWidth;
        private System.Drawing.Pen pathPen;
        private RoutePath routePath;

        public UserRouteGUI(GMapControl map, RoutePath routePath)
            : base(map)
        {
            this.RoutePath = routePath;
            this.GraphicsPath = new GraphicsPath();
            this.PathPen = new Pen(Color.Black);
            this.PathPen.EndCap = LineCap.Round;
            this.PathPen.StartCap = LineCap.Round;
            this.PathPen.LineJoin = LineJoin.Round;
            // Runs after PathPen is assigned, because the StrokeWidth setter writes the pen's
            // width.
            this.StrokeWidth = 10;

            map.OnMapDrag += new MapDrag(Map_OnMapDrag);
            map.OnMapZoomChanged += new MapZoomChanged(Map_OnMapZoomChanged);
            this.isDirty = true;
        }

        public void MarkDirty()
        {
            this.isDirty = true;
        }

        private void Map_OnMapZoomChanged()
        {
            UpdateGUI();
        }

        private void Map_OnMapDrag()
        {
            UpdateGUI();
        }

        private void UpdateGUI()
        {
            this.isDirty = true;
        }


        /// <summary>
        /// Converts each point to local pixels and adds a segment only between consecutive points
        /// that land on different pixels, so repeated pixels add nothing. A route with one point
        /// yields an empty path.
        /// </summary>
        private void UpdateGraphicsPath()
        {
            if (routePath != null)
            {
                List<TimestampGPSPoint> points = routePath.Points;
                GPoint? last = null;
                GraphicsPath.Reset();
                foreach (TimestampGPSPoint p in points)
                {
                    GPoint here = Map.FromLatLngToLocal(p.Point);
                    if (last != null)
                    {
                        if (last.Value.X != here.X || last.Value.Y != here.Y)
                        {
                            GraphicsPath.AddLine((float)last.Value.X, (float)last.Value.Y, (float)here.X, (float)here.Y);
                        }
                    }
                    last = here;
                }
            }
        }

        /// <summary>
        /// Unions a 1x1 rectangle per point. Points at (10,20) and (30,5) give X=10, Y=5, W=21,
        /// H=16. An empty route gives Rectangle.Empty, and a null route leaves the previous bounds
        /// unchanged.
        /// </summary>
        private void UpdateBounds()
        {
            if (routePath != null)
            {
                Rectangle? bounds = null;
                foreach (TimestampGPSPoint p in routePath.Points)
                {
                    GPoint here = Map.FromLatLngToLocal(p.Point);
                    if (bounds != null)
                    {
                        bounds = Rectangle.Union(bounds.Value, new Rectangle((int)here.X, (int)here.Y, 1, 1));
                    }
                    else
                    {
                        bounds = new Rectangle((int)here.X, (int)here.Y, 1, 1);
                    }
                }
                if (bounds != null)
                {
                    this.bounds = bounds.Value;
                }
                else
                {
                    this.bounds = Rectangle.Empty;
                }
            }
        }
        



        public override Rectangle InvadateBounds
        {
            get 
            {
                if (isDirty)
                {
                    UpdateBounds();
                    UpdateGraphicsPath();
                    isDirty = false;
                }
                return bounds; 
            }
        }

        /// <summary>
        /// Tests against the bounding rectangle, not the stroked line, so points inside the route's
        /// box but away from the line also hit.
        /// </summary>
        public override bool Contains(int x, int y)
        {
            return this.InvadateBounds.Contains(x, y);
        }

        public double StrokeWidth
        {
            get 
            {
                return this.strokeWidth; 
            }
            set
            {
                // Also updates the current pen. A pen assigned later keeps its own width until
                // StrokeWidth is set again.
                this.strokeWidth = value;
                this.PathPen.Width = (float)value;
            }
        }

        private double CalcDistance(GPoint p1, GPoint p2)
        {
            long px = (p1.X - p2.X);
            long py = (p1.Y - p2.Y);
            return Math.Sqrt(px * px + py * py);
        }

        public Pen PathPen
        {
            get 
            { 
                return this.pathPen; 
            }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Path pen cannot be null.");
                }
                this.pathPen = value; 
            }
        }

        public Pen PathBorderPen
        {
            get;
            set;
        }

        public RoutePath RoutePath
        {
            get { return routePath; }
            // Detaches from the old route's update event before attaching to the new one, so an
            // old route no longer marks this GUI dirty.
            set 
            {
                if (routePath != null)
                {
                    routePath.OnRouteUpdatesComplete -= new RouteUpdatesComplete(routePath_OnRouteUpdatesComplete);
                }
                routePath = value;
                if (routePath != null)
                {
                    routePath.OnRouteUpdatesComplete += new RouteUpdatesComplete(routePath_OnRouteUpdatesComplete);
                }
            }
        }

        void routePath_OnRouteUpdatesComplete(RoutePath path)
        {
            this.UpdateGUI();
        }

        GraphicsPath GraphicsPath
        {
            get;
            set;
        }

        public override void Render(Graphics g)
        {
            if (IsVisible)
            {
                if (isDirty)
                {
                    UpdateBounds();
                    UpdateGraphicsPath();
                    isDirty = false;
                }
                if (PathBorderPen != null)
                {
                    g.DrawPath(this.PathBorderPen, this.GraphicsPath);
                }
                g.DrawPath(this.PathPen, this.GraphicsPath);
                
            }
        }

        public override void Dispose()
        {
            this.PathPen.Dispose();
            this.pathPen = null;
            this.GraphicsPath.Dispose();
            this.GraphicsPath = null;
            // Setting RoutePath to null unsubscribes from the route's update event.
            this.RoutePath = null;
        }
    }
}
