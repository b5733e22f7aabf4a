/*
 * Extends the fill style with a linear gradient of several colors, built from four plain fields:
 * colors, positions, angle and bounding rectangle. Each read of the inherited Brush property
 * disposes the old brush and builds a new LinearGradientBrush from that state. The Color inherited
 * from the base class plays no part in the gradient.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using Selravel.GUI.Editors;

namespace Selravel.GUI
{
    [Editor(typeof(BrushTypeEditor), typeof(System.Drawing.Design.UITypeEditor))] 
    [Browsable(true)]
    public class GradientFillStyle : FillStyle
    {
        private float angle;
        private Color[] color;
        private float[] positions;
        private Rectangle rectangle;

        public GradientFillStyle()
        {
            rectangle = new Rectangle(0,0, 100, 100);
            color = new Color[] { Color.Red, Color.White, Color.Blue };
            positions = new float[] { 0.0f, 0.5f, 1.0f };
            angle = 90;
        }

        /// <summary>
        /// Both arrays are stored by reference, so later edits to them show up in the next brush
        /// that Brush builds.
        /// </summary>
        public void  SetInterpolationColors(Color[] colors, float[] positions)
        {
            color         = colors;
            this.positions = positions;
        }

        public Color[] Colors
        {
            get{ return color;}
            set{ color = value;}
        }

        public float[] Positions
        {
            get { return positions; }
            set { positions = value; }
        }

        public float Angle
        {
            get{ return angle;}
            set{ angle = value;}
        }

		protected override void CreateNewBrush()
		{
			if (brush != null) brush.Dispose();
			// The brush rectangle grows by one pixel at the top-left and on each size, so
			// 0,0,100,100 becomes -1,-1,101,101. The two black end colors are overridden by the
			// InterpolationColors set below.
			brush=new LinearGradientBrush(
				new Rectangle(rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 1, rectangle.Height + 1), 
				Color.Black, Color.Black, 
				angle);

            // GDI+ requires Colors and Positions of equal length, with positions starting at 0 and
            // ending at 1. Otherwise setting InterpolationColors throws, and it throws on each
            // read of Brush.
            ColorBlend	clrBlend = new ColorBlend(color.Length);
			clrBlend.Colors			= color;
			clrBlend.Positions		= positions;
            ((LinearGradientBrush)brush).InterpolationColors = clrBlend;
		}

        /// <summary>
        /// Gets or sets the rectangle.
        /// </summary>
        /// <value>The rectangle.</value>
        public Rectangle Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }
    }
}
