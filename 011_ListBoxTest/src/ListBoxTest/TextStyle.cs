/*
 * Pairs a font with an AlphaBrush. An AlphaBrush keeps one cached SolidBrush for a base colour,
 * with an optional alpha override. Setting Color or Alpha rebuilds that brush, and GetBrush
 * returns the current one.
 */
using System.Drawing;

namespace ListBoxTest
{

    public class TextStyle
    {
        public TextStyle(Font font, AlphaBrush brush)
        {
            this.Font = font;
            this.FontBrush = brush;
        }

        public Font Font { get; set; }

        public AlphaBrush FontBrush { get; set; }
    }

    public class AlphaBrush
    {

        private Color color;
        private SolidBrush cachedBrush;
        /// <summary>
        /// A value of -1 means no override, so the colour's own alpha is used.
        /// </summary>
        private int lastAlpha;


        public AlphaBrush(Color color)
        {
            this.color = color;
            this.cachedBrush = new SolidBrush(color);
            this.lastAlpha = -1;
        }
        public Color Color
        {
            get => this.color;
            set
            {
                // An alpha set earlier is kept when the colour changes. For example, Alpha 128
                // followed by Color = Red gives a half-transparent red brush.
                Color tColor = this.lastAlpha < 0 ? value : Color.FromArgb(this.lastAlpha, value);
                cachedBrush = new SolidBrush(tColor);
                this.color = value;
            }
            
        }

        public int Alpha
        {
            get => this.lastAlpha;
            set
            {
                // Setting the same alpha again does not allocate a new brush.
                if (this.lastAlpha != value)
                {
                    this.lastAlpha = value;
                    this.cachedBrush = new SolidBrush(lastAlpha < 0 ? this.color : Color.FromArgb(lastAlpha, this.color));
                }
            }
        }

        public Brush GetBrush()
        {
            return cachedBrush;
        }
    }
}
