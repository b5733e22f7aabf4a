/*
 * Gives pixel reads and writes on a bitmap through an int array: LockImage locks the bits as
 * 32-bit ARGB and copies them in, GetPixel and SetPixel touch only the array, and UnlockImage
 * copies it back and releases the lock, so edits reach the bitmap only then.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Selravel.Util
{
    /// <summary>
    /// Pixel access to a bitmap through one copy of its bits: LockImage reads them, GetPixel and
    /// SetPixel work on the copy, and UnlockImage writes it back.
    /// </summary>
    public class FastBitmap
    {
        private readonly Bitmap bitmap;
        private BitmapData data;
        private int[] pixels;

        public FastBitmap(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void LockImage()
        {
            Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            data = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            pixels = new int[bitmap.Width * bitmap.Height];
            // Rows are copied one at a time because a row's Stride may exceed its width; the array
            // packs rows with no gap, pixel (x, y) at y * Width + x.
            for (int y = 0; y < bitmap.Height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * bitmap.Width, bitmap.Width);
        }

        public void UnlockImage()
        {
            for (int y = 0; y < bitmap.Height; y++)
                Marshal.Copy(pixels, y * bitmap.Width, data.Scan0 + y * data.Stride, bitmap.Width);
            // The copy back must come first, since Scan0 addresses the locked bits only until
            // UnlockBits.
            bitmap.UnlockBits(data);
            data = null;
            pixels = null;
        }

        /// <summary>
        /// Call only between LockImage and UnlockImage; otherwise pixels is null.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            return Color.FromArgb(pixels[y * bitmap.Width + x]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * bitmap.Width + x] = color.ToArgb();
        }
    }
}
