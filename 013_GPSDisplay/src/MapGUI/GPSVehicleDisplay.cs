using System.Drawing;
using System.Drawing.Drawing2D;

namespace GPSDisplay.MapGUI
{
    public static class GPSVehicleDisplay
    {
        /// <summary>
        /// The names of the subscriber images that a licensed range can show instead of the default
        /// marker. The image set is missing art, so there are none.
        /// </summary>
        public static string[] GetAllImageBaseNames()
        {
            return new string[0];
        }

        /// <summary>
        /// The subscriber image of this name in its colours; null for a name the set does not hold,
        /// such as "Default".
        /// </summary>
        public static Image GetImage(string baseName, Color underlayColor, Color highlightColor, bool isAvailable, bool isStopped)
        {
            return null;
        }

        /// <summary>
        /// Draws an arrow that fills the width by height box centred on (x, y), less the inset at
        /// its ends, pointing at the bearing (degrees clockwise from north). Its shaft is shaftWidth
        /// wide, its head a third of its length; it is filled with the fill colour and outlined
        /// with a pen of outlineWidth.
        /// </summary>
        public static void DrawArrow(Graphics g, Color fillColor, Color outlineColor, int x, int y, int width, int height, int shaftWidth, int inset, float bearing, int outlineWidth)
        {
            float top = -height / 2f + inset;
            float bottom = height / 2f - inset;
            float headBase = top + (bottom - top) / 3;
            float head = width / 4f;
            float shaft = shaftWidth / 2f;
            PointF[] points =
            {
                new PointF(0, top), new PointF(head, headBase), new PointF(shaft, headBase), new PointF(shaft, bottom),
                new PointF(-shaft, bottom), new PointF(-shaft, headBase), new PointF(-head, headBase)
            };
            using (Matrix turn = new Matrix())
            using (Brush fill = new SolidBrush(fillColor))
            using (Pen outline = new Pen(outlineColor, outlineWidth) { LineJoin = LineJoin.Round })
            {
                turn.Translate(x, y);
                turn.Rotate(bearing);
                turn.TransformPoints(points);
                g.FillPolygon(fill, points);
                g.DrawPolygon(outline, points);
            }
        }
    }
}
