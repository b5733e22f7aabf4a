/*
 * Recolours, fades and resizes an image into a new 32-bit ARGB bitmap. ApplyImagePalette is the
 * only public method; it chains the Make* helpers, each handing a 5x5 colour matrix to
 * ColorMatrixDrawer and passing the returned image on to the next step. Tinting runs first, then
 * the alpha fade, then the draw at target size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ComponentFactory.Krypton.Toolkit;
using System.Runtime.CompilerServices;

namespace SelvoRix
{
    public static class PaletteOverrides
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap ApplyImagePalette(
          Image image,
          Color ColorOverride,
          ColorTarget colorTarget,
          float Transparency,
          int SizeInPixels)
        {
            if (image != null)
            {
                // An empty colour or a Transparent target leaves the colours as they are; fading and
                // resizing still apply.
                if (!ColorOverride.IsEmpty && colorTarget != ColorTarget.Transparent)
                {
                    // A black override gives plain grayscale for every target; without this check
                    // the White path would scale every channel by zero and turn the whole image
                    // black.
                    if (PaletteOverrides.IsBlack(ColorOverride))
                    {
                        image = PaletteOverrides.MakeBlackAndWhite(image);
                    }
                    else
                    {
                        switch (colorTarget)
                        {
                            // White pixels take the override colour and black stays black; e.g.
                            // colour (255,128,0) turns white into (255,128,0) and mid-gray into
                            // about (128,64,0).
                            case ColorTarget.White:
                                image = PaletteOverrides.MakeBlackAndWhite(image);
                                image = PaletteOverrides.MakeColor(image, ColorOverride);
                                break;
                            // Invert, scale by the inverse colour, invert back gives 1-(1-g)(1-c),
                            // so black takes the override colour and white stays white; e.g. c=0.5
                            // turns black (g=0) into 0.5.
                            default:
                                image = PaletteOverrides.MakeBlackAndWhite(image);
                                image = PaletteOverrides.MakeInverse(image);
                                image = PaletteOverrides.MakeColor(image, PaletteOverrides.GetInverseColor(ColorOverride));
                                image = PaletteOverrides.MakeInverse(image);
                                break;
                        }
                    }
                }
                // The fade runs only below 1; a negative value reaches MakeTransparent and throws
                // there.
                if ((double)Transparency < 1.0)
                    image = PaletteOverrides.MakeTransparent(image, Transparency);
                // Zero keeps the source size; any other value gives a square, e.g. 16 yields 16x16
                // whatever the source shape.
                Rectangle rectangle = SizeInPixels != 0 ? new Rectangle(0, 0, SizeInPixels, SizeInPixels) : new Rectangle(0, 0, image.Width, image.Height);
                // A 32bpp ARGB target keeps the faded alpha, and the caller gets a new Bitmap even
                // when no recolouring ran.
                Bitmap dstImage = new Bitmap(rectangle.Width, rectangle.Height, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(dstImage))
                    ZoomImage.Draw(graphics, image, Color.Transparent, rectangle, rectangle);
                return dstImage;
            }
            return (Bitmap)null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsBlack(Color c) => (int)c.R == 0 && (int)c.B == 0 && (int)c.G == 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Image MakeBlackAndWhite(Image image)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            // Each colour row feeds R, G and B equally, so all three come out as 0.3 red + 0.59
            // green + 0.11 blue; alpha passes through.
            return (Image)new ColorMatrixDrawer(new float[5][]
            {
          new float[5]{ 0.3f, 0.3f, 0.3f, 0.0f, 0.0f },
          new float[5]{ 0.59f, 0.59f, 0.59f, 0.0f, 0.0f },
          new float[5]{ 0.11f, 0.11f, 0.11f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 1f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 0.0f, 1f }
            }).Apply(image);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Image MakeColor(Image image, Color color)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            // Scale factors in 0..1; e.g. colour (255,128,0) gives 1, about 0.502 and 0.
            float num1 = PaletteOverrides.ColorToFloat(color.R);
            float num2 = PaletteOverrides.ColorToFloat(color.G);
            float num3 = PaletteOverrides.ColorToFloat(color.B);
            return (Image)new ColorMatrixDrawer(new float[5][]
            {
          new float[5]{ num1, 0.0f, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, num2, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, num3, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 1f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 0.0f, 1f }
            }).Apply(image);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float ColorToFloat(byte b) => (float)b / (float)byte.MaxValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Image MakeInverse(Image image)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            // The -1 diagonal plus the 1s in the offset row give 1 - value per colour, e.g. 0.2
            // becomes 0.8; alpha is kept.
            return (Image)new ColorMatrixDrawer(new float[5][]
            {
          new float[5]{ -1f, 0.0f, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, -1f, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, -1f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 1f, 0.0f },
          new float[5]{ 1f, 1f, 1f, 0.0f, 1f }
            }).Apply(image);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetInverseColor(Color c) => Color.FromArgb(Math.Abs((int)byte.MaxValue - (int)c.R), Math.Abs((int)byte.MaxValue - (int)c.G), Math.Abs((int)byte.MaxValue - (int)c.B));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Image MakeTransparent(Image image, float f)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            if ((double)f < 0.0 || (double)f > 1.0)
                throw new Exception("Transparency must be a value between 0 and 1");
            // Only alpha is scaled by f, e.g. 0.5 halves a fully opaque pixel's alpha.
            return (Image)new ColorMatrixDrawer(new float[5][]
            {
          new float[5]{ 1f, 0.0f, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 1f, 0.0f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 1f, 0.0f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, f, 0.0f },
          new float[5]{ 0.0f, 0.0f, 0.0f, 0.0f, 1f }
            }).Apply(image);
        }
    }
}
