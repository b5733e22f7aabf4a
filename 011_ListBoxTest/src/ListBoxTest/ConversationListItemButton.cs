/*
 * A self-drawn button that paints into the clip region of whatever Graphics it receives. It
 * hit-tests against the rectangle stored by its most recent Draw call. Draw must run before
 * MouseHover or MouseClicked can return true, since that rectangle starts as Rectangle.Empty.
 * MouseHover reports only changes in hover state, and the hover flag then selects the Hover colour
 * set on the next Draw. MouseClicked raises Clicked when the point lies inside the stored bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ListBoxTest
{
    public class ConversationListItemButton
    {

        /// <summary>
        /// Rectangle painted by the last Draw, in the clip coordinates of that Graphics; both mouse
        /// methods test points against it.
        /// </summary>
        private Rectangle lastbounds;
        private bool isHovered;

        public ConversationListItemButton(string text)
        {

            this.BackgroundColor = Color.FromArgb(0xF9, 0xF9, 0xF9);
            this.BorderColor = Color.FromArgb(0xA0, 0xA0, 0xA0);
            this.FontColor = Color.FromArgb(0x50, 0x50, 0x50);
            this.HoverBackgroundColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            this.HoverBorderColor = Color.FromArgb(0x50, 0x50, 0x50);
            this.HoverFontColor = Color.FromArgb(0x00, 0x00, 0x00);
            this.Font = new Font(FontFamily.GenericSansSerif, 11.0f);
            this.Text = text;
            this.Margin = new Padding(3, 3, 3, 3);
            this.Padding = new Padding(10, 5, 10, 5);
            this.lastbounds = Rectangle.Empty;
        }

        public event Action<ConversationListItemButton> Clicked;

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public Color FontColor { get; set; }

        public Color HoverBackgroundColor { get; set; }

        public Color HoverBorderColor { get; set; }

        public Color HoverFontColor { get; set; }

        public Font Font { get; set; }

        public string Text { get; set; }

        public Padding Margin { get; set; }

        public Padding Padding { get; set; }

        protected void OnClicked()
        {
            Clicked?.Invoke(this);
        }
        public bool MouseHover(int x, int y)
        {
            // Returns true only when the flag flips. For example, moving from outside to inside
            // returns true, and further moves inside return false.
            bool wasHovered = this.isHovered;
            Console.WriteLine(lastbounds.ToString() + " " + x + " " + y);
            this.isHovered = lastbounds.Contains(x, y);

            if (wasHovered != this.isHovered)
            {
                return true;
            }
            return false;
        }
        public bool MouseClicked(int x, int y)
        {
            if (lastbounds.Contains(x, y))
            {
                OnClicked();
                return true;
            }
            return false;
        }

        private Rectangle CalculateFontBounds(Graphics g)
        {
            // The text area is the clip size minus 1, minus margin and padding on each axis. For
            // example, a 200x40 clip with margin 3 and padding 10/5 gives 199-6-20=173 by
            // 39-6-10=23, offset by 13 and 8.
            SizeF bounds = new SizeF((g.ClipBounds.Width - 1) - Margin.Horizontal - Padding.Horizontal, (g.ClipBounds.Height - 1) - Margin.Vertical - Padding.Vertical);
            SizeF msbounds = g.MeasureString(Text, Font, bounds);
            var rectangle = new Rectangle(
                (int)(g.ClipBounds.X + Padding.Left + Margin.Left),
                (int)(g.ClipBounds.Y + Padding.Top + Margin.Top),
                (int)bounds.Width,
                (int)bounds.Height);
            return rectangle;
        }

        private Color CurrentBackgroundColor => isHovered ? HoverBackgroundColor : BackgroundColor;
        private Color CurrentBorderColor => isHovered ? HoverBorderColor : BorderColor;
        private Color CurrentFontColor => isHovered ? HoverFontColor : FontColor;

        public void Draw(Graphics g)
        {

            // The button body is inset by padding only, not margin, and shrunk by 1 so that the
            // DrawRectangle outline, which spans width+1 pixels, stays inside the clip. A 200x40
            // clip at 0,0 with padding 10/5 gives (10,5,179,29).
            Rectangle bounds = new Rectangle((int)g.ClipBounds.X + this.Padding.Left, (int)g.ClipBounds.Y + this.Padding.Top, (int)g.ClipBounds.Width - 1 - this.Padding.Horizontal, (int)(g.ClipBounds.Height - 1 - this.Padding.Vertical));
            // Saved so that later MouseHover and MouseClicked calls hit-test against what is
            // actually on screen.
            this.lastbounds = bounds;
            Rectangle fontBounds = this.CalculateFontBounds(g);
            using (Brush brush = new SolidBrush(CurrentBackgroundColor))
            {
                g.FillRectangle(brush, bounds);
            }
            using (Pen pen = new Pen(CurrentBorderColor))
            {
                g.DrawRectangle(pen, bounds);
            }
            using (Brush brush = new SolidBrush(CurrentFontColor))
            {
                // NoWrap with centred alignment keeps the label on one line in the middle of the
                // text area.
                StringFormat format = new StringFormat(StringFormatFlags.NoWrap);

                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                g.DrawString(Text, Font, brush, fontBounds, format);
            }
        }
    }
}
