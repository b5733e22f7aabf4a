using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomScrollTest
{
    /// <summary>
    /// A row of page numbers from MinNumber to MaxNumber, NumberSpacing pixels apart, with the
    /// selected one in bold. Clicking a number, or setting SelectedNum, selects it and raises
    /// NumberClicked. Numbers that do not fit are scrolled so that the selected one shows.
    /// </summary>
    public class CustomScroller : Control
    {
        public delegate void OnNumberClicked(object sender, int number);

        public event OnNumberClicked NumberClicked;

        private int minNumber = 1;
        private int maxNumber;
        private int selectedNum;
        private int numberSpacing = 40;

        public CustomScroller()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The handle is made with the parent's, while the scroller may still be hidden, so that
        /// Invoke on it reaches the UI thread: Mono runs Invoke on the calling thread for a control
        /// without a handle.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                Parent.HandleCreated += (s, a) => { if (!IsHandleCreated) CreateHandle(); };
            }
        }

        public int MinNumber
        {
            get { return minNumber; }
            set { minNumber = value; Invalidate(); }
        }

        public int MaxNumber
        {
            get { return maxNumber; }
            set { maxNumber = value; Invalidate(); }
        }

        public int NumberSpacing
        {
            get { return numberSpacing; }
            set { numberSpacing = Math.Max(1, value); Invalidate(); }
        }

        public HorizontalAlignment Alignment { get; set; }

        /// <summary>
        /// Kept for the designer; the numbers move without animation.
        /// </summary>
        public bool UseAnimation { get; set; }

        public int SelectedNum
        {
            get { return selectedNum; }
            set
            {
                selectedNum = value;
                Invalidate();
                if (value >= minNumber && value <= maxNumber && NumberClicked != null)
                {
                    NumberClicked(this, value);
                }
            }
        }

        /// <summary>
        /// The first number shown: the numbers are scrolled by whole screens so the selected one
        /// shows.
        /// </summary>
        private int FirstShown
        {
            get
            {
                int perScreen = Math.Max(1, Width / numberSpacing);
                return minNumber + Math.Max(0, selectedNum - minNumber) / perScreen * perScreen;
            }
        }

        private int Left0
        {
            get
            {
                int count = Math.Min(maxNumber - FirstShown + 1, Math.Max(1, Width / numberSpacing));
                int used = Math.Max(0, count) * numberSpacing;
                switch (Alignment)
                {
                    case HorizontalAlignment.Center: return (Width - used) / 2;
                    case HorizontalAlignment.Right: return Width - used;
                    default: return 0;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Font bold = new Font(Font, FontStyle.Bold | FontStyle.Underline))
            {
                for (int n = FirstShown, x = Left0; n <= maxNumber && x + numberSpacing <= Width + numberSpacing / 2; n++, x += numberSpacing)
                {
                    TextRenderer.DrawText(e.Graphics, n.ToString(), n == selectedNum ? bold : Font,
                        new Rectangle(x, 0, numberSpacing, Height), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int n = FirstShown + (e.X - Left0) / numberSpacing;
            if (e.X >= Left0 && n <= maxNumber)
            {
                SelectedNum = n;
            }
        }
    }
}
