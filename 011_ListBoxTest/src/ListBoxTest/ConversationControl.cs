/*
 * A list box that hands measuring, drawing, hover and click handling to each IListItem it holds,
 * and repaints when an item reports a change. Items added or inserted through Items have their
 * SizeChanged event hooked. A size change marks that item's stored height stale before a refresh.
 * ScrollToIndex only records a request; the next paint turns it into an AutoScrollPosition found
 * by summing item heights.
 */
using ListBox;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ListBoxTest
{
    public class ConversationControl : ResizableListBox
    {
        public ConversationControl()
            : base()
        {
            this.MeasureItem += new MeasureItemEventHandler(ConversationControl_MeasureItem);
            this.DrawItem += new DrawItemEventHandler(ConversationControl_DrawItem);
            this.HoverItemChanged += new Action<ResizableListBox, Point, int, bool>(ConversationControl_HoverItemChanged);
            this.ClickItem += new ClickItem(ConversationControl_ClickItem);
            // Items reach RegisterForEvents only through these two collection events.
            this.Items.OnItemAdded += new AddedEventHandler(Items_OnItemAdded);
            this.Items.OnItemInserted += new InsertEventHandler(Items_OnItemInserted);
        }

        void Items_OnItemInserted(int index)
        {
            var item = Items[index];
            RegisterForEvents(item);
        }

        void Items_OnItemAdded()
        {
            // Assumes the added item is the last one in Items.
            var item = Items[Items.Count - 1];
            RegisterForEvents(item);
        }

        void RegisterForEvents(object obj)
        {
            // Objects that are not IListItem are kept in the list but never report size changes.
            var item = obj as IListItem;
            if (item != null)
            {
                item.SizeChanged += new Action<IListItem>(item_SizeChanged);
            }
        }

        private bool scrollToPositionRequested = false;
        private int scrollToIndex = -1;

        /// <summary>
        /// Invoke runs the update on the thread that owns the control's handle, whatever thread
        /// raised SizeChanged. Any exception, including one from Invoke itself, is written to the
        /// console and not passed back to the item that raised the event.
        /// </summary>
        void item_SizeChanged(IListItem item)
        {
            try
            {
                this.Invoke(new Action(() =>
                {
                    // An item removed from the list before this runs gives -1 and is ignored.
                    int index = this.Items.IndexOf(item);
                    if (index > -1)
                    {
                        this.Items.Info(index).HeightValid = false;
                        this.Refresh();
                    }
                }));
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
        }

        /// <summary>
        /// A true result from the item means its appearance changed, so the whole control is
        /// repainted.
        /// </summary>
        void ConversationControl_ClickItem(object sender, Point point, MouseButtons button, object listitem)
        {
            if (((IListItem)listitem).MouseClicked(point))
                Refresh();

        }

        void ConversationControl_HoverItemChanged(ResizableListBox listbox, Point hoverPoint, int hoverIndex, bool isHovered)
        {
            if (((IListItem)listbox.Items[hoverIndex]).MouseMoved(hoverPoint))
                Refresh();
        }

        /// <summary>
        /// Sums the heights of items 0 through index inclusive, so the result is the offset of that
        /// item's bottom edge. An item whose height is flagged invalid has MeasureItem raised
        /// before its height is read. Example: heights 40, 60 and 30 with index 1 give 100.
        /// </summary>
        private int getYForIndex(int index)
        {
            int y = 0;

            var g = this.CreateGraphics();
            for (int i = 0; i <= index; i++)
            {
                var info = Items.Info(i);

                if (!info.HeightValid)
                    OnMeasureItem(new MeasureItemEventArgs(g, i));

                y += info.Height;
            }

            return y;
        }

        public void ScrollToIndex(int index)
        {
            scrollToIndex = index;
            scrollToPositionRequested = true;
            Invalidate();
        }

        /// <summary>
        /// The flag is cleared before scrolling so the Invalidate below gives one more paint at the
        /// new position instead of scrolling again. An out-of-range index just drops the request.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            if (scrollToPositionRequested)
            {
                scrollToPositionRequested = false;

                if (Items.Count > scrollToIndex && scrollToIndex > -1)
                {
                    AutoScrollPosition = new Point(0, getYForIndex(scrollToIndex));
                }
                Invalidate();
            }
        }

        void ConversationControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            using (var brush = new SolidBrush(this.BackColor))
            { e.Graphics.FillRectangle(brush, e.Bounds); }
            if (e.Index < Items.Count)
                ((IListItem)this.Items[e.Index]).Draw(e.Graphics, e.Bounds, this.Width);
        }

        void ConversationControl_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index < Items.Count)
            {
                Size size = ((IListItem)this.Items[e.Index]).MeasureItem(e.Graphics, this.Width);
                e.ItemWidth = size.Width;
                e.ItemHeight = size.Height;
            }
        }
    }
}
