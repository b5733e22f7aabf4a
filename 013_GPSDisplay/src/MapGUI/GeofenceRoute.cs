/*
 * Renders a route-shaped fence as thick translucent polylines on a GMap control, one per route
 * segment, with an optional name drawn in the middle of its screen bounds. The stroke width is
 * recomputed on every Render from the route's width in kilometres, the current zoom and the
 * latitudes of the route points. This keeps the line at a roughly fixed ground width across zoom
 * levels. Assigning RouteData rebuilds the pen and text brush from the route colour.
 * InvadateBounds projects every segment point the same way Render does and drives the name's
 * placement and size.
 */
using System;
using System.Drawing;

using GMap.NET.WindowsForms;

using Shared;
using SelvoRix;

using Selravel.Util;

namespace GPSDisplay.MapGUI {
    public class GeoFenceRoute : AbstractRenderable {
        /// <summary>  One mile in meters </summary>
        public const double METERS_IN_MILE = 1609.34d;

        private readonly bool editMode;
        private GeoFenceRouteData fenceData;
        private Pen stroke;

        public GeoFenceRoute(GMapControl map, GeoFenceRouteData data) : this(map, data, false) {
        }

        public GeoFenceRoute(GMapControl map, GeoFenceRouteData data, bool editMode) : base(map) {
            // Both arguments are required; a null map or null route data throws here.
            if (map == null) {
                throw new ArgumentNullException(@"Map cannot be null.");
            }

            if (data == null) {
                throw new ArgumentException(@"Route data cannot be null.");
            }

            RouteData = data;
            // Visibility is read from the data once, at construction.
            IsVisible = data.IsVisible;
            Path = new System.Drawing.Drawing2D.GraphicsPath();
            Font = new Font(FontFamily.GenericSansSerif, 16);
            this.editMode = editMode;
        }
        public bool IsEditMode {
            get { return editMode; }
        }
        public GeoFenceRouteData RouteData {
            get {
                return fenceData;
            }
            set {
                fenceData = value;

                if (StrokePen != null) {
                    StrokePen.Dispose();
                }

                if (FontBrush != null) {
                    FontBrush.Dispose();
                }

                // Route colour at alpha 75 so the map shows through the wide line; the pen's width
                // is set later, in Render.
                StrokePen = new Pen(Color.FromArgb(75, this.fenceData.Color)) {
                    EndCap = System.Drawing.Drawing2D.LineCap.Round,
                    StartCap = System.Drawing.Drawing2D.LineCap.Round,
                    LineJoin = System.Drawing.Drawing2D.LineJoin.Round
                };

                // Text brush uses the route colour darkened by half at alpha 200.
                FontBrush = new SolidBrush(Color.FromArgb(200, GUIPaint.DarkenColor(fenceData.Color, 0.5)));
            }
        }

        public Font Font { get; set; }

        public Pen StrokePen
        {
            get { return this.stroke; }
            set { this.stroke = value; }
        }

        public Brush FontBrush { get; set; }

