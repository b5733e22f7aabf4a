/*
 * A list item that shows Data.ToString() in one font and brush. Its size comes from measuring the
 * text wrapped to the control width, plus padding. A null Data measures as Size.Empty and draws
 * nothing. The mouse methods always return false, and nothing in this class raises SizeChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ListBoxTest
{
    public class TextListItem : IListItem
    {

        public event Action<IListItem> SizeChanged;

        /// <summary>
        /// Leaves Data null, so the item measures as empty and draws nothing until Data is set.
        /// </summary>
        public TextListItem()
            :
            this(null)
        {
        }

        public TextListItem(object obj)
        {
            this.Data = obj;
            Padding = new Padding(2, 2, 2, 2);
            Brush = Brushes.Black;
            Font = new Font(FontFamily.GenericSansSerif, 12.0f);
        }
        public object Data
        {
            get; set;
        }

        public Font Font { get; set; }

        public Padding Padding { get; set; }

        public Brush Brush { get; set; }

        public Size MeasureItem(Graphics g, int controlWidth)
        {
            if (Data == null)
            {
                return Size.Empty;
            }


            // Passing the width makes MeasureString wrap the text. With padding 2, text measuring
            // 150.7x18.4 is truncated to 150x18 and becomes 154x22.
            SizeF dataSize = g.MeasureString(Data.ToString(), Font, controlWidth); 

            Size returnSize = new Size();
            returnSize.Width = (int)dataSize.Width + Padding.Left + Padding.Right;
            returnSize.Height = (int)dataSize.Height + Padding.Top + Padding.Bottom;
            return returnSize;
        }

        public void Draw(Graphics g, Rectangle bounds, int controlWidth)
        {
            if (Data == null)
            {
                return;
            }

            string text = Data.ToString();

            bounds.X += Padding.Left;
            bounds.Width -= (Padding.Right - Padding.Left);
            bounds.Y += Padding.Top;
            bounds.Height -= (Padding.Bottom - Padding.Top);

            g.DrawString(text, Font, Brush, bounds);
        }

        public bool MouseMoved(Point point)
        {
            return false;
        }

        public bool MouseClicked(Point point)
        {
            return false;
        }
    }
}
