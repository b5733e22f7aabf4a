using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Selravel.GUI.Designers;

namespace Selravel.GUI {
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show the style as an expandable node with its
    /// own editable properties.
    /// </summary>
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    public class ButtonStyle {

        public ButtonStyle() { }
        /// <summary>
        /// Defaults to false, so buttons are drawn rounded unless Flat is set.
        /// </summary>
        private bool flat;
        private ShinyButton button;
        private float borderWidth = 2f;
        /// <summary>
        /// Alpha 60 of 255 gives a faint grey border that lets the back colour show through.
        /// </summary>
        private Color borderColor = Color.FromArgb( 60, 128, 128, 128 );
        private Color backColor = Color.CornflowerBlue;
        private bool shadow = true;
        /// <summary>
        /// Alpha 100 gives a semi-transparent black shadow.
        /// </summary>
        private Color shadowColor = Color.FromArgb( 100, 0, 0, 0 );

        /// <summary>
        /// Until a button is attached, the setters only store their values; nothing is repainted.
        /// </summary>
        public void SetShinyButton( ShinyButton button ) {
            this.button = button;
        }

        /// <summary>
        /// Every setter ends here, so the attached button repaints right after any change. With no
        /// button attached this does nothing.
        /// </summary>
        private void RefreshButton() {
            if( this.button != null ) {
                button.Refresh();
            }
        }


        /// <summary>
        /// Gets or sets the width of the border that is drawn
        /// around the button.
        /// </summary>
        public float BorderWidth {
            get { return borderWidth; }
            set {
                borderWidth = value;
                RefreshButton();
            }
        }

        /// <summary>
        /// Gets or sets the color of the border that is drawn
        /// around the button.
        /// </summary>
        [Editor( typeof( AdobeColorTypeEditor ), typeof( UITypeEditor ) )]
        [TypeConverter( typeof( AdobeColorConverter ) )]
        public Color BorderColor {
            get { return borderColor; }
            set {
                borderColor = value;
                RefreshButton();
            }
        }

        /// <summary>
        /// Gets or sets the background color over which the button is drawn.
        /// </summary>
        [Editor( typeof( AdobeColorTypeEditor ), typeof( UITypeEditor ) )]
        [TypeConverter( typeof( AdobeColorConverter ) )]
        public Color BackColor {
            get { return backColor; }
            set {
                backColor = value;
                RefreshButton();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should
        /// be shadowed. Default value is true.
        /// </summary>
        public bool TextShadow {
            get { return shadow; }
            set {
                shadow = value;
                RefreshButton();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text shadow.
        /// </summary>
        [Editor( typeof( AdobeColorTypeEditor ), typeof( UITypeEditor ) )]
        [TypeConverter( typeof( AdobeColorConverter ) )]
        public Color TextShadowColor {
            get { return shadowColor; }
            set {
                shadowColor = value;
                RefreshButton();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this button is flat (square).
        /// </summary>
        public bool Flat {
            get { return flat; }
            set {
                flat = value;
                RefreshButton();
            }
        }
    }
}
