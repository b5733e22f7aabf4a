/*
 * Holds a fill color and hands out a brush built from it. Each read of Brush disposes the brush
 * returned before and builds a new one from the current Color, so a caller must not keep using an
 * earlier brush after reading Brush again.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using System.ComponentModel;
using Selravel.GUI.Editors;


namespace Selravel.GUI
{
    [Editor(typeof(BrushTypeEditor), typeof(System.Drawing.Design.UITypeEditor))] 
	[Browsable(true)] 
	public class FillStyle
	{
		#region private fields

		protected				Brush		brush;
		private Color color;

		#endregion

		#region constructors & initialization

		public FillStyle() : this(null){}

		public FillStyle(Brush brush)
		{
			if (brush == null) { color = Color.Black; this.brush= new SolidBrush(color); }
			else
			{
				this.brush			= brush;
				// A brush that isn't solid leaves color at its default value, so the first read of
				// Brush replaces it with a solid brush of that default color.
				if (this.brush is SolidBrush) color = ((SolidBrush)brush).Color;
			}
		}

		#endregion

		#region public properties

		public Color Color
		{
			get
			{
				return color;
			}

			set
			{
				color = value;
			}
		}

		public Brush Brush
		{
			get
			{
				CreateNewBrush();
				return brush;
			}
		}

		#endregion

		#region private implementation

		protected virtual void CreateNewBrush()
		{
			if (brush != null) brush.Dispose();
			brush	= new SolidBrush(color);
		}

		#endregion
	}
}
