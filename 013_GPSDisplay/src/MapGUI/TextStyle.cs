/*
 * Bundles the background brush, text color, outline pen and font used for marker labels. The
 * defaults are a white background, royal-blue text with a 2-pixel royal-blue outline, and 11-point
 * bold Segoe UI.
 */
using GPSDisplay;
using System;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    public class TextStyle : IDisposable
    {
        public float DrawSizePercentage { get; set; }

        public Brush BackBrush { get; set; }

        public Color ForeColor { get; set; }
        public Pen Stroke { get; set; }
        public Font Font { get; set; }

        public TextStyle() : this(new SolidBrush(Color.FromArgb(255, Color.White)), Color.RoyalBlue, new Pen(Color.RoyalBlue, 2), new Font("Segoe UI", 11, FontStyle.Bold))
        {

        }

        public TextStyle(Brush bgBrush, Color fgColor, Pen stroke, Font font)
        {
            this.BackBrush = bgBrush;
            this.ForeColor = fgColor;
            this.Stroke = stroke;
            this.Font = font;

            this.DrawSizePercentage = 1;
        }

        /// <summary>
        /// The argument order picks the measurement: graphics first uses the project's accurate
        /// measurement, and text first uses Graphics.MeasureString.
        /// </summary>
        public SizeF TextSize(Graphics g, String text)
        {
            return g.AccurateMeasureString(text,this.Font).Size;
        }
        public SizeF TextSize(String text, Graphics g)
        {
            return g.MeasureString(text, Font);
        }

        /// <summary>
        /// Disposes the brush, pen and font it was given, so they must not be shared with any user
        /// that outlives this style.
        /// </summary>
        public void Dispose()
        {
            BackBrush.Dispose();
            Stroke.Dispose();
            Font.Dispose();
        }
    }
}
