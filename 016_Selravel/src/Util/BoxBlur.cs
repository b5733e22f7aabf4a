/*
 * Produces blurred or smeared copies of bitmaps, mainly to build drop-shadow images of text.
 * CreateShadowText draws the text into a padded bitmap with antialiasing and runs FastBoxBlur on
 * it. FastBoxBlur uses running sums: it blurs along rows into a temporary bitmap, then along the
 * columns of that result into the returned bitmap. OldCreateShadowText does the same two-pass blur
 * through Convolve with one-dimensional averaging kernels. ChrisMethod blurs nothing; it stamps
 * the text several times at offsets with a faint brush. ApplyFilter repeats FastBoxBlur with the
 * instance's Iterations and KernelSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selravel.Util
{
    /// <summary>
    /// Box blur approximation of a gaussian blur, with horizontal and vertical variants.
    /// </summary>
    /// 
    public class BoxBlur
    {

        /// <summary>
        /// Number of FastBoxBlur passes that ApplyFilter runs.
        /// </summary>
        private int iterations;
        /// <summary>
        /// Kernel width that ApplyFilter passes to FastBoxBlur.
        /// </summary>
        private int size;

        public BoxBlur()
        {
            iterations = 1;
            size = 3;
        }

        /// <summary>
        /// Draws the text once per point of a grid spaced 20 pixels apart inside a kernelSize
        /// square, offset by -kernelSize/2, with an alpha scaled down by kernelSize squared. For
        /// kernelSize 40 it draws at offsets (-20,-20), (-20,0), (0,-20) and (0,0), with alpha
        /// (byte)(254*20/1600 + 1) = 4.
        /// </summary>
        public static Bitmap ChrisMethod(Graphics g, string text, int clientAreaWidth, Font font, Color color, int kernelSize)
        {
            int stepping = 20;
            int mult = kernelSize;
            color = Color.FromArgb((byte)((254f * stepping) / (kernelSize * kernelSize) + 1f), color);
            Brush textbrush = new SolidBrush(color);
            SizeF textbounds = g.MeasureString(text, font, clientAreaWidth);
            // The width and height are padded by the full kernelSize, but the text is measured
            // against clientAreaWidth, so wrapping matches what the caller's client area would
            // show.
            Size imagesize = new Size(clientAreaWidth + mult, (int)textbounds.Height + mult);
            Bitmap image = new Bitmap(imagesize.Width, imagesize.Height);
            Graphics ig = Graphics.FromImage(image);
            ig.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            ig.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            BoxBlur blurlayer = new BoxBlur();
            blurlayer.iterations = 1;
            mult = kernelSize / 2;
            Rectangle imageCenter = new Rectangle(0, 0, clientAreaWidth, (int)textbounds.Height);
            // If kernelSize is 20 or less, only i = 0 and j = 0 run, so the text is drawn once,
            // shifted up and left by kernelSize/2.
            for (int i = 0; i < kernelSize; i += stepping)
            {
                for (int j = 0; j < kernelSize; j += stepping)
                {
                    Rectangle imageCenterCopy = imageCenter;
                    imageCenterCopy.Offset(i - mult, j - mult);
                    ig.DrawString(text, font, textbrush, imageCenterCopy);
                }
            }
            textbrush.Dispose();
            ig.Dispose();
            return image;
        }

        /// <summary>
        /// Older shadow path that blurs with the generic Convolve, a horizontal pass followed by a
        /// vertical one, instead of the running-sum FastBoxBlur.
        /// </summary>
        public static Bitmap OldCreateShadowText(Graphics g, string text, Font font, Color color, int kernelSize)
        {
            int width = 0;
            // The text is drawn mult pixels right and down, and the bitmap grows by the same mult,
            // so the blur has room to spread below and to the right of the glyphs.
            int mult = kernelSize / 2 + 1;
            Brush textbrush = new SolidBrush(color);
            SizeF textbounds = g.MeasureString(text, font, width);
            Size textsize = new Size((int)textbounds.Width + mult, (int)textbounds.Height + mult);

            Bitmap image = new Bitmap(textsize.Width, textsize.Height);

            Graphics ig = Graphics.FromImage(image);
            ig.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            ig.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            ig.DrawString(text, font, textbrush, new Rectangle(mult, mult, width, (int)textbounds.Height));
            textbrush.Dispose();
            ig.Dispose();

            BoxBlur blur = new BoxBlur();
            blur.iterations = 1;
            // The inner call averages along x with a kernelSize-by-1 kernel, and the outer call
            // averages that result along y, which gives a square box blur.
            image = blur.Convolve(blur.Convolve(image, blur.GetHorizontalFilter(kernelSize)), blur.GetVerticalFilter(kernelSize));
            return image;
        }

        public static Bitmap CreateShadowText(Graphics g, string text, Font font, Color color, int kernelSize)
        {
            // A width of 0 is passed to MeasureString and DrawString in place of a client-area
            // width.
            return CreateShadowText(g, text, 0, font, color, kernelSize);
        }

        /// <summary>
        /// Same padding scheme as OldCreateShadowText, but it blurs once with FastBoxBlur, whose
        /// cost per pixel does not grow with kernelSize.
        /// </summary>
        public static Bitmap CreateShadowText(Graphics g, string text, int clientAreaWidth, Font font, Color color, int kernelSize)
        {
            int mult = kernelSize / 2 + 1;
            Brush textbrush = new SolidBrush(color);
            SizeF textbounds = g.MeasureString(text, font, clientAreaWidth);
            Size textsize = new Size((int)textbounds.Width + mult, (int)textbounds.Height + mult);

            Bitmap image = new Bitmap(textsize.Width, textsize.Height);

            Graphics ig = Graphics.FromImage(image);
            ig.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            ig.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            ig.DrawString(text, font, textbrush, new Rectangle(mult, mult, clientAreaWidth, (int)textbounds.Height));
            textbrush.Dispose();
            ig.Dispose();
            BoxBlur blur = new BoxBlur();
            blur.iterations = 1;
            image = blur.FastBoxBlur(image, kernelSize);
            return image;
        }

        public int Iterations
        {
            get { return iterations; }
            set { iterations = value; }
        }

        public int KernelSize
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Each pass feeds the previous pass's output to the next one; with Iterations at 0 the
        /// input bitmap is returned unchanged.
        /// </summary>
        public Bitmap ApplyFilter(Bitmap bitmap)
        {
            for (int i = 0; i < iterations; i++)
            {
                bitmap = FastBoxBlur(bitmap, size);
            }
            return bitmap;
        }

        /// <summary>
        /// Averaging kernel laid out as [size, 1]; Convolve indexes the first dimension along x, so
        /// this one blurs horizontally. For size 5 every weight is 0.2.
        /// </summary>
        private float[,] GetHorizontalFilter(int size)
        {
            float[,] filter = new float[size, 1];
            float divisor = size;

            for (int i = 0; i < size; i++)
            {
                filter[i, 0] = 1f / divisor;
            }
            return filter;
        }

        /// <summary>
        /// Kernel laid out as [1, size], so Convolve applies it along y.
        /// </summary>
        private float[,] GetVerticalFilter(int size)
        {
            float[,] filter = new float[1, size];
            float divisor = size;

            for (int i = 0; i < size; i++)
            {
                filter[0, i] = 1f / divisor;
            }
            return filter;
        }

        /// <summary>
        /// Separable box blur in O(width*height), whatever the kernel size. An even size is rounded
        /// up to an odd window: size 4 gives halfsize 2 and window 5. The input bitmap is only
        /// read; a new bitmap is returned.
        /// </summary>
        public Bitmap FastBoxBlur(Bitmap input, int size)
        {
            int halfsize = size / 2;
            int window = 2 * halfsize + 1;
            Bitmap bitmapSrc = new Bitmap(input.Width, input.Height);
            Bitmap bitmapTmp = new Bitmap(input.Width, input.Height);
            FastBitmap src = new FastBitmap(input);
            FastBitmap tmp = new FastBitmap(bitmapTmp);
            FastBitmap dst = new FastBitmap(bitmapSrc);
            // All bitmaps stay locked across both passes and are unlocked only after the last
            // SetPixel.
            src.LockImage();
            tmp.LockImage();
            dst.LockImage();

            // Running totals for each channel. They are kept as floats and divided by window only
            // when a pixel is written.
            float totalA = 0, totalR = 0, totalG = 0, totalB = 0;
            Color? outed = null;

            for (int y = 0; y < input.Height; y++)
            {
                outed = null;
                totalA = totalR = totalG = totalB = 0;
                // Pre-loads pixels 0 to halfsize-1 of the row. The first step of the x loop adds
                // pixel halfsize, so at x = 0 the sum covers 0..halfsize.
                for (int i = 0; i < halfsize; i++)
                {
                    Color c = src.GetPixel(i, y);
                    totalR += c.R;
                    totalB += c.B;
                    totalG += c.G;
                    totalA += c.A;
                }
                for (int x = 0; x < input.Width; x++)
                {
                    // outed is the pixel that left the window, stored in the previous step as
                    // x-1-halfsize. With this subtraction and the addition below, the sum always
                    // covers x-halfsize..x+halfsize, clipped to the row.
                    if (outed != null)
                    {
                        totalA -= outed.Value.A;
                        totalR -= outed.Value.R;
                        totalG -= outed.Value.G;
                        totalB -= outed.Value.B;
                    }
                    // Pixels past the right edge add nothing, but the sum is still divided by
                    // the full window width, so the right border fades.
                    if (x + halfsize < input.Width)
                    { // check bound
                        Color c = src.GetPixel(x + halfsize, y);
                        totalA += c.A;
                        totalR += c.R;
                        totalG += c.G;
                        totalB += c.B;
                    }

                    // The stored pixel is subtracted at the next x. Near the left edge nothing has
                    // left yet, so the left border also fades: with window 3 and a row that is
                    // opaque throughout, x = 0 gets alpha 510/3 = 170.
                    if (x - halfsize > -1)
                    {
                        outed = src.GetPixel(x - halfsize, y);
                    }
                    else
                    {
                        outed = null;
                    }
                    tmp.SetPixel(x, y, Color.FromArgb((byte)(totalA / window), (byte)(totalR / window), (byte)(totalG / window), (byte)(totalB / window)));
                }
            }

            totalA = totalR = totalG = totalB = 0;
            outed = null;

            // Vertical pass, reading the horizontally blurred tmp and working along columns in the
            // same way as the row pass.
            for (int x = 0; x < input.Width; x++)
            {
                outed = null;
                totalA = totalR = totalG = totalB = 0;
                for (int i = 0; i < halfsize; i++)
                {
                    Color c = tmp.GetPixel(x, i);
                    totalR += c.R;
                    totalB += c.B;
                    totalG += c.G;
                    totalA += c.A;
                }
                for (int y = 0; y < input.Height; y++)
                {
                    if (outed != null)
                    {
                        totalA -= outed.Value.A;
                        totalR -= outed.Value.R;
                        totalG -= outed.Value.G;
                        totalB -= outed.Value.B;
                    }
                    if (y + halfsize < input.Height)
                    { // check bound
                        Color c = tmp.GetPixel(x, y + halfsize);
                        totalA += c.A;
                        totalR += c.R;
                        totalG += c.G;
                        totalB += c.B;
                    }

                    if (y - halfsize > -1)
                    {
                        outed = tmp.GetPixel(x, y - halfsize);
                    }
                    else
                    {
                        outed = null;
                    }
                    dst.SetPixel(x, y, Color.FromArgb((byte)(totalA / window), (byte)(totalR / window), (byte)(totalG / window), (byte)(totalB / window)));
                }
            }
            src.UnlockImage();
            tmp.UnlockImage();
            dst.UnlockImage();
            // Only the temporary bitmap is disposed; the caller owns the returned bitmap, and the
            // input stays with whoever passed it in.
            bitmapTmp.Dispose();
            return bitmapSrc;
        }

        /// <summary>
        /// General direct convolution in O(width*height*kernel area). The kernel is centred on each
        /// pixel with refX and refY; for a 5-by-1 kernel refX is 2 and refY is 0.
        /// </summary>
        private Bitmap Convolve(Bitmap input, float[,] filter)
        {
            int refX = (int)Math.Floor((double)(filter.GetLength(0) / 2.0));
            int refY = (int)Math.Floor((double)(filter.GetLength(1) / 2.0));

            Bitmap bitmapSrc = new Bitmap(input.Width, input.Height);
            FastBitmap src = new FastBitmap(input);
            FastBitmap dst = new FastBitmap(bitmapSrc);
            src.LockImage();
            dst.LockImage();

            float sumR, sumG, sumB, sumA;

            for (int x = 0; x < input.Width; x++)
            {
                for (int y = 0; y < input.Height; y++)
                {
                    sumR = 0; sumG = 0; sumB = 0; sumA = 0;
                    for (int i = 0; i < filter.GetLength(0); i++)
                    {
                        for (int j = 0; j < filter.GetLength(1); j++)
                        {
                            var ofx = x - refX + i;
                            var ofy = y - refY + j;
                            // Taps that fall outside the image are dropped and the weights are not
                            // renormalised, so edge pixels come out darker and more transparent.
                            if (ofx >= 0 && ofx < input.Width && ofy >= 0 && ofy < input.Height)
                            {
                                Color c = src.GetPixel(ofx, ofy);
                                sumA += c.A * filter[i, j];
                                sumR += c.R * filter[i, j];
                                sumG += c.G * filter[i, j];
                                sumB += c.B * filter[i, j];
                            }
                        }
                    }
                    // Clamped so that kernels with weights summing past 1, or with negative
                    // weights, still give valid colour components for Color.FromArgb.
                    if (sumR > 255) { sumR = 255; }
                    if (sumG > 255) { sumG = 255; }
                    if (sumB > 255) { sumB = 255; }
                    if (sumA > 255) { sumA = 255; }
                    if (sumR < 0) { sumR = 0; }
                    if (sumG < 0) { sumG = 0; }
                    if (sumB < 0) { sumB = 0; }
                    if (sumA < 0) { sumA = 0; }
                    dst.SetPixel(x, y, Color.FromArgb((int)sumA, (int)sumR, (int)sumG, (int)sumB));
                }
            }
            src.UnlockImage();
            dst.UnlockImage();
            return bitmapSrc;
        }
    } // end BoxBlur
} // end Selravel
