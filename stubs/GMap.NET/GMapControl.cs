// Stand-in for GMap.NET's map control (no tile server here): pans, zooms and converts coordinates; the background is EmptyTileColor with EmptyTileText, the owner paints the rest.
using System;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET.MapProviders;
using GMap.NET.Projections;

namespace GMap.NET.WindowsForms
{
    /// <summary>
    /// A Web Mercator map view (256-pixel tiles) centred on Position at Zoom. The drag button pans
    /// it, the mouse wheel zooms it. No tiles are drawn; everything else is drawn by the Paint
    /// event's handlers.
    /// </summary>
    public class GMapControl : UserControl
    {
        private PointLatLng position;
        private double zoom;
        private bool dragging;
        private Point dragStart;
        private double dragCenterX;
        private double dragCenterY;

        public GMapControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Raised when Position changes, by code or by dragging.</summary>
        public event PositionChanged OnPositionChanged;

        /// <summary>Raised when Zoom changes.</summary>
        public event MapZoomChanged OnMapZoomChanged;

        /// <summary>Raised on each mouse move that pans the map.</summary>
        public event MapDrag OnMapDrag;

        /// <summary>The map's rotation in degrees. Kept only; the map is not rotated.</summary>
        public float Bearing { get; set; }
        public bool CanDragMap { get; set; } = true;
        public MouseButtons DragButton { get; set; } = MouseButtons.Left;
        public MouseWheelZoomType MouseWheelZoomType { get; set; } = MouseWheelZoomType.MousePositionAndCenter;
        public bool DisableFocusOnMouseEnter { get; set; }

        /// <summary>When true, changes of Position and Zoom do not repaint the control.</summary>
        public bool HoldInvalidation { get; set; }

        public Color EmptyTileColor { get; set; } = Color.Navy;
        public string EmptyTileText { get; set; } = "No map tiles.";
        public bool ShowTileGridLines { get; set; }
        public bool ShowCenter { get; set; } = true;
        public Pen CenterPen { get; set; } = new Pen(Color.Red, 1);

        // Kept only: they act on tiles, markers, routes, polygons and area selection, which this
        // control does not have.
        public bool FillEmptyTiles { get; set; } = true;
        public bool GrayScaleMode { get; set; }
        public bool NegativeMode { get; set; }
        public int LevelsKeepInMemmory { get; set; } = 5;
        public int RetryLoadTile { get; set; }
        public bool MarkersEnabled { get; set; } = true;
        public bool PolygonsEnabled { get; set; } = true;
        public bool RoutesEnabled { get; set; } = true;
        public Color SelectedAreaFillColor { get; set; } = Color.FromArgb(33, 65, 105, 225);

        public GMapProvider MapProvider { get; set; } = GMapProviders.EmptyProvider;

        /// <summary>The shared manager (access mode and tile caches).</summary>
        public GMaps Manager => GMaps.Instance;

        public int MinZoom { get; set; }
        public int MaxZoom { get; set; } = 20;

        /// <summary>
        /// The zoom level; a value outside MinZoom..MaxZoom is clamped to the nearer limit.
        /// </summary>
        public double Zoom
        {
            get { return zoom; }
            set
            {
                double z = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                if (z != zoom)
                {
                    zoom = z;
                    OnMapZoomChanged?.Invoke();
                    Redraw();
                }
            }
        }

        /// <summary>The point at the centre of the control.</summary>
        public PointLatLng Position
        {
            get { return position; }
            set
            {
                if (value != position)
                {
                    position = value;
                    OnPositionChanged?.Invoke(value);
                    Redraw();
                }
            }
        }

        /// <summary>The area the control shows.</summary>
        public RectLatLng ViewArea
        {
            get
            {
                PointLatLng tl = FromLocalToLatLng(0, 0);
                PointLatLng br = FromLocalToLatLng(Width, Height);
                return RectLatLng.FromLTRB(tl.Lng, tl.Lat, br.Lng, br.Lat);
            }
        }

        /// <summary>Control pixel of a point, rounded.</summary>
        public GPoint FromLatLngToLocal(PointLatLng point)
        {
            MercatorProjection.FromLatLngToPixel(point, zoom, out double x, out double y);
            MercatorProjection.FromLatLngToPixel(position, zoom, out double cx, out double cy);
            return new GPoint((long)Math.Round(x - cx + Width / 2.0), (long)Math.Round(y - cy + Height / 2.0));
        }

        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            MercatorProjection.FromLatLngToPixel(position, zoom, out double cx, out double cy);
            return MercatorProjection.FromPixelToLatLng(cx + x - Width / 2.0, cy + y - Height / 2.0, zoom);
        }

