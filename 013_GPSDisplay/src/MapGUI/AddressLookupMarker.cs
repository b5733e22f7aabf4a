/*
 * Draws a house image centred on the marker's map position. When a target GPS position is set, it
 * also draws an arrow from the marker toward that position, with a dark offset shadow and a text
 * label laid along the shaft. Setting ArrowToPosition or ArrowText invalidates the map, so the
 * next Render picks up the change. Render draws the arrow first and then the base marker, so the
 * house image sits on top of the arrow's start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;

using GMap.NET.WindowsForms;

using GPSHandler;

using Shared;

namespace GPSDisplay.MapGUI {
    public class AddressLookupMarker : LabeledMarkerGUI {
        public AddressLookupMarker(GMapControl gmap) : base(gmap, new ImageWrapper(Properties.Resources.house_circle)) {
            // Shifting by half the image size puts the image's centre, rather than its top-left
            // corner, on the marker position.
            this.RenderOffset = new Point(-Image.Width / 2, -Image.Height / 2);
        }

        /// <summary>
        /// Target of the arrow; while it is null no arrow is drawn.
        /// </summary>
        private SubscriberGPSStatusEventArgs arrowToPosition;

        private string labelText = "123 Miles sdf sdfsdfsdfsdfsd sdf sdfsd fsdf";
        private readonly Color ARROW_COLOR = Color.FromArgb(38,51,88);
        private readonly Color SHADOW_COLOR = Color.FromArgb(75, 0,0,0);
        /// <summary>
        /// Pen width of the shaft, also passed to the label drawing as the line width.
        /// </summary>
        private const float ARROW_WIDTH = 6;
        /// <summary>
        /// Head length in pixels; the head's half-width is half of this, so 40 gives a head 40 px
        /// long reaching 20 px either side of the shaft.
        /// </summary>
        private const int ARROW_SIZE = 40;

        public SubscriberGPSStatusEventArgs ArrowToPosition {
            get { return this.arrowToPosition; }
            set {
                this.arrowToPosition = value;
                Map.Invalidate();
            }
        }

        public string ArrowText {
            get { return this.labelText; }
            set {
                this.labelText = value;
                Map.Invalidate();
            }
        }

        public override void Render(Graphics g) {
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            if (ArrowToPosition != null) {
                PointF fromPointF = new PointF(LocalPosition.X, LocalPosition.Y);
                var local = Map.FromLatLngToLocal(new GMap.NET.PointLatLng(ArrowToPosition.Lat, ArrowToPosition.Lon));
                PointF toPointF = new PointF((float)local.X, (float)local.Y);
                // The arrow is drawn only for targets more than 80 px away on screen; with the
                // default size DrawArrow removes 90 px from the shaft end, so nearer targets would
                // leave no forward shaft.
                if (Vector.Distance(toPointF, fromPointF) > 80) {
                    // Exceptions from the arrow and from the base marker rendering are swallowed,
                    // so the rest of the map still paints.
                    try {
                        DrawArrow(g, fromPointF, toPointF, ARROW_SIZE, ARROW_COLOR, SHADOW_COLOR);
                    } catch (Exception) { }
                }
            }
            try {
                base.Render(g);
            } catch (Exception) { }
        }

        private void DrawArrow(Graphics g, PointF fromPointF, PointF toPointF, int arrowSize, Color arrowColor, Color shadowColor) {
            // Unit direction from marker to target, used to pull both ends of the shaft inward.
            var normalizedVector = Vector.NormalizeVector(fromPointF, toPointF);
            /* Shorten the while length to accomodate a head */
            toPointF.X -= normalizedVector.X * (arrowSize + 50);
            // Example with ARROW_SIZE 40 and a target 300 px to the right: the shaft ends at
            // x+210, and the head drawn from there reaches x+250, leaving a 50 px gap before the
            // target.
            toPointF.Y -= normalizedVector.Y * (arrowSize + 50);

            // Moves the start out by half the image width minus 5 px, so the shaft begins just
            // inside the house image's border rather than at its centre.
            fromPointF.X += normalizedVector.X * (Image.Width / 2 - 5);
            fromPointF.Y += normalizedVector.Y * (Image.Width / 2 - 5);

            // Shadow pass: the same shaft and head in the translucent shadow colour, shifted 5 px
            // right and down. ResetTransform then sets the identity transform, not any transform
            // the caller had set, before the real arrow is drawn over it.
            g.TranslateTransform(5, 5);
            this.DrawLine(g, fromPointF, toPointF, shadowColor);
            this.DrawArrowHead(g, fromPointF, toPointF, arrowSize, arrowSize / 2, shadowColor);
            g.ResetTransform();


            this.DrawLine(g, fromPointF, toPointF, arrowColor);
            this.DrawArrowHead(g, fromPointF, toPointF, arrowSize, arrowSize / 2, arrowColor);
            // Label only when text is present; errors from creating the font or drawing the text
            // are ignored.
            if (!string.IsNullOrEmpty(labelText)) {
                try {
                    this.DrawLabel(g, fromPointF, toPointF, new Font("Segoe UI", 20, FontStyle.Bold), arrowColor);
                } catch {

                }
            }
        }

        private void DrawLine(Graphics g, PointF from, PointF to, Color color) {
            Pen stroke = new Pen(color, ARROW_WIDTH);
            g.DrawLine(stroke, from, to);
        }

        private void DrawArrowHead(Graphics g, PointF from, PointF to, float headHeight, float headWidth, Color color) {
            PointF[] arrowHeadPoints = new PointF[3];
            PointF normalizedVector = Vector.NormalizeVector(from, to);
            // The tip lies headHeight beyond `to` along the direction. The two base corners lie
            // headWidth either side of `to` along the perpendicular (y, -x), giving an isosceles
            // triangle whose base sits on the shaft end.
            arrowHeadPoints[0] = new PointF(to.X + (normalizedVector.X * (headHeight)),
                                            to.Y + (normalizedVector.Y * (headHeight)));
            arrowHeadPoints[1] = new PointF(to.X + (normalizedVector.Y * (headWidth)),
                                            to.Y - (normalizedVector.X * (headWidth)));
            arrowHeadPoints[2] = new PointF(to.X - (normalizedVector.Y * (headWidth)),
                                            to.Y + (normalizedVector.X * (headWidth)));

            SolidBrush solidBrush = new SolidBrush(color);
            g.FillPolygon(solidBrush, arrowHeadPoints);
        }

        private void DrawLabel(Graphics g, PointF from, PointF to, Font font, Color color) {

            // Both ends are clipped to the map's visible rectangle: `to` first against the
            // original `from`, then `from` against the clipped `to`. Text is drawn only if more
            // than 4 px of line remains.
            to = SnapToWindow(to, from);
            from = SnapToWindow(from, to);

            if (Vector.Distance(to, from) > 4) {
                DrawStringHelper
                    .DrawStringOnLine(g, labelText, font, color, to, from, LineHAlign.Middle, LineVAlign.Center, ARROW_WIDTH, DrawTextMode.Shadow);
            }
        }

        /// <summary>
        /// Moves a point that lies outside the map control onto the window edge it crosses, using
        /// the intersection of the line pt→lineTo with that edge as Vector.FindIntersection
        /// computes it. Checks run top, left, bottom, right, each on the previous result, so a
        /// point beyond a corner can be moved twice. Points already inside are returned unchanged.
        /// </summary>
        private PointF SnapToWindow(PointF pt, PointF lineTo) {
            // If less than top,
            if (pt.Y < 0) { 
                pt = Vector.FindIntersection(pt, lineTo,
                                            new PointF(0, 0), 
                                            new PointF(Map.Width, 0));
            }
            // If less than left 
            if (pt.X < 0) {
                pt = Vector.FindIntersection(pt, lineTo,
                                            new PointF(0, 0),
                                            new PointF(0, Map.Height));
            }
            // If greater than bottom window
            if (pt.Y > Map.Height) {
                pt = Vector.FindIntersection(pt, lineTo,
                                            new PointF(0, Map.Height),
                                            new PointF(Map.Width, Map.Height));
            }
            // If greater than right window
            if (pt.X > Map.Width) {
                pt = Vector.FindIntersection(pt, lineTo,
                                            new PointF(Map.Width, 0), 
                                            new PointF(Map.Width, Map.Height));
            }
            return pt;
        }
    }
}
