/*
 * Editable form of the image overlay, in which two corner handles define the image's geographic
 * rectangle. Mouse down picks the handle or the image body under the cursor and turns off map
 * panning. Mouse move repositions what was picked: dragging a handle resizes the image and
 * dragging the body moves it. Mouse up ends the drag and turns panning back on. While nothing is
 * being dragged, hovering over a handle or the body also turns panning off, so a press there
 * starts an edit. Bounds, hit tests and drawing all read the handle positions instead of the base
 * class's stored corners.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace GPSDisplay.MapGUI
{
    public class ImageOverlayEdit : ImageGUI, IHitTestGroup
    {
        /// <summary>
        /// Pixel size of each corner handle. IsLegalBounds also uses it as its unit for the minimum
        /// size.
        /// </summary>
        readonly Size VertexSize = new Size(10, 10);
        /// <summary>
        /// Index 0 starts at the top-left corner and index 1 at the bottom-right corner, both taken
        /// from the base bounds in the constructor.
        /// </summary>
        VertexHandle[] vertices;
        /// <summary>
        /// The handle, or this overlay itself, being dragged; null while no drag is in progress.
        /// </summary>
        IRenderable draggingVertex;
        /// <summary>
        /// Distance between the press point and the dragged object's reference point. It is applied
        /// to each cursor position during the drag.
        /// </summary>
        PointLatLng translationOffset;

        public ImageOverlayEdit(GMap.NET.WindowsForms.GMapControl map, ImageWrapper img, double lat1, double lng1, double lat2, double lng2) : base(map, img, lat1, lng1, lat2, lng2, "")
        {
            vertices = new VertexHandle[2];

            Map.MouseMove += map_MouseMove;
            Map.MouseUp += map_MouseUp;
            Map.MouseDown += map_MouseDown;

            RectLatLng rect = base.GlobalBounds;
            vertices[0] = new VertexHandle(map, rect.LocationTopLeft);
            vertices[1] = new VertexHandle(map, rect.LocationRightBottom);

            foreach (var v in vertices)
            {
                v.Size = VertexSize;
            }
        }



        private void map_MouseDown(object sender, MouseEventArgs e)
        {
            List<IRenderable> regions = HitTest(e.X, e.Y);

            if (regions.Count > 0)
            {
                // HitTest returns at most one item and prefers a handle over the body, so index 0
                // is the object to drag.
                draggingVertex = regions[0];
                PointLatLng tl;
                tl = Map.FromLocalToLatLng(e.X, e.Y);
                PointLatLng ll = tl;
                // For the body, the reference point is the middle of the current bounds, so the
                // image keeps its distance from the cursor instead of jumping its middle to it.
                // For a handle, the offset stays zero and the handle follows the cursor.
                if (draggingVertex is ImageGUI)
                {

                    ll = ((ImageGUI)draggingVertex).GlobalBounds.LocationMiddle;

                }

                translationOffset.Lat = tl.Lat - ll.Lat;
                translationOffset.Lng = ll.Lng - tl.Lng;

                // Map panning is turned off so the drag moves the overlay instead of the map;
                // mouse up turns it back on.
                Map.CanDragMap = false;
            }

        }

        private void map_MouseUp(object sender, MouseEventArgs e)
        {
            draggingVertex = null;
            Map.CanDragMap = true;
        }

        private void map_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggingVertex != null)
            {

                // The cursor position adjusted by the stored offset becomes the new handle
                // position, or the new middle of the image. The map is redrawn after each step.
                var target = Map.FromLocalToLatLng(e.X, e.Y);
                target.Offset(translationOffset);

                ShiftVertex(draggingVertex, target);
                Map.Invalidate();
            }
            else
            {
                List<IRenderable> regions = HitTest(e.X, e.Y);
                if (regions.Count > 0)
                {
                    Map.CanDragMap = false;
                }
                else
                {
                    Map.CanDragMap = true;
                }
            }
        }
        /// <summary>
        /// The screen bounds span the two handle points as joined 1×1 rectangles, so the result
        /// holds whichever handle is further up or left. For example, handles at (50,60) and
        /// (10,20) give a 41×41 rectangle at (10,20).
        /// </summary>
        public override Rectangle InvadateBounds
        {
            get
            {
                return Rectangle.Union(
                    new Rectangle((int)vertices[0].LocalPosition.X, (int)vertices[0].LocalPosition.Y, 1, 1),
                    new Rectangle((int)vertices[1].LocalPosition.X, (int)vertices[1].LocalPosition.Y, 1, 1)
                    );
            }
        }


        /// <summary>
        /// A handle is moved straight to the new point. Any other renderable counts as the body:
        /// both handles move so their middle lands on the new point and their spacing is kept. For
        /// example, handles at (10,20) and (4,26) moved to (0,0) become (3,-3) and (-3,3).
        /// </summary>
        public void ShiftVertex(IRenderable renderable, PointLatLng newPoint)
        {
            bool isVertex = false;
            for (int i = 0; i < vertices.Length; i++)
            {
                MarkerGUI m = vertices[i];
                if (m == renderable)
                {
                    m.Position = newPoint;
                    isVertex = true;
                    break;
                }
            }

            if (!isVertex)
            {

                double latDif = vertices[0].Position.Lat - vertices[1].Position.Lat;
                double lonDif = vertices[0].Position.Lng - vertices[1].Position.Lng;

                vertices[0].Position = new PointLatLng(newPoint.Lat + latDif / 2.0, newPoint.Lng + lonDif / 2.0);
                vertices[1].Position = new PointLatLng(newPoint.Lat - latDif / 2.0, newPoint.Lng - lonDif / 2.0);
                // The base class's Position is also set to the new middle point.
                this.Position = newPoint;
            }
        }

        /// <summary>
        /// True only when the screen bounds are at least twice the handle size on each axis, which
        /// is 20 by 20 pixels with the current handle size.
        /// </summary>
        private bool IsLegalBounds
        {
            get
            {
                var bounds = InvadateBounds;
                if (bounds.Width < VertexSize.Width * 2)
                    return false;
                if (bounds.Height < VertexSize.Height * 2)
                    return false;
                return true;
            }

        }


        /// <summary>
        /// Checks the handles first and stops at the first hit. It falls back to the body only when
        /// no handle is hit, so the result holds zero or one item.
        /// </summary>
        public List<IRenderable> HitTest(int x, int y)
        {
            //First check and see if any vertecies are within this space.
            List<IRenderable> results = new List<IRenderable>();
            foreach (var v in vertices)
            {
                if (v.InvadateBounds.Contains(x, y))
                {
                    results.Add(v);
                    break;
                }
            }

            //Only drag the image if no vertexes are on top of it
            if (results.Count == 0)
            {
                if (InvadateBounds.Contains(x, y))
                {
                    results.Add(this);
                }
            }
            return results;
        }

        /// <summary>
        /// Overrides the base bounds to read and write the handle positions, so the image rectangle
        /// always follows the handles.
        /// </summary>
        public override RectLatLng GlobalBounds
        {
            get
            {
                return RectLatLng.FromLTRB(vertices[0].Position.Lng, vertices[0].Position.Lat, vertices[1].Position.Lng, vertices[1].Position.Lat);
            }
            set
            {
                vertices[0].Position = value.LocationTopLeft;
                vertices[1].Position = value.LocationRightBottom;
            }
        }


        public override void Render(Graphics g)
        {
            // Draws the image over the handles' rectangle, then a dashed black 3-pixel outline,
            // then the handles, so the handles stay on top.
            var l = this.LocalRect(GlobalBounds.LocationTopLeft, GlobalBounds.LocationRightBottom);
            Render(g, l.X, l.Y, l.Width, l.Height);

            using (Pen p = new Pen(Color.Black))
            {
                p.Width = 3;

                p.DashPattern = new float[] { 2, 2 };
                g.DrawRectangle(p, l);
            }
            foreach (var v in vertices)
            {
                v.Render(g);
            }

        }

        /// <summary>
        /// Unlike the point test, this collects every handle whose bounds intersect the rectangle,
        /// and then the overlay itself, so several items can be returned.
        /// </summary>
        public List<IRenderable> HitTest(Rectangle rect)
        {
            List<IRenderable> results = new List<IRenderable>();
            foreach (var v in vertices)
            {
                if (v.InvadateBounds.IntersectsWith(rect))
                {
                    results.Add(v);
                }

            }
            if (this.InvadateBounds.IntersectsWith(rect))
            {
                results.Add(this);
            }

            return results;
        }
    }
}
