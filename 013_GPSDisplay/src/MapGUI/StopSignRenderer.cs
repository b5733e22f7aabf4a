/*
 * Draws a stop sign into a given box: a red octagon with a white rim and the word STOP centred,
 * shrunk when needed to fit.
 */
using System;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Draws a stop sign: a red octagon with a white rim and the word STOP.
    /// </summary>
    public class StopSignRenderer
    {
        private readonly Font font;

        public StopSignRenderer(Font font)
        {
            this.font = font;
        }

        public void Render(Graphics g, int x, int y, int width, int height)
        {
            PointF[] octagon = new PointF[8];
            for (int i = 0; i < 8; i++)
            {
                // Starting at π/8 and stepping π/4 gives flat edges at top, bottom and sides, with
                // the corners on the ellipse inscribed in the box.
                double angle = Math.PI / 8 + i * Math.PI / 4;
                octagon[i] = new PointF(x + width / 2f + (float)Math.Cos(angle) * width / 2f, y + height / 2f + (float)Math.Sin(angle) * height / 2f);
            }
            g.FillPolygon(Brushes.Red, octagon);
            // The rim is a sixteenth of the width and at least 1; a width of 64 gives 4.
            using (Pen rim = new Pen(Color.White, Math.Max(1, width / 16f)))
            {
                g.DrawPolygon(rim, octagon);
            }
            // The word is scaled down to fit within the sign.
            SizeF size = g.MeasureString("STOP", font);
            // The text is only ever shrunk, to at most 80% of the width, and Math.Max stops a zero
            // measured width from dividing. With a width of 50 and text measuring 60, the scale is
            // 40/60, about 0.67.
            float scale = Math.Min(1f, width * 0.8f / Math.Max(1f, size.Width));
            // A fitted bold font is made and disposed on each call, and its size never drops below
            // 1 point.
            using (Font fitted = new Font(font.FontFamily, Math.Max(1f, font.Size * scale), FontStyle.Bold))
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString("STOP", fitted, Brushes.White, new RectangleF(x, y, width, height), center);
            }
        }
    }
}