        public override Rectangle InvadateBounds {
            get {
                Rectangle? bounds = null;
                // Visits every point of every segment in RouteSegmentsCopy. Segments at pixels (0,
                // 0)-(4, 0) and (4, 2)-(9, 6) give X 0, Y 0, width 10, height 7. No points gives
                // Rectangle.Empty.
                var segments = RouteData.RouteSegmentsCopy;
                foreach (var segment in segments) {
                    foreach (var point in segment.Points) {
                        var localPoint = Map.FromLatLngToLocal(new GMap.NET.PointLatLng(point.x, point.y));
                        if (bounds != null) {
                            bounds = Rectangle.Union(bounds.Value, new Rectangle((int)localPoint.X, (int)localPoint.Y, 1, 1));
                        } else {
                            bounds = new Rectangle((int)localPoint.X, (int)localPoint.Y, 1, 1);
                        }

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
        /// Lowers the font size one point at a time from Font.Size until the measured text area is
        /// at most half the bounds' area, or the size reaches 1. The first measurement uses the
        /// Point overload, with no layout width.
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
            if (render.Width > 0 && render.Height > 0) {
                var stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                var fontBrush = (SolidBrush)this.FontBrush;

                var font = calculateFont(g, this.RouteData.Name, stringFormat, render.Size);

                // The halo uses the pen's colour, which carries alpha 75, so the nine offset
                // copies form a faint outline under the white name.
                using (var blackPen = new SolidBrush(this.StrokePen.Color)) {
                    for (int x = -1; x < 2; x++) {
                        for (int y = -1; y < 2; y++) {
                            var r2 = render;
                            r2.X += x;
                            r2.Y += y;
                            g.DrawString(this.RouteData.Name,
                                        font,
                                        blackPen,
                                        r2,
                                        stringFormat);
                        }
                    }
                }
                using (var whiteBrush = new SolidBrush(Color.White)) {
                    g.DrawString(this.RouteData.Name,
                                font,
                                whiteBrush,
                                render,
                                stringFormat);
                }
            }
        }


        /// <summary>
        /// https://stackoverflow.com/questions/275514/calculate-number-of-meters-represented-by-one-pixel-in-google-maps
        /// </summary>
        /// <returns> Width in pixels </returns>
        private double CalculateWidth(float latitude) {
            // GetGroundResolution gives metres per pixel at the current zoom (cast to an integer
            // level) and the given latitude. Dividing the route width in metres by it yields
            // pixels: 0.5 km at 2 m per pixel gives 250 px.
            double widthOfOneMeter = GMap.NET.MapProviders.GMapProviders.EmptyProvider.Projection.GetGroundResolution((int)Map.Zoom, latitude);
            return (this.fenceData.SizeInKilometers * 1000) / widthOfOneMeter;
        }

        public override void Render(Graphics g) {
            if (IsVisible || IsEditMode) {
                Path.Reset();
                // Starting at the extremes lets the first computed width replace both; they keep
                // these values when no segment has two points.
                double minPenSize = float.MaxValue;
                double maxPenSize = float.MinValue;
                var segmentsCopy = RouteData.RouteSegmentsCopy;
                for (int j = 0, o = segmentsCopy.Count; j < o; j++) {
                    var segment = segmentsCopy[j].Points;
                    // Each segment is an open polyline: n points give n - 1 lines and no closing
                    // edge. Widths are sampled at the start of each line, so a segment's last
                    // point is not sampled.
                    for (int i = 0, n = segment.Count; i < n - 1; i++) {
                        var coord = segment[i];
                        // The point's x is passed as the latitude.
                        var penSize = CalculateWidth((float)coord.x);
                        minPenSize = Math.Min(penSize, minPenSize);
                        maxPenSize = Math.Max(penSize, maxPenSize);
                        var next = segment[i + 1];

                        var localPoint = Map.FromLatLngToLocal(new GMap.NET.PointLatLng(coord.x, coord.y));
                        var localPointNext = Map.FromLatLngToLocal(new GMap.NET.PointLatLng(next.x, next.y));
                        Path.AddLine((float)localPoint.X, (float)localPoint.Y, (float)localPointNext.X, (float)localPointNext.Y);
                    }
                }
                double avg = 1;

                if (maxPenSize != float.MinValue && minPenSize != float.MaxValue) {
                    // One width serves the whole route, the mean of the smallest and largest
                    // sampled widths: 240 and 260 give 250. With no lines it stays 1, and the
                    // final width never goes below 1 px.
                    avg = (float)(minPenSize + maxPenSize) / 2f;
                }
                StrokePen.Width = (float)Math.Max(1, avg);
                g.DrawPath(StrokePen, Path);
                if (this.RouteData.ShouldRenderName) {
                    DrawName(g);
                }
            }
        } 

        /// <summary>
        /// Releases the path, text brush and pen; the Font is not disposed here.
        /// </summary>
        public override void Dispose() {
            Path.Dispose();
            FontBrush.Dispose();
            StrokePen.Dispose();
        }
    }
}
