using System.Drawing;

namespace Shared
{
    public static class AutoScaleText
    {
        /// <summary>
        /// The largest size of the font, in half points, at which the text fits the rectangle.
        /// </summary>
        public static float GetLargestFontSizeToFitRect(Graphics g, Font font, Size rect, string text)
        {
            float size = 1f;
            while (true)
            {
                using (Font larger = new Font(font.FontFamily, size + 0.5f, font.Style))
                {
                    SizeF needed = g.MeasureString(text, larger);
                    if (needed.Width > rect.Width || needed.Height > rect.Height)
                    {
                        return size;
                    }
                }
                size += 0.5f;
            }
        }
    }
}
