/*
 * Renders a stored geofence as a filled, outlined polygon on a GMap control, optionally with the
 * fence name drawn in the middle of its screen bounds. Assigning GeoFenceData rebuilds the fill
 * brush, outline pen and text brush from the fence colour. On each Render the points are projected
 * from latitude/longitude to control pixels, joined into a closed path, then filled and stroked.
 * The same projection gives InvadateBounds, which Contains uses for hit testing and DrawName uses
 * to place and size the name. Drawing happens while the fence is visible or when the object was
 * created in edit mode.
 */
using System;
using System.Drawing;

using GMap.NET.WindowsForms;

using Shared;
using SelvoRix;

using Selravel.Util;

namespace GPSDisplay.MapGUI {
    public class GeoFenceRenderable : AbstractRenderable {
        private readonly bool editMode;
        private GeoFenceData fenceData;
        private Pen strokePen;

        public GeoFenceRenderable(GMapControl map, GeoFenceData data)
            : this(map, data, false) {
        }

        public GeoFenceRenderable(GMapControl map, GeoFenceData data, bool editMode)
            : base(map) {
            this.GeoFenceData = data;
            // Visibility is read from the data once, at construction.
            this.IsVisible = data.IsVisible;
            this.Path = new System.Drawing.Drawing2D.GraphicsPath();
            // Starting and largest size for the name; calculateFont only shrinks from here.
            this.Font = new Font(FontFamily.GenericSansSerif, 16);
            this.editMode = editMode;
        }

        public bool IsEditMode {
            get { return editMode; }
        }

        /// <summary>
        /// Containment uses the screen bounding rectangle, not the polygon outline.
        /// </summary>
        public override bool Contains(int x, int y) {
            return this.InvadateBounds.Contains(x, y);
        }

        public GMap.NET.PointLatLng Center {
            get {
                // Centroid as the plain average of the point coordinates: points (10, 20) and (30,
                // 40) give (20, 30). With no points it returns Constants.CENTER_OF_USA, with a
                // divisor of 1 so nothing is divided by zero.
                double xTotal = 0, yTotal = 0;
                var copy = this.GeoFenceData.Points;
                int addOne = copy.Count;
                foreach (var point in copy) {
                    xTotal += point.x;
                    yTotal += point.y;
                }
                if (addOne == 0) {
                    addOne = 1;
                    xTotal = Constants.CENTER_OF_USA.X;
                    yTotal = Constants.CENTER_OF_USA.Y;
                }
                return new GMap.NET.PointLatLng(xTotal / addOne, yTotal / addOne);
            }
        }

        public GeoFenceData GeoFenceData {
            get {
                return this.fenceData;
            }
            set {
                this.fenceData = value;

                // Old GDI objects are disposed before being replaced; on the first assignment,
                // from the constructor, they are still null.
                if (this.StrokePen != null) {
                    this.StrokePen.Dispose();
                }

                if (this.FillBrush != null) {
                    this.FillBrush.Dispose();
                }

                if (this.FontBrush != null) {
                    this.FontBrush.Dispose();
                }
                this.FillBrush = new SolidBrush(this.fenceData.Color);
                // Outline uses the fence colour darkened by half, keeping the fence's alpha, 5 px
                // wide with round caps and joins. The text brush uses the same darkened colour at
                // alpha 200.
                this.StrokePen = new Pen(Color.FromArgb(this.fenceData.color.A, GUIPaint.DarkenColor(this.fenceData.Color, 0.5))) {
                    Width = 5,
                    EndCap = System.Drawing.Drawing2D.LineCap.Round,
                    StartCap = System.Drawing.Drawing2D.LineCap.Round,
                    LineJoin = System.Drawing.Drawing2D.LineJoin.Round
                };
                this.FontBrush = new SolidBrush(Color.FromArgb(200, GUIPaint.DarkenColor(this.fenceData.Color, 0.5)));
            }
        }

        public Font Font { get; set; }

        private Pen StrokePen {
            get {
                return this.strokePen;
            }
            set {
                _ = value.EndCap;
                this.strokePen = value;
            }
        }

        private Brush FillBrush { get; set; }

        private Brush FontBrush { get; set; }