        /// <summary>
        /// Centres the map on the rectangle at the largest whole zoom level (within MinZoom and
        /// MaxZoom) at which it fits in the control.
        /// </summary>
        public void SetZoomToFitRect(RectLatLng rect)
        {
            int z = MaxZoom;
            double left, top, right, bottom;
            for (; ; z--)
            {
                MercatorProjection.FromLatLngToPixel(rect.LocationTopLeft, z, out left, out top);
                MercatorProjection.FromLatLngToPixel(rect.LocationRightBottom, z, out right, out bottom);
                if (z <= MinZoom || (right - left <= Width && bottom - top <= Height))
                {
                    break;
                }
            }
            Position = MercatorProjection.FromPixelToLatLng((left + right) / 2, (top + bottom) / 2, z);
            Zoom = z;
        }

        /// <summary>
        /// Repaints the map. Its owners ask for it from other threads too (a route service answers
        /// on its own), and the double buffer may be touched on the window's thread alone, so such
        /// a call is posted to it.
        /// </summary>
        public new void Invalidate()
        {
            if (!InvokeRequired)
            {
                base.Invalidate();
                return;
            }
            try
            {
                BeginInvoke(new MethodInvoker(base.Invalidate));
            }
            catch (InvalidOperationException)
            {
                // The window has gone: nothing is left to paint.
            }
        }

        private void Redraw()
        {
            if (!HoldInvalidation)
            {
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (!DisableFocusOnMouseEnter)
            {
                Focus();
            }
        }

        /// <summary>
        /// The handlers run first, so one of them can turn CanDragMap off before a drag starts.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanDragMap && e.Button == DragButton)
            {
                dragging = true;
                dragStart = e.Location;
                MercatorProjection.FromLatLngToPixel(position, zoom, out dragCenterX, out dragCenterY);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                Position = MercatorProjection.FromPixelToLatLng(
                    dragCenterX - (e.X - dragStart.X), dragCenterY - (e.Y - dragStart.Y), zoom);
                OnMapDrag?.Invoke();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == DragButton)
            {
                dragging = false;
            }
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            dragging = false;
        }

        /// <summary>
        /// Centres the map on the point under the mouse and zooms one level in or out.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Delta != 0)
            {
                Position = FromLocalToLatLng(e.X, e.Y);
                Zoom = Math.Round(zoom) + Math.Sign(e.Delta);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Painted in OnPaint.
        }

        /// <summary>
        /// Draws the background (and the tile grid if asked), then raises Paint, then draws the
        /// centre cross if asked.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(EmptyTileColor);
            if (ShowTileGridLines)
            {
                DrawTileGrid(g);
            }
            if (!string.IsNullOrEmpty(EmptyTileText))
            {
                Color textColor = EmptyTileColor.GetBrightness() < 0.5f ? Color.White : Color.Black;
                TextRenderer.DrawText(g, EmptyTileText, Font, ClientRectangle, textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
            base.OnPaint(e);
            if (ShowCenter && CenterPen != null)
            {
                int cx = Width / 2, cy = Height / 2;
                g.DrawLine(CenterPen, cx - 5, cy, cx + 5, cy);
                g.DrawLine(CenterPen, cx, cy - 5, cx, cy + 5);
            }
        }

        private void DrawTileGrid(Graphics g)
        {
            double tile = 256 * Math.Pow(2, zoom - Math.Floor(zoom));
            MercatorProjection.FromLatLngToPixel(position, zoom, out double cx, out double cy);
            double x0 = Width / 2.0 - cx, y0 = Height / 2.0 - cy;
            using (Pen pen = new Pen(Color.Gray))
            {
                for (double x = x0 - Math.Floor(x0 / tile) * tile; x < Width; x += tile)
                {
                    g.DrawLine(pen, (float)x, 0, (float)x, Height);
                }
                for (double y = y0 - Math.Floor(y0 / tile) * tile; y < Height; y += tile)
                {
                    g.DrawLine(pen, 0, (float)y, Width, (float)y);
                }
            }
        }
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    /// <summary>
    /// The parts import this namespace but use none of its types.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace GMap.NET.WindowsForms.ToolTips
{
    /// <summary>
    /// The parts import this namespace but use none of its types.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
