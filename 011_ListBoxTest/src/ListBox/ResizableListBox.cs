/*
 * Keeps a list of item objects, each with an ItemInfo that caches its height, and lays them out
 * top to bottom in a scrolling control. Painting walks the items in order, asks MeasureItem for
 * any height that is not yet valid, draws through DrawItem the items that meet the clip rectangle,
 * and sizes the scroll area to the summed heights. A resize marks every height invalid, so the
 * next paint measures them again. Mouse moves and clicks map the pointer's y to an item by the
 * same top-to-bottom walk over the cached heights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ListBox
{
    /// <summary>
    /// A list whose owner measures and draws each item at its own height: MeasureItem gives an
    /// item's height, kept until its HeightValid is cleared, and DrawItem draws it. The list
    /// scrolls as a whole, and tells which item the mouse is over and which it clicks.
    /// </summary>
    public class ResizableListBox : ScrollableControl
    {
        /// <summary>
        /// Index of the item last reported under the mouse, or -1 when there is none.
        /// </summary>
        private int hoverIndex = -1;

        public ResizableListBox()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            // The collection keeps the items and their ItemInfo entries at the same index in two
            // lists, and invalidates this control on each Add or Insert.
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; private set; }

        public event MeasureItemEventHandler MeasureItem;

        public event DrawItemEventHandler DrawItem;

        /// <summary>
        /// The mouse is over an item (true), or has left it (false); with the mouse's point.
        /// </summary>
        public event Action<ResizableListBox, Point, int, bool> HoverItemChanged;

        public event ClickItem ClickItem;

        protected virtual void OnMeasureItem(MeasureItemEventArgs e)
        {
            // The stored height goes in first (0 for an item never measured), so a handler that
            // leaves ItemHeight alone keeps the earlier height.
            ItemInfo info = Items.Info(e.Index);
            e.ItemHeight = info.Height;
            MeasureItem?.Invoke(this, e);
            info.Height = e.ItemHeight;
            info.HeightValid = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Starts at the scroll offset, which is zero or negative, so the first item lies above
            // the client area by the amount scrolled.
            int y = AutoScrollPosition.Y;
            for (int i = 0; i < Items.Count; i++)
            {
                ItemInfo info = Items.Info(i);
                if (!info.HeightValid)
                {
                    OnMeasureItem(new MeasureItemEventArgs(e.Graphics, i));
                }
                Rectangle bounds = new Rectangle(0, y, ClientSize.Width, info.Height);
                // Every item is measured and added to y, but only those that meet the area being
                // repainted are drawn.
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    DrawItem?.Invoke(this, new DrawItemEventArgs(e.Graphics, Font, bounds, i, DrawItemState.None));
                }
                y += info.Height;
            }
            // Subtracting the offset gives the total height of all items: with heights 20 and 30
            // scrolled by -10, y ends at 40 and the size is 50. The size is set only when it
            // differs from the current minimum.
            Size all = new Size(0, y - AutoScrollPosition.Y);
            if (AutoScrollMinSize != all)
            {
                AutoScrollMinSize = all;
            }
        }

        /// <summary>
        /// A new width wraps the items anew.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            for (int i = 0; i < Items.Count; i++)
            {
                Items.Info(i).HeightValid = false;
            }
            // The repaint that follows measures every item again.
            Invalidate();
        }

        private int IndexAt(Point point)
        {
            // Uses the cached heights and the same start as painting. With heights 20 and 30 and
            // no scroll, y 25 passes item 0 (bottom 20) and returns 1 (bottom 50), while y 60
            // returns -1.
            int y = AutoScrollPosition.Y;
            for (int i = 0; i < Items.Count; i++)
            {
                y += Items.Info(i).Height;
                if (point.Y < y)
                {
                    return i;
                }
            }
            return -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexAt(e.Location);
            // A leave is reported only when the index changes, and only for a previous item that
            // still exists.
            if (hoverIndex != index && hoverIndex >= 0 && hoverIndex < Items.Count)
            {
                HoverItemChanged?.Invoke(this, e.Location, hoverIndex, false);
            }
            hoverIndex = index;
            if (index >= 0)
            {
                // This is raised on every move inside an item, not only when the item changes.
                HoverItemChanged?.Invoke(this, e.Location, index, true);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexAt(e.Location);
            if (index >= 0)
            {
                // Handlers get the item object itself, not its index.
                ClickItem?.Invoke(this, e.Location, e.Button, Items[index]);
            }
        }

        /// <summary>
        /// An item's height, and whether it is measured for the list's width now.
        /// </summary>
        public class ItemInfo
        {
            public int Height { get; set; }

            public bool HeightValid { get; set; }
        }

        public class ItemCollection : IEnumerable
        {
            private readonly ResizableListBox owner;
            /// <summary>
            /// items and infos stay in step, because Add and Insert change both lists at the same
            /// index.
            /// </summary>
            private readonly List<object> items = new List<object>();
            private readonly List<ItemInfo> infos = new List<ItemInfo>();

            internal ItemCollection(ResizableListBox owner)
            {
                this.owner = owner;
            }

            public event AddedEventHandler OnItemAdded;

            public event InsertEventHandler OnItemInserted;

            public int Count
            {
                get { return items.Count; }
            }

            public object this[int index]
            {
                get { return items[index]; }
            }

            public void Add(object item)
            {
                items.Add(item);
                infos.Add(new ItemInfo());
                OnItemAdded?.Invoke();
                owner.Invalidate();
            }

            public void Insert(int index, object item)
            {
                items.Insert(index, item);
                infos.Insert(index, new ItemInfo());
                OnItemInserted?.Invoke(index);
                owner.Invalidate();
            }

            public int IndexOf(object item)
            {
                return items.IndexOf(item);
            }

            public ItemInfo Info(int index)
            {
                // An index outside 0 to Count - 1 throws, as the list indexer does.
                return infos[index];
            }

            public IEnumerator GetEnumerator()
            {
                // Enumerates only the item objects, not their ItemInfo entries.
                return items.GetEnumerator();
            }
        }
    }
}
