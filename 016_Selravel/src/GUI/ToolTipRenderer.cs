/*
 * Custom-paints a WinForms ToolTip with a solid background, a one-pixel border and colored text.
 * Assigning the ToolTip turns on owner drawing and hooks Popup, which sizes the tip, and Draw,
 * which picks a font from the associated control's family and then calls DrawToolTip. Each color
 * property owns a pen or brush that is rebuilt whenever the color changes. The Draw* methods are
 * virtual, so a subclass can replace any layer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Selravel.GUI {
    public class ToolTipRenderer {
        private ToolTip tooltip;
        private Pen borderPen;
        private SolidBrush backgroundBrush;
        private SolidBrush fontBrush;
        private Color borderColor;
        private Color backgroundColor;
        private Color foreColor;

        public ToolTip ToolTip {
            get { return tooltip; }
            set {
                tooltip = value;
                if( tooltip != null ) {
                     tooltip.OwnerDraw = true;
                     tooltip.Popup += new PopupEventHandler( tooltip_Popup );
                     tooltip.Draw  += new DrawToolTipEventHandler( tooltip_Draw );
                }
            }
        }

        /// <summary>
        /// The previous pen is disposed before the new one is built, so repeated color changes
        /// don't keep old GDI+ objects alive. On the first set from the constructor there is
        /// nothing to dispose.
        /// </summary>
        public Color BorderColor {
            get { return borderColor; }
            set {
                borderColor = value;

                if( borderPen != null ) {
                    borderPen.Dispose();
                }
                borderPen = new Pen( borderColor );
            }
        }

        public Color BackColor {
            get { return backgroundColor; }
            set {
                backgroundColor = value;
                if( backgroundBrush != null ) {
                    backgroundBrush.Dispose();
                }
                backgroundBrush = new SolidBrush( backgroundColor );
            }
        }

        public Color ForeColor {
            get { return foreColor; }
            set {
                foreColor = value;
                if( fontBrush != null ) {
                    fontBrush.Dispose();
                }
                fontBrush = new SolidBrush( foreColor );
            }
        }

        public Font Font { get; set; }

        public FontStyle FontStyle { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Popup runs before Draw, so Text is measured with whatever Font is current then. The
        /// added 10 pixels widen the tip beyond the measured text.
        /// </summary>
        private void tooltip_Popup( object sender, PopupEventArgs e ) {

            Size sz = TextRenderer.MeasureText( this.Text, this.Font );
            sz.Width += 10;
            e.ToolTipSize = sz;
        }

        public float FontSize { get; set; }

        private void tooltip_Draw( object sender, DrawToolTipEventArgs e ) {
            Control c = e.AssociatedControl;
            if( c != null ) {
                Font f = c.Font;
                // A new Font is built only when none exists or the control's family differs. Later
                // FontSize or FontStyle changes therefore apply only after a family change.
                // Example: size 12, Regular, on a Tahoma control gives 12-point regular Tahoma.
                if( this.Font == null || this.Font.FontFamily != f.FontFamily ) {
                    this.Font = new Font( f.FontFamily, this.FontSize, this.FontStyle );
                }
            }

            DrawToolTip( e.Graphics, e.Bounds );
        }

        public ToolTipRenderer( ToolTip tooltip ) {
            if( tooltip == null ) {
                throw new ArgumentNullException( "Tooltip cannot be null." );
            }
            this.ToolTip = tooltip;
            this.ToolTip.OwnerDraw = true;
            this.ToolTip.Popup += new PopupEventHandler( tooltip_Popup );
            this.ToolTip.Draw += new DrawToolTipEventHandler( tooltip_Draw );

            this.BackColor = Color.AliceBlue;
            Color c = Color.FromArgb( 30, 60, 90 );
            this.ForeColor = c;
            this.BorderColor = c;
            this.UseTooltipContainerFont = true;
            this.FontSize = 12;
            this.FontStyle = FontStyle.Regular;
        }

        public bool UseTooltipContainerFont {
            get;
            set;
        }

        public virtual void DrawBackground( Graphics g, Rectangle bounds ) {
            g.FillRectangle( backgroundBrush, bounds );
        }
        public virtual void DrawBorder( Graphics g, Rectangle bounds ) {
             // DrawRectangle covers Width + 1 by Height + 1 pixels. Shrinking by one keeps the
             // right and bottom lines inside bounds: a 100-wide tip is outlined over pixels 0 to
             // 99.
             bounds.Width -= 1;
             bounds.Height -= 1;
             g.DrawRectangle( borderPen, bounds );
        }

        public virtual void DrawText( Graphics g, Rectangle bounds ) {
            g.DrawString( Text, Font, fontBrush, bounds );
        }

        public virtual void DrawToolTip( Graphics g, Rectangle bounds ) {
            // Background is painted first, so the border and text land on top of it.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            DrawBackground( g,  bounds );
            DrawBorder( g, bounds );
            DrawText( g, bounds );
        }


    }
}
