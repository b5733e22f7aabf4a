/*
 * Makes a recolored copy of an image by drawing it through a GDI+ color matrix onto a new bitmap
 * of the same size; the matrix can only be set by the constructor.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace SelvoRix
{
    public class ColorMatrixDrawer
    {
        public ColorMatrixDrawer()
        {
            
        }

        public ColorMatrixDrawer(float[][] matrix)
        {
            Matrix = matrix;
        }

        public System.Drawing.Image Apply(System.Drawing.Image OriginalImage)
        {
            // The caller owns the returned bitmap and must dispose it; the source image is not
            // changed.
            Bitmap b = new Bitmap(OriginalImage.Width, OriginalImage.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                ColorMatrix cm = new ColorMatrix(Matrix);
                using (var attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(cm);
                    // Source and destination rectangles both cover the whole image in pixels, so
                    // nothing is scaled.
                    g.DrawImage(OriginalImage, new Rectangle(0, 0, OriginalImage.Width, OriginalImage.Height), 0, 0, OriginalImage.Width, OriginalImage.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            return b;
        }

        public float[][] Matrix { get; private set; }
    }
}
