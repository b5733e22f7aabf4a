/*
 * Lays out one message entry from top to bottom: a header line, a wrapped message in a filled
 * frame rounded on one side, an optional row of buttons under the message, and a footer with an
 * optional icon. The control calls MeasureItem to get the row height and Draw to paint it, both at
 * the current control width. That width is stored so Padding can shrink the side margins on narrow
 * controls. Buttons get mouse moves and clicks through MouseMoved and MouseClicked. Adding or
 * clearing buttons raises SizeChanged so the owner can re-measure the row.
 */
using ListBox;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace ListBoxTest
{
    public class ConversationListItem : IListItem
    {
        /// <summary>
        /// Flag values for CreateRoundRectangle; combine them with | to choose which corners are
        /// rounded.
        /// </summary>
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        public ConversationListItemStyle Style { get; private set; }

        private TextMessageAlignment alignment;

        private string header;
        private string message;
        private string footer;

        private readonly StringFormat format;
        private readonly StringFormat noWrapFormat;
        private readonly List<ConversationListItemButton> buttons;

        public Image FooterIcon { get; set; }

        /// <summary>
        /// Within this class only AddButton and ClearButtons raise it; setting Header, Message or
        /// Footer does not.
        /// </summary>
        public event Action<IListItem> SizeChanged;

        public ConversationListItem(TextMessageAlignment alignment, ConversationListItemStyle style)
            : this(alignment, style, "", "", "")
        {
        }

        public ConversationListItem(TextMessageAlignment alignment, ConversationListItemStyle style, string header, string message, string footer)
        {
            // Style is required because every measure and draw step reads fonts, brushes and
            // padding from it.
            if (style == null)
                throw new System.ArgumentNullException("style");

            this.alignment = alignment;
            this.Style = style;
            this.message = message;
            this.header = header;
            this.footer = footer;

            format = new StringFormat();
            noWrapFormat = new StringFormat(StringFormatFlags.NoWrap);

            SpacingBetweenContent = 3;
            buttons = new List<ConversationListItemButton>();
        }

        #region IListItem Members

        public string Header
        {
            get { return this.header; }
            set { header = value; }
        }

        public string Message
        {
            get { return this.message; }
            set
            {
                this.message = value;
            }
        }

        public string Footer
        {
            get { return footer; }
            set { this.footer = value; }
        }

        public Padding FramePadding
        {
            get { return Style.FramePadding; }
        }

        /// <summary>
        /// Set by MeasureItem and Draw; Padding reads it, so it is zero until one of them has run.
        /// </summary>
        private int lastControlWidth = 0;

        /// <summary>
        /// Shrinks the style's left and right padding so at least 200 pixels stay between them at
        /// the last control width; top and bottom are unchanged. The first pass takes half the
        /// shortfall from each side, floored at zero, and the next two passes take any remaining
        /// shortfall from left, then right. Example: side padding of 100 each at width 300 leaves
        /// 100, a shortfall of 100, so each side becomes 50. At width 150 both sides become 0 and
        /// the space is still under 200.
        /// </summary>
        public Padding Padding
        {
            get
            {
                int minimumFrameSize = 200;
                int left = Style.Padding.Left;
                int right = Style.Padding.Right;

                const int widthBuffer = 0; // account for a scroll bar/etc

                int delta = (minimumFrameSize + widthBuffer) - (lastControlWidth - left - right);
                if (delta > 0)
                {
                    left = System.Math.Max(0, left - delta / 2);
                    right = System.Math.Max(0, right - delta / 2);
                }
                delta = (minimumFrameSize + widthBuffer) - (lastControlWidth - left - right);
                if (delta > 0)
                {
                    left -= System.Math.Min(left, delta);
                }
                delta = (minimumFrameSize + widthBuffer) - (lastControlWidth - left - right);
                if (delta > 0)
                {
                    right -= System.Math.Min(right, delta);
                }

                return new Padding(left, Style.Padding.Top, right, Style.Padding.Bottom);
            }
        }
        /// <summary>
        /// Stops at the first button that reports a change and returns true, which tells the
        /// control to repaint; later buttons do not see this move.
        /// </summary>
        public bool MouseMoved(Point point)
        {
            foreach (var button in buttons)
            {
                if (button.MouseHover(point.X, point.Y))
                    return true;
            }

            return false;
        }
        public bool MouseClicked(Point point)
        {
            foreach (var button in buttons)
            {
                if (button.MouseClicked(point.X, point.Y))
                    return true;
            }

            return false;
        }

        #endregion



        public int SpacingBetweenContent { get; set; }

        /// <summary>
        /// The height adds the outer top padding, the header, message and footer heights, the frame
        /// padding, two spacings and the outer bottom padding. When there are buttons it also adds
        /// the fixed 35-pixel row plus one more spacing. The width is always controlWidth.
        /// lastControlWidth is stored first so that Padding uses this width.
        /// </summary>
        public virtual Size MeasureItem(Graphics g, int controlWidth)
        {
            lastControlWidth = controlWidth;
            int width = controlWidth;
            if (alignment == TextMessageAlignment.Left)
            {
                width -= Padding.Right;
            }
            else
            {
                width -= Padding.Right;
            }

            SizeF headerSize = MeasureHeader(g, controlWidth);
            SizeF messageSize = MeasureMessage(g, controlWidth);
            SizeF buttonsSize = MeasureButtons(g, controlWidth);
            SizeF footerSize = MeasureFooter(g, controlWidth);

            Size result = new Size();

            result.Height += Padding.Top;
            // The three heights are summed as floats and truncated once, so 15.6 + 20.7 + 12.9
            // adds 49.
            result.Height += (int)(headerSize.Height + messageSize.Height + footerSize.Height);
            result.Height += FramePadding.Top + FramePadding.Bottom;
            result.Height += SpacingBetweenContent * 2; // spacing after header and before footer
            result.Height += Padding.Bottom;

            if (!buttonsSize.IsEmpty)
            {
                result.Height += (int)buttonsSize.Height + SpacingBetweenContent;
            }

            result.Width = controlWidth;

            return result;
        }

        /// <summary>
        /// Raising SizeChanged lets the owning control mark this row's height stale and repaint it.
        /// </summary>
        public void AddButton(ConversationListItemButton button)
        {
            buttons.Add(button);
            OnSizeChanged();
        }

        public void ClearButtons()
        {
            // Clearing an empty list raises nothing.
            if (buttons.Count > 0)
            {
                this.buttons.Clear();
                OnSizeChanged();
            }
        }

        protected void OnSizeChanged()
        {
            if (SizeChanged != null)
                SizeChanged((IListItem)this);
        }

        private float Max(params float[] args)
        {
            return args.Max();
        }
        /// <summary>
        /// The header and footer are measured on one line (NoWrap) against the full control width,
        /// while the message wraps.
        /// </summary>
        private SizeF MeasureHeader(Graphics g, int controlWidth)
        {
            return g.MeasureString(header, Style.HeaderStyle.Font, controlWidth, noWrapFormat);
        }

        const int ButtonHeight = 35;

        /// <summary>
        /// Each button gets an equal integer share of the width, so 3 buttons at width 100 get 33
        /// each. With no buttons, SizeF.Empty lets MeasureItem skip the row and its spacing.
        /// </summary>
        private SizeF MeasureButtons(Graphics g, int controlWidth)
        {
            if (buttons.Count > 0)
            {
                return new SizeF(controlWidth / buttons.Count, ButtonHeight);
            }

            return SizeF.Empty;
        }

        /// <summary>
        /// The wrap width is the control width minus the outer and frame padding on both sides, so
        /// the message fits inside the frame.
        /// </summary>
        private SizeF MeasureMessage(Graphics g, int controlWidth)
        {
            return g.MeasureString(message, Style.MessageStyle.Font, controlWidth - Padding.Left - Padding.Right - FramePadding.Left - FramePadding.Right, format);
        }

        const int footerIconSize = 24;

        /// <summary>
        /// With an icon, the footer is at least 24 pixels tall and 24 pixels wider, leaving room
        /// for it.
        /// </summary>
        private SizeF MeasureFooter(Graphics g, int controlWidth)
        {
            SizeF footerSize = g.MeasureString(footer, Style.FooterStyle.Font, controlWidth, noWrapFormat);
            if (FooterIcon != null)
            {
                footerSize.Height = System.Math.Max(footerIconSize, footerSize.Height);
                footerSize.Width = footerSize.Width + footerIconSize;
            }

            return footerSize;
        }

        /// <summary>
        /// Each button receives only the Graphics, so the clip region set for each slot is what
        /// confines it to its equal share of the width. The original clip is restored in finally
        /// even if a button's Draw throws.
        /// </summary>
        private void DrawButtons(Graphics g, float x, float y, float width)
        {
            if (buttons.Count > 0)
            {
                var currentClip = g.Clip;

                try
                {
                    float currentX = x;
                    float buttonWidth = width / buttons.Count;
                    foreach (var button in buttons)
                    {
                        g.Clip = new Region(new RectangleF(currentX, y, buttonWidth, ButtonHeight));
                        button.Draw(g);
                        currentX += buttonWidth;
                    }
                }
                finally
                {
                    g.Clip = currentClip;
                }

            }
        }

        /// <summary>
        /// Paints on a white background; the Color overload wraps its color in a new SolidBrush.
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle bounds, int controlWidth)
        {
            Draw(g, bounds, controlWidth, Brushes.White);
        }

        public virtual void Draw(Graphics g, Rectangle bounds, int controlWidth, Color fillColor)
        {
            Draw(g, bounds, controlWidth, new SolidBrush(fillColor));
        }

        /// <summary>
        /// The frame is as tall as the message, button row and footer together, and as wide as the
        /// wider of message and footer; frame padding is added to both. With any buttons, the frame
        /// widens to the control width minus the left padding. Header, frame and footer are then
        /// placed by alignment and drawn from top to bottom.
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle bounds, int controlWidth, Brush fillBrush)
        {
            lastControlWidth = controlWidth;
            g.FillRectangle(fillBrush, bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;

            int footerIconOffset = FooterIcon == null ? 0 : FooterIcon.Width;

            SizeF headerSize = MeasureHeader(g, controlWidth);
            SizeF footerSize = MeasureFooter(g, controlWidth);
            SizeF buttonsSize = MeasureButtons(g, controlWidth);
            SizeF messageSize = MeasureMessage(g, controlWidth);
            SizeF textObjectSize = messageSize;
            textObjectSize.Height += buttonsSize.Height;
            textObjectSize.Height += footerSize.Height;
            textObjectSize.Width = System.Math.Max(textObjectSize.Width, footerSize.Width);
            textObjectSize.Width += FramePadding.Left + FramePadding.Right;
            textObjectSize.Height += FramePadding.Top + FramePadding.Bottom;

            if (buttons.Count > 0)
                textObjectSize.Width = controlWidth - Padding.Left;

            Rectangle textBounds = new Rectangle();

            // The frame starts below the header plus one spacing.
            float frameY = bounds.Y + Padding.Top + headerSize.Height + SpacingBetweenContent;

            int headerX;
            int messageX;
            int footerTextX;

            switch (alignment)
            {
                case TextMessageAlignment.Left:
                    headerX = bounds.X + Padding.Left;
                    messageX = bounds.X + Padding.Left;
                    footerTextX = bounds.X + Padding.Left;
                    // The +1 on each size offsets the truncation of the measured floats to int, so
                    // the text rectangle is not smaller than the measured text.
                    textBounds = new Rectangle(messageX + FramePadding.Left, (int)(frameY + FramePadding.Top), (int)messageSize.Width + 1, (int)messageSize.Height + 1);
                    break;
                case TextMessageAlignment.Right:
                    // For right alignment, the header's right edge and the frame's right edge both
                    // sit at the bounds' right edge minus the right padding. The footer text
                    // starts inside the frame, after the frame's left padding and the icon's
                    // width.
                    int right = bounds.X + bounds.Width - Padding.Right;
                    headerX = right - (int)(headerSize.Width);
                    footerTextX = (int)(right - textObjectSize.Width + FramePadding.Left + footerIconOffset);
                    messageX = right - (int)textObjectSize.Width;
                    textBounds = new Rectangle(messageX + FramePadding.Left, (int)(frameY + FramePadding.Top), (int)messageSize.Width + 1, (int)messageSize.Height + 1);
                    break;
                default:
                    throw new System.ArgumentException("Unhandled alignment type: " + alignment.ToString());
            }

            int currentY = bounds.Y + Padding.Top;

            g.DrawString(header,
                Style.HeaderStyle.Font,
                Style.HeaderStyle.FontBrush.GetBrush(),
                headerX,
                currentY);

            currentY += (int)headerSize.Height + SpacingBetweenContent;

            GraphicsPath path = null;
            // The rounded side is the one away from the aligned edge: right corners for
            // left-aligned items and left corners for right-aligned ones, with radius 5.
            if (alignment == TextMessageAlignment.Left)
            {
                path = CreateRoundRectangle(messageX, (int)frameY,
                        (int)textObjectSize.Width,
                        (int)textObjectSize.Height,
                        5,
                        RectangleCorners.TopRight | RectangleCorners.BottomRight);
            }
            else
            {
                path = CreateRoundRectangle(messageX, (int)frameY,
                    (int)textObjectSize.Width,
                    (int)textObjectSize.Height,
                    5,
                    RectangleCorners.BottomLeft | RectangleCorners.TopLeft);
            }

            g.FillPath(Style.TextFrameBrush.GetBrush(), path);

            g.DrawString(message,
                Style.MessageStyle.Font,
                Style.MessageStyle.FontBrush.GetBrush(),
                textBounds,
                format);

            // The button row starts at the bottom of the message text, inset by the frame's left
            // padding.
            DrawButtons(g,
                messageX + FramePadding.Left,
                textBounds.Bottom,
                textObjectSize.Width - FramePadding.Right);

            // currentY now sits below the message, the button row and two spacings. The footer is
            // drawn there, centred vertically in a rectangle 10 pixels wider than measured.
            currentY += (int)(messageSize.Height + buttonsSize.Height + SpacingBetweenContent * 2);

            StringFormat noWrapLeftFormat = new StringFormat(StringFormatFlags.NoWrap);
            noWrapLeftFormat.LineAlignment = StringAlignment.Center;
            g.DrawString(footer,
                Style.FooterStyle.Font,
                Style.FooterStyle.FontBrush.GetBrush(),
                new Rectangle(footerTextX, currentY, (int)footerSize.Width + 10, (int)footerSize.Height),
                noWrapLeftFormat);

            if (FooterIcon != null)
            {
                // The icon is drawn at 24 by 24, just left of where the footer text starts.
                g.DrawImage(FooterIcon, footerTextX - footerIconSize, currentY, footerIconSize, footerIconSize);
            }
        }

        /// <summary>
        /// Traces the outline clockwise from the top-left. Each flagged corner is a 90-degree arc
        /// whose bounding square has side 2 × radius, each other corner is two lines meeting at the
        /// square corner, and straight edges join them. Example: x 0, y 0, width 100, height 40,
        /// radius 5 with TopRight rounded puts that arc in the square from (90, 0) to (100, 10).
        /// The arc runs between the top edge, which ends at (95, 0), and the right edge, which
        /// starts at (100, 5).
        /// </summary>
        private static GraphicsPath CreateRoundRectangle(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {

            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius * 2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();

            
            if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
            {
                p.AddArc(x, y, r2, r2, 180, 90);
            }
            else
            {
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }
            p.AddLine(xr, y, xwr, y);

            if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
            {
                p.AddArc(xwr2, y, r2, r2, 270, 90);
            }
            else
            {
                p.AddLine(xwr, y, xw, y);
                p.AddLine(xw, y, xw, yr);
            }
            p.AddLine(xw, yr, xw, yhr);

            if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
            {
                p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
            }
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }
            p.AddLine(xwr, yh, xr, yh);

            if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
            {
                p.AddArc(x, yhr2, r2, r2, 90, 90);
            }
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }
            p.AddLine(x, yhr, x, yr);

            p.CloseFigure();
            return p;
        }
    }
}