        public override Rectangle InvadateBounds {
            get {
                // Union of 1×1 rectangles at each projected point: pixels (5, 5) and (10, 8) give
                // X 5, Y 5, width 6, height 4. No points yields Rectangle.Empty.
                Rectangle? bounds = null;
                var points = this.GeoFenceData.Points;
                foreach (var point in points) {
                    var localPoint = this.Map.FromLatLngToLocal(new GMap.NET.PointLatLng(point.x, point.y));
                    if (bounds != null) {
                        bounds = Rectangle.Union(bounds.Value, new Rectangle((int)localPoint.X, (int)localPoint.Y, 1, 1));
                    } else {
                        bounds = new Rectangle((int)localPoint.X, (int)localPoint.Y, 1, 1);
                    }

                }
                if (bounds != null) {
                    return bounds.Value;
                } else {
                    return Rectangle.Empty;
                }
            }
        }

        private System.Drawing.Drawing2D.GraphicsPath Path { get; set; }

        /// <summary>
        /// Shrinks the font one point at a time from Font.Size until the measured text area is at
        /// most half the target rectangle's area, or the size reaches 1. Example: a 100×50 box
        /// allows 2500 square pixels, so text measuring 120×30 (3600) at 16 pt drops to 15 pt and
        /// is measured again.
        /// </summary>
        private Font calculateFont(Graphics g, string str, StringFormat format, Size renderSize) {
            float visibleArea = renderSize.Width * renderSize.Height;
            var calculatedFont = this.Font;
            Point panel = Point.Empty;
            var textArea = g.MeasureString(str, this.Font, panel, format);
            float textSize = textArea.Width * textArea.Height;
            float textHeight = this.Font.Size;

            while (textSize > visibleArea / 2 && textHeight > 1) {
                textHeight -= 1;
                calculatedFont = new Font(this.Font.FontFamily, textHeight, this.Font.Style);
                textArea = g.MeasureString(str, calculatedFont, new PointF(0, 0), format);
                textSize = textArea.Width * textArea.Height;
            }
            return calculatedFont;
        }

        protected virtual void DrawName(Graphics g) {
            var render = this.InvadateBounds;
            // Skipped when the bounds have zero width or height, as with no points.
            if (render.Width > 0 && render.Height > 0) {
                var stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                var fontBrush = (SolidBrush)this.FontBrush;

                var font =  calculateFont(g, this.GeoFenceData.Name, stringFormat, render.Size);

                using (var blackPen = new SolidBrush(this.StrokePen.Color)) {
                    // Nine copies in the outline colour, offset by -1, 0 and +1 pixels each way,
                    // form a halo. The white text is then drawn over them.
                    for (int x = -1; x < 2; x++) {
                        for (int y = -1; y < 2; y++) {
                            var r2 = render;
                            r2.X += x;
                            r2.Y += y;
                                g.DrawString(this.GeoFenceData.Name,
                                            font,
                                            blackPen,
                                            r2,
                                            stringFormat);
                        }
                    }
                }
                using (var whiteBrush = new SolidBrush(Color.White)){
                    g.DrawString(this.GeoFenceData.Name,
                                font,
                                whiteBrush,
                                render,
                                stringFormat);
                }
            }
        }

        public override void Render(Graphics g) {
            if (this.IsVisible || IsEditMode) {
                this.Path.Reset();
                // Each point is joined to the next, and the last wraps back to the first through
                // (i + 1) % n. With 3 points the edges are 0-1, 1-2 and 2-0, a closed polygon.
                for (int i = 0, n = this.GeoFenceData.Points.Count; i < n; i++) {
                    var coord = this.GeoFenceData.Points[i];
                    var next = this.GeoFenceData.Points[(i + 1) % n];

                    var localPoint = this.Map.FromLatLngToLocal(new GMap.NET.PointLatLng(coord.x, coord.y));
                    var localPointNext = this.Map.FromLatLngToLocal(new GMap.NET.PointLatLng(next.x, next.y));
                    this.Path.AddLine((float)localPoint.X, (float)localPoint.Y, (float)localPointNext.X, (float)localPointNext.Y);
                }
                // Fill comes before stroke, so the outline lies over the fill's edge.
                g.FillPath(this.FillBrush, this.Path);
                g.DrawPath(this.StrokePen, Path);
                if (this.GeoFenceData.ShouldRenderName) {
                    DrawName(g);
                }
            }
        }

        /// <summary>
        /// Releases the path and the three GDI objects made by the GeoFenceData setter; the Font is
        /// not disposed here.
        /// </summary>
        public override void Dispose() {
            Path.Dispose();
            FillBrush.Dispose();
            FontBrush.Dispose();
            StrokePen.Dispose();
        }
    }
}
