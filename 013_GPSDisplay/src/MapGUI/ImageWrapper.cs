/*
 * Holds one image with an opacity and a target size, and draws it stretched to that size through
 * GDI+ image attributes. The opacity is kept in a color matrix that is copied into the attributes
 * before every draw. Each draw runs under a per-wrapper lock and a lock on the image. A static
 * counter goes up for each wrapper built with an image and down when such a wrapper is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Small class to help draw a scalable image onto a map control
    /// </summary>
    public class ImageWrapper
    {
        readonly object lockObj = new object();

        /// <summary>
        /// Starts as the identity matrix; only the alpha factor, Matrix33, is changed, through
        /// Opacity.
        /// </summary>
        ColorMatrix matrix;
        ImageAttributes imageAttributes;
        Point renderOffset;
        Image originalImage;

        //This is for counting if Image is disposed
        static int undisposedImages = 0;

        public ImageWrapper() : this(null)
        {
        }
        public ImageWrapper(Image bitmap) : this(bitmap, 1.0f)
        {

        }
        public ImageWrapper(Image bitmap, float opacity) : this(bitmap, opacity, 1.0)
        {

        }
        public ImageWrapper(Image bitmap, float opacity, double scale)
        {
            // Only wrappers built with an image are counted. This matches Dispose, which
            // decrements only while an image is held.
            if (bitmap != null)
            {
                undisposedImages += 1;
            }

            matrix = new ColorMatrix();
            imageAttributes = new ImageAttributes();

            imageAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            //These set the matrix
            if (bitmap != null)
                this.OriginalImage = bitmap;
            // Opacity and size are set after the image so Scale can read the image's dimensions.
            // With no image, both dimensions are 0 and the size stays 0×0.
            this.Opacity = opacity;
            this.Scale(scale);

            this.renderOffset = new Point(0, 0);
        }

        /// <summary>
        /// Returns the orriginal image which is now un-writable
        /// </summary>
        public Image Image
        {
            get
            {
                return OriginalImage;
            }
        }
        /// <summary>
        /// The size is the image's own size times the factor, truncated. For example, 101×60 at 0.5
        /// gives 50×30.
        /// </summary>
        public void Scale(double scale)
        {
            this.Width = (int)(OriginalWidth * scale);
            this.Height = (int)(OriginalHeight * scale);
        }
        /// <summary>
        /// Alpha factor of the color matrix: 1 draws the image opaque, 0.5 draws it half
        /// transparent and 0 makes it invisible.
        /// </summary>
        public float Opacity
        {
            get
            {
                return matrix.Matrix33;
            }
            set
            {
                matrix.Matrix33 = value;
            }
        }
        private Image OriginalImage
        {
            get
            {
                return originalImage;
            }
            set
            {
                // A null image is rejected, so the constructor assigns an image only when one is
                // given.
                if (value == null)
                {
                    throw new ArgumentNullException("cannot assign null image.");
                }
                originalImage = value;

                lock (OriginalImage)
                {
                    if (originalImage != null)
                    {

                        // The dimensions are copied once here, and Scale derives Width and Height
                        // from them.
                        this.OriginalWidth = originalImage.Width;
                        this.OriginalHeight = originalImage.Height;
                    }
                    else
                    {
                        this.OriginalWidth = 0;
                        this.OriginalHeight = 0;
                    }
                }
            }
        }

        public int OriginalWidth { get; set; }
        public int OriginalHeight { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public System.Drawing.Drawing2D.CompositingQuality CompositeQuality { get; set; }
        public System.Drawing.Drawing2D.InterpolationMode InterpolationMode { get; set; }
        public void Render(Graphics g, float x, float y)
        {
            if (OriginalImage != null)
            {
                lock (lockObj)
                {
                    if (OriginalImage != null)
                    {
                        lock (OriginalImage)
                        {
                            // Opacity changes only the matrix object, so the matrix is set into
                            // the attributes again before each draw to take effect.
                            imageAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                            // The whole source image is stretched into a Width×Height rectangle at
                            // the given point plus renderOffset, which this class keeps at (0,0).
                            g.DrawImage(OriginalImage,
                                new Rectangle((int)x + renderOffset.X, (int)y + renderOffset.Y, Width, Height),
                                    /* destination rectangle*/
                                0,
                                0,           /* upper-left corner of source rectangle*/
                                OriginalImage.Width, /* width of source rectangle*/
                                OriginalImage.Height,		/* height of source rectangle*/
                                GraphicsUnit.Pixel,
                                imageAttributes);	/* ImageAttribute object*/
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            // Runs only while an image is held, so a second call does nothing. The image and the
            // attributes are disposed and their references cleared.
            if (OriginalImage != null)
            {
                undisposedImages -= 1;
                originalImage.Dispose();
                matrix = null;
                imageAttributes.Dispose();
                imageAttributes = null;
                originalImage = null;
            }
        }
    }

}
