using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Selravel.GUI;

namespace Selravel.Util
{
    /// <summary>
    /// Painting helpers shared by the controls.
    /// </summary>
    public static class GUIPaint
    {
        /// <summary>
        /// A new 32-bit bitmap holding the image, so the copy can be changed freely.
        /// </summary>
        public static Image CopyImage(Image image)
        {
            Bitmap copy = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(copy))
            {
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return copy;
        }

        /// <summary>
        /// A copy of the image with every pixel's alpha multiplied by opacity (0 to 1).
        /// </summary>
        public static Image ApplyOpacity(Image image, double opacity)
        {
            Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = (float)Math.Max(0, Math.Min(1, opacity));
            using (ImageAttributes attributes = new ImageAttributes())
            using (Graphics g = Graphics.FromImage(result))
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }

        /// <summary>
        /// The colour with each of red, green and blue moved towards black by the amount (0 keeps
        /// it, 1 gives black); alpha is kept.
        /// </summary>
        public static Color DarkenColor(Color color, double amount)
        {
            double keep = 1 - Math.Max(0, Math.Min(1, amount));
            return Color.FromArgb(color.A, (int)(color.R * keep), (int)(color.G * keep), (int)(color.B * keep));
        }

        /// <summary>
        /// Fills the rounded rectangle with the style's back fill and outlines it with its border
        /// fill at its border width.
        /// </summary>
        public static void PaintRoundedRectangle(Graphics g, int x, int y, int width, int height, RoundPanel.RoundedRectangleStyle style)
        {
            using (GraphicsPath path = RoundedRectangle.Create(x, y, width, height, style.Radius, style.Corners))
            {
                g.FillPath(style.BackStyle.Brush, path);
                if (style.BorderWidth > 0)
                {
                    using (Pen pen = new Pen(style.BorderStyle.Brush, style.BorderWidth))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }
    }
}
