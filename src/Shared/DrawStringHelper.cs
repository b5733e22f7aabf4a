using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shared
{
    /// <summary>
    /// Where along a line its text is placed.
    /// </summary>
    public enum LineHAlign
    {
        Start,
        Middle,
        End
    }

    /// <summary>
    /// Where across a line its text is placed.
    /// </summary>
    public enum LineVAlign
    {
        Above,
        Center,
        Below
    }

    public enum DrawTextMode
    {
        Plain,
        /// <summary>
        /// With a dark copy of the text behind it, a little down and to the right.
        /// </summary>
        Shadow
    }

    public static class DrawStringHelper
    {
        /// <summary>
        /// Writes the text along the line from one point to the other, turned so that it reads
        /// left to right; Above and Below keep it clear of a line of the given width.
        /// </summary>
        public static void DrawStringOnLine(Graphics g, string text, Font font, Color color, PointF from, PointF to, LineHAlign hAlign, LineVAlign vAlign, float lineWidth, DrawTextMode mode)
        {
            if (to.X < from.X)
            {
                PointF swap = from;
                from = to;
                to = swap;
            }
            SizeF size = g.MeasureString(text, font);
            float length = Vector.Distance(from, to);
            float x = hAlign == LineHAlign.Start ? 0 : hAlign == LineHAlign.Middle ? (length - size.Width) / 2 : length - size.Width;
            float y = vAlign == LineVAlign.Above ? -size.Height - lineWidth / 2 : vAlign == LineVAlign.Center ? -size.Height / 2 : lineWidth / 2;

            GraphicsState state = g.Save();
            g.TranslateTransform(from.X, from.Y);
            g.RotateTransform((float)(Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI));
            if (mode == DrawTextMode.Shadow)
            {
                using (Brush shadow = new SolidBrush(Color.FromArgb(color.A / 2, Color.Black)))
                {
                    g.DrawString(text, font, shadow, x + 2, y + 2);
                }
            }
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, x, y);
            }
            g.Restore(state);
        }
    }
}
