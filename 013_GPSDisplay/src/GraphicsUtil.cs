/*
 * Static GDI+ helpers for the map display: fitting and placing text by its measured glyph bounds,
 * building polygon and rounded-rectangle paths, and making a semi-transparent copy of an image.
 * Text placement runs through AccurateMeasureString, whose bounds AccurateTextPosition turns, with
 * an anchor point and two alignments, into a top-left position. DrawAccurateText draws at that
 * position and GetAccurateTextBounds reports the box there. The rounded-rectangle helpers measure
 * text with TextRenderer, grow the box by a Padding and trace arcs at its corners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace GPSDisplay
{
    public static class GraphicsUtil
    {
        /// <summary>
        /// Shrinks by one point per pass until the text fits the box. If nothing fits, the size
        /// reaches zero and the Font constructor throws.
        /// </summary>
        public static Font ScaleFontToFit(Graphics g, Font font, string text, int width, int height)
        {
            SizeF s = g.MeasureString(text, font);

            // An empty measurement also counts as not fitting, so shrinking goes on until the text
            // measures nonzero and fits both limits; each new Font keeps the family and style.
            while (s.IsEmpty || s.Height > height || s.Width > width)
            {
                font = new Font(font.FontFamily, font.Size - 1, font.Style);
                s = g.MeasureString(text, font);
            }
            return font;
        }

        public static void DrawAccurateText(this Graphics g, string text, Font font, Brush brush, Point pt, TextHorizontalAlign hAlign, TextVerticalAlign vAlign)
        {

            PointF truePos = AccurateTextPosition(g, text, font, pt, hAlign, vAlign, true);
            g.DrawString(text, font, brush, truePos);
        }

        public static GraphicsPath CreatePolygonPath(Graphics g, int sides, float size)
        {
            return CreatePolygonPath(g, sides, size, size);
        }

        public static GraphicsPath CreatePolygonPath(Graphics g, int sides, float width, float height)
        {
            return CreatePolygonPath(g, sides, 0, 0, width, height);
        }

        public static GraphicsPath CreatePolygonPath(Graphics g, int sides, float x, float y, float width, float height)
        {
            return CreatePolygonPath(g, 0, sides, x, y, width, height);
        }

        /// <summary>
        /// Places the vertices evenly on the ellipse inscribed in the box (x, y, width, height),
        /// the first at initialRotation degrees and each next one 360/sides degrees on; screen Y
        /// grows downward, so rising angles run clockwise. Example: 4 sides, box 0,0,10,10,
        /// rotation 0 give (10,5), (5,10), (0,5), (5,0), a diamond.
        /// </summary>
        public static GraphicsPath CreatePolygonPath(Graphics g, float initialRotation, int sides, float x, float y, float width, float height)
        {
            float degToRad = (float)Math.PI / 180.0f;

            float rotation = initialRotation;
            float rA = width / 2;
            float rB = height / 2;
            float angle = 360.0f / (sides);

            PointF[] points = new PointF[sides];

            for (int i = 0; i < sides; i++)
            {
                float cos = (float)Math.Cos(degToRad * rotation);
                float sin = (float)Math.Sin(degToRad * rotation);

                // The ellipse centre is (x + rA, y + rB), and cos and sin are scaled by separate
                // radii so width and height may differ.
                float xp = x + rA + rA * cos;
                float yp = y + rB + rB * sin;
                points[i] = new PointF(xp, yp);
                rotation += angle;
            }

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(points);
            return p;
        }


        public static RectangleF GetAccurateTextBounds(Graphics graphics, string text, Font font, Point pt, TextHorizontalAlign hAlign, TextVerticalAlign vAlign)
        {
            PointF truePos = AccurateTextPosition(graphics, text, font, pt, hAlign, vAlign, false);
            RectangleF size = AccurateMeasureString(graphics, text, font);
            return new RectangleF(truePos.X, truePos.Y, size.Width, size.Height);
        }

        /// <summary>
        /// Right puts the text to the right of pt with its left edge on pt.X, Left makes it end at
        /// pt.X, and Center centres it; Below and Above work the same way vertically. Example: pt
        /// (100,50), a 40x10 measurement, Center and Center give (80,45).
        /// </summary>
        public static PointF AccurateTextPosition(Graphics graphics, string text, Font font, Point pt, TextHorizontalAlign hAlign, TextVerticalAlign vAlign, bool offsetForRender)
        {
            RectangleF size = AccurateMeasureString(graphics, text, font);
            //translate to top left
            PointF truePos = new PointF();
            if (hAlign == TextHorizontalAlign.Right)
            {
                truePos.X = (float)pt.X;
            }
            else if (hAlign == TextHorizontalAlign.Left)
            {
                truePos.X = (float)pt.X - size.Width;
            }
            else if (hAlign == TextHorizontalAlign.Center)
            {
                truePos.X = pt.X - size.Width / 2.0f;
            }

            if (vAlign == TextVerticalAlign.Below)
            {
                truePos.Y = (float)pt.Y;
            }
            else if (vAlign == TextVerticalAlign.Above)
            {
                truePos.Y = (float)pt.Y - size.Height;
            }
            else if (vAlign == TextVerticalAlign.Center)
            {
                truePos.Y = pt.Y - size.Height / 2.0f;
            }

            // The measured Left and Top are the glyphs' offset from the draw origin, so
            // subtracting them puts the visible text, not the layout origin, on the computed
            // position; GetAccurateTextBounds passes false because it wants the box of the text
            // itself.
            if (offsetForRender)
            {
                truePos.X -= size.Left;
                truePos.Y -= size.Top;
            }

            return truePos;
        }

        /// <summary>
        /// Lays the whole string out in a 1000x1000 box at the origin and takes the bounds of one
        /// range covering every character, which gives the ink box together with its offset from
        /// where DrawString starts.
        /// </summary>
        public static RectangleF AccurateMeasureString(this Graphics graphics, string text, Font font)
        {
            StringFormat format = new StringFormat();
            RectangleF rect = new RectangleF(0, 0, 1000, 1000);
            CharacterRange[] ranges = { new CharacterRange(0, text.Length) };
            format.SetMeasurableCharacterRanges(ranges);
            rect = graphics.MeasureCharacterRanges(text, font, rect, format)[0].GetBounds(graphics);
            //width is off for whatever reason
            rect.Width += 1;
            return rect;
        }

        public static System.Drawing.Image SetOpacity(System.Drawing.Image original, float opacity)
        {
            //create a bitmap that's the same dimensions as the original image
            Bitmap transparent = new Bitmap(original.Width, original.Height);
            
            //create an object to draw the original image
            using (Graphics g = Graphics.FromImage(transparent))
            {
                
                //set the opacity values inside a colormatrix
                ColorMatrix matrix = new ColorMatrix();
                // A new ColorMatrix is the identity, so setting only Matrix33 scales each pixel's
                // alpha by opacity and leaves the colors as they are; 0.5 halves every alpha
                // value.
                matrix.Matrix33 = opacity;

                //create attributes record
                ImageAttributes attr = new ImageAttributes();

                //attach our colormatrix to the super important attribute object
                attr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                //draw the original image
                g.DrawImage(
                    original,   //original image
                    new Rectangle(0, 0, transparent.Width, transparent.Height), //destination rectangle
                    0, 0, original.Width, original.Height,  //requested part of the image
                    GraphicsUnit.Pixel, //requested unit of measurement
                    attr);  //attributes
                g.Dispose();
            }
            // The caller owns the returned bitmap; the original image is only read.
            return transparent;
        }

        /*
         * 
         * Rounded Text Background
         * 
         * 
         */
        public static GraphicsPath ConstructRoundRectangle(String text, Font font, Point point, Padding padding, float radius)
        {
            return ConstructRoundRectangle(CalculateRectangleAreaForText(text, font, point, padding), radius);
        }

        public static Rectangle CalculateRectangleAreaForText(String text, Font font, Point point, Padding padding)
        {
            // Measured with TextRenderer rather than the Graphics-based helpers above, with the
            // text's top-left at point.
            Size size = TextRenderer.MeasureText(text, font);
            var rect = new Rectangle(point, size);
            return ExpandRectangleByPadding(rect, padding);
        }

        /*
         * positive padding expands the rectangle, negative shrnks it
         */
        public static Rectangle ExpandRectangleByPadding(Rectangle rect, Padding padding)
        {
            // Example: rect (10,10,50,20) with a padding of 5 on every side becomes (5,5,60,30).
            rect.Offset(-padding.Left, -padding.Top);
            rect.Width += padding.Horizontal;
            rect.Height += padding.Vertical;
            return rect;
        }

        public static GraphicsPath ConstructRoundRectangle(Rectangle r, float radius)
        {
            // The radius is capped at half of each side so that opposite arcs cannot overlap; a
            // 20x10 rectangle asked for radius 8 gets radius 5 and diameter 10.
            radius = Math.Min(radius, r.Width / 2f);
            radius = Math.Min(radius, r.Height / 2f);

            GraphicsPath p = new GraphicsPath();
            float dia = radius * 2.0f;
            // The quarter arcs go clockwise from the top-right corner; the path joins each arc to
            // the next with a straight edge, and CloseFigure adds the last edge back to the start.
            p.AddArc(RectangleF.FromLTRB(r.Right - dia, r.Top,
                r.Right, r.Top + dia), -90, 90);
            p.AddArc(RectangleF.FromLTRB(r.Right - dia, r.Bottom - dia,
                r.Right, r.Bottom), 0, 90);
            p.AddArc(RectangleF.FromLTRB(r.Left, r.Bottom - dia,
                r.Left + dia, r.Bottom), 90, 90);
            p.AddArc(RectangleF.FromLTRB(r.Left, r.Top,
                r.Left + dia, r.Top + dia), 180, 90);
            p.CloseFigure();

            return p;
        }

    }
}
