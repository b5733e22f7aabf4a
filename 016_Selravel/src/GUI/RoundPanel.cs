/*
 * Draws a user control as a rounded rectangle with a background image, a fill and a border, using
 * one of two styles chosen by Enabled. Each style keeps a reference to the panel, set by the
 * constructor and the style setters. So changing a style's radius, corners, fills or border width
 * repaints the panel at once. Painting builds the rounded path, fills it with BackgroundImage,
 * stamps the client rectangle onto any gradient fills, then has GUIPaint draw the rectangle.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Selravel.Util;



namespace Selravel.GUI
{
	[Designer(
		"System.Windows.Forms.Design.ParentControlDesigner, System.Design",
		typeof(System.ComponentModel.Design.IDesigner))]
	public class RoundPanel : UserControl
	{
		#region private fields

		private	RoundedRectangleStyle	enabledStyle;
		private	RoundedRectangleStyle	disabledStyle;
		private System.ComponentModel.IContainer components = null;

		#endregion

		

		#region constructors

		public RoundPanel() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		
			enabledStyle	= new RoundedRectangleStyle();
			enabledStyle.SetPanel(this);

			disabledStyle	= new RoundedRectangleStyle();
			disabledStyle.SetPanel(this);

			BackColor		= Color.Transparent;
			// ResizeRedraw repaints on each resize so the path follows the new size. UserPaint
			// with AllPaintingInWmPaint leaves all drawing, including the background, to OnPaint.
			SetStyle(ControlStyles.UserPaint					|
					 ControlStyles.ResizeRedraw					|
					 ControlStyles.SupportsTransparentBackColor	|
					 ControlStyles.AllPaintingInWmPaint			|
					 ControlStyles.DoubleBuffer
					 ,
					 true);
		}

		#endregion


		#region properties

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public RoundedRectangleStyle StyleDisabled
		{
			get
			{
				return disabledStyle;
			}

			set
			{
				// The new style is pointed at this panel so its own setters refresh it. A style
				// that is replaced still points here.
				disabledStyle=value;
				if (disabledStyle!=null) disabledStyle.SetPanel(this);
				Refresh();
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public RoundedRectangleStyle StyleEnabled
		{
			get
			{
				return enabledStyle;	
			}

			set
			{
				enabledStyle=value;
				if (enabledStyle!=null) enabledStyle.SetPanel(this);
				Refresh();
			}	
		}

		#endregion


		#region public methods

		/// <summary>
		/// Base OnPaint is not called, so handlers of the Paint event are not raised.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Visible)
			{
				DrawBG(e.Graphics);
			}
		}

		
		/// <summary>
		/// The path starts one pixel plus the padding outside the client area and grows by the same
		/// amounts. For example, 100x50 with no padding gives -1,-1,101,51, so Padding pushes the
		/// image fill past the edges.
		/// </summary>
		public GraphicsPath CreateRoundRectanglePath(RoundedRectangleStyle style)
		{
			Padding margin = Padding;
			return RoundedRectangle.Create(
				-1 - margin.Left,
				-1 - margin.Top,
				Width + 1	+	margin.Left + margin.Right,
				Height + 1 +	margin.Top + margin.Bottom,
				style.Radius,
				style.Corners
				);
		}

		/// <summary>
		/// The texture tiles from the graphics origin, not from the path's corner, and the brush is
		/// disposed right after the fill.
		/// </summary>
		protected virtual void DrawImage(Graphics g, GraphicsPath path)
		{
			if (BackgroundImage != null)
			{
				TextureBrush brush		= new TextureBrush(BackgroundImage);
				g.FillPath(brush, path);
				brush.Dispose();
			}
		}

		protected virtual void DrawBackground(Graphics g, RoundedRectangleStyle style)
		{
			g.SmoothingMode	=	SmoothingMode.AntiAlias;
			// Only gradient fills need the client rectangle, so their brush spans the panel; solid
			// fills are left as they are.
			UpdateBrushRect(style.BackStyle);
			UpdateBrushRect(style.BorderStyle);

			GUIPaint.PaintRoundedRectangle(g, 0, 0, Width - 1, Height - 1, style);
		}

		private void UpdateBrushRect(FillStyle fillStyle)
		{
			if (fillStyle is GradientFillStyle)
			{
				((GradientFillStyle)fillStyle).Rectangle=ClientRectangle;
			}
		}

		#endregion


		#region private methods
		
		private void DrawBG(Graphics g)
		{
			RoundedRectangleStyle style;

			// A disabled panel is drawn with disabledStyle.
			if (Enabled) style=enabledStyle; else style=disabledStyle;


			GraphicsPath path          = CreateRoundRectanglePath(style);

			DrawImage(g, path);
			DrawBackground(g, style);
		}

		#endregion


		#region Vom Komponenten-Designer generierter Code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RoundPanel
			// 
			this.DoubleBuffered = true;
			this.Name = "RoundPanel";
			this.ResumeLayout(false);

		}
		#endregion

		#region public nested types

		/// <summary>
		/// Appearance settings for one state of the panel; each setter repaints the panel it is
		/// attached to.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class RoundedRectangleStyle
		{
			#region private fields

			private float								radius;
			private FillStyle							backStyle;
			private FillStyle							borderStyle;
			private float								borderWidth;
			private RoundedRectangle.RectangleCorners	corners;
			private RoundPanel							panel;

			#endregion

			#region constructors & initialization

			/// <summary>
			/// The defaults are black solid back and border fills, a border width of 1, a radius of
			/// 2 and all corners rounded.
			/// </summary>
			public RoundedRectangleStyle() : base()
			{
				backStyle				= new FillStyle();
				borderStyle				= new FillStyle();
				borderWidth				= 1;
				radius					= 2;
				corners					= RoundedRectangle.RectangleCorners.All;
			}
			#endregion

			#region properties

			public RoundedRectangle.RectangleCorners Corners
			{
				get
				{
					return corners;
				}

				set
				{
					corners = value;
					UpdatePanel();
				}
			}

			public FillStyle BorderStyle
			{
				get
				{
					return borderStyle;
				}

				set
				{
					borderStyle = value;
					UpdatePanel();
				}
			}

			public FillStyle BackStyle
			{
				get
				{
					return backStyle;
				}

				set
				{
					backStyle = value;
					UpdatePanel();
				}
			}

			public float Radius
			{
				get
				{
					return radius;
				}

				set
				{
					radius = value;
					UpdatePanel();
				}
			}
			#endregion

			#region public methods
			
			/// <summary>
			/// It only stores the panel; drawing waits for the next setter call or paint.
			/// </summary>
			public void	SetPanel(RoundPanel panel)
			{
				this.panel			= panel;
			}

			#endregion

			#region private implementation

			/// <summary>
			/// Before SetPanel is called, this does nothing.
			/// </summary>
			private void	UpdatePanel()
			{
				if (panel != null) panel.Refresh();
			}


			public float BorderWidth
			{
				get
				{
					return borderWidth;
				}
				set
				{
					borderWidth = value;
					UpdatePanel();
				}
			}
			#endregion

		}

		#endregion
	}
}
