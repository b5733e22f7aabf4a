using System;
using System.Drawing;

namespace SelvoRix
{
    public static class ZoomImage
    {
        /// <summary>
        /// Fills the bounds with the background colour and draws the image in the target as large
        /// as it fits with its proportions kept, centred.
        /// </summary>
        public static void Draw(Graphics g, Image image, Color background, Rectangle bounds, Rectangle target)
        {
            using (Brush brush = new SolidBrush(background))
            {
                g.FillRectangle(brush, bounds);
            }
            float scale = Math.Min((float)target.Width / image.Width, (float)target.Height / image.Height);
            float width = image.Width * scale;
            float height = image.Height * scale;
            g.DrawImage(image, target.X + (target.Width - width) / 2, target.Y + (target.Height - height) / 2, width, height);
        }
    }
}
