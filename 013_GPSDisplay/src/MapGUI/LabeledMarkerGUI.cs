/*
 * Image marker that can also show a text label above its anchor point. When its Tag carries
 * circular geofence data, it also draws a shaded circle of the fence radius under the marker.
 * Drawing goes circle, then marker image, then label, so the label ends up on top. The label box
 * is measured on every draw, and the latest result is kept for NameBounds.
 */
using GMap.NET.WindowsForms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GPSDisplay.MapGUI
{
    public class LabeledMarkerGUI : MarkerGUI
    {
        /// <summary>
        /// Gives 4 pixels of horizontal room on each side of the label text. The bottom value of 0
        /// also sets the anchor height.
        /// </summary>
        static Padding PADDING = new Padding(4, 0, 4, 0);
        Rectangle cachedNameBounds;
        public LabeledMarkerGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper wrapper) : base(map, wrapper)
        {
            this.TextPadding = new Padding();
            Text = "";
            TextStyle = new TextStyle();
        }

        public object Tag { get; set; }
        public string Text { get; set; }

        public TextStyle TextStyle { get; set; }
        public Padding TextPadding { get; set; }
        /// <summary>
        /// Holds the bounds from the last draw that had text, and is empty before any such draw. It
        /// can lag behind the marker after the map moves.
        /// </summary>
        public Rectangle NameBounds { get { return cachedNameBounds; } }

        Rectangle CalculateNameBounds(Graphics g, String text)
        {
            var bounds = GraphicsUtil.GetAccurateTextBounds(
                g,
                text,
                TextStyle.Font,
                this.GetLocationOfBottomCenterOfText(),
                TextHorizontalAlign.Center,
                TextVerticalAlign.Above
                );
            Rectangle rect = new Rectangle((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height);
            cachedNameBounds = GraphicsUtil.ExpandRectangleByPadding(rect, PADDING);
            return cachedNameBounds;
        }
        /// <summary>
        /// Anchors the label at the marker's projected x, and at its projected y plus
        /// RenderOffset.Y less 3 pixels. For example, a point at (200,150) with RenderOffset
        /// (-16,-32) gives (200,115). RenderOffset.X is not applied, so the label centers on the
        /// geographic point.
        /// </summary>
        private Point GetLocationOfBottomCenterOfText()
        {
            var pt = this.LocalPosition;
            return new Point((int)pt.X, (int)(pt.Y + this.RenderOffset.Y - PADDING.Bottom - 3));
        }

        /// <summary>
        /// Both accessors require Tag to be a PlacemarkerDataWrapper whose fence is a
        /// CircleGeoFence. The value is in kilometres and is read from or written to that fence.
        /// </summary>
        public double Radius
        {
            get
            {
                GPSHandler.CircleGeoFence fenceLogic = ((Tag as PlacemarkerDataWrapper).fenceLogic.Fence as GPSHandler.CircleGeoFence);
                return fenceLogic.RadiusKm;

            }
            set
            {
                ((Tag as PlacemarkerDataWrapper).fenceLogic.Fence as GPSHandler.CircleGeoFence).RadiusKm = value;
            }
        }

        public override void Render(Graphics g, long x, long y, long width, long height)
        {
            // A Tag without fence logic draws no circle. Fence logic with any other fence type
            // throws before anything is drawn.
            if (Tag is PlacemarkerDataWrapper)
            {
                PlacemarkerDataWrapper wrapper = Tag as PlacemarkerDataWrapper;
                if (wrapper.fenceLogic != null)
                {
                    if (wrapper.fenceLogic.Fence is GPSHandler.CircleGeoFence)
                    {
                        GPSHandler.CircleGeoFence cfence = (wrapper.fenceLogic.Fence as GPSHandler.CircleGeoFence);
                        DrawMarkerRadiusCircle(g, Position, cfence.RadiusKm);
                    }
                    else
                    {
                        throw new Exception("Geofence is not a CircleGeoFence");
                    }
                }
            }

            base.Render(g, x, y, width, height);

            if (!string.IsNullOrEmpty(Text))
            {
                var path = GraphicsUtil.ConstructRoundRectangle(CalculateNameBounds(g, Text), 1000);
                g.FillPath(TextStyle.BackBrush, path);
                g.DrawPath(TextStyle.Stroke, path);

                var test = g.AccurateMeasureString(Text, TextStyle.Font);

                g.DrawAccurateText(Text, TextStyle.Font, new SolidBrush(TextStyle.ForeColor), this.GetLocationOfBottomCenterOfText(), TextHorizontalAlign.Center, TextVerticalAlign.Above);
            }
        }


        void DrawMarkerRadiusCircle(Graphics g, GMap.NET.PointLatLng center, double radiusKm)
        {
            // Ground resolution is metres per pixel at this zoom and latitude, so the radius in
            // pixels is kilometres times 1000 divided by it. For example, 0.5 km at 2 m per pixel
            // gives 250 pixels.
            var res = Map.MapProvider.Projection.GetGroundResolution((int)Map.Zoom, center.Lat);

            var radiusPixels = (float)((radiusKm * 1000) / res);

            var p = Map.FromLatLngToLocal(center);

            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddEllipse(p.X - (radiusPixels), p.Y - (radiusPixels), radiusPixels * 2, radiusPixels * 2);
            // The circle is excluded from the clip so the shadow, shifted 4 pixels right and down,
            // shows only outside the circle. The clip is reset before the circle itself is drawn.
            g.ExcludeClip(new System.Drawing.Region(path));

            Brush shadow = new SolidBrush(Color.FromArgb(30, 0, 0, 0));

            int shadowOffset = 4;

            //Shadow
            g.FillEllipse(shadow, p.X - (radiusPixels) + shadowOffset, p.Y - (radiusPixels) + shadowOffset, radiusPixels * 2, radiusPixels * 2);

            g.ResetClip();

            //Radius circle border
            var pen = new Pen(Color.Gray, 2);
            // A translucent white fill with a 2-pixel gray border marks the fence area over the
            // shadow.
            Brush brush = new SolidBrush(Color.FromArgb(100, Color.White));
            g.FillEllipse(brush, p.X - (radiusPixels), p.Y - (radiusPixels), radiusPixels * 2, radiusPixels * 2);
            g.DrawEllipse(pen, p.X - (radiusPixels), p.Y - (radiusPixels), radiusPixels * 2, radiusPixels * 2);
        }
    }
}
