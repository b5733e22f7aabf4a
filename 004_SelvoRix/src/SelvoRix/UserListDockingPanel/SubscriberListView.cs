using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TurboVUi;

namespace SelvoRix.UserListDockingPanel
{
    public delegate void SubsriberIconClickedDel(SubscriberItem item, IStatusIndicatorUI icon);

    /// <summary>
    /// A subscriber as the lists show it: its icon, its availability (the lists sort by it, lower
    /// first) and the status icons after its name.
    /// </summary>
    public class SubscriberItem
    {
        public SubscriberItem(User user)
        {
            User = user;
            StatusIcons = new List<IStatusIndicatorUI>();
        }

        public User User { get; private set; }

        public int Availability { get; set; }

        public IStatusIndicatorUI Icon { get; set; }

        public List<IStatusIndicatorUI> StatusIcons { get; private set; }

        /// <summary>
        /// Told when the item is to be shown again.
        /// </summary>
        internal event Action Changed;

        /// <summary>
        /// Shows the item again in the lists that hold it.
        /// </summary>
        public void Refresh()
        {
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// A list of subscribers, a row each: the icon, the name and the status icons in their render
    /// order, sorted by availability, then name. A click on a status icon is told through
    /// OnSubscriberStatusUIClicked, after a check icon flipped when AllowSingleClickCheck.
    /// </summary>
    public class SubscriberListView : System.Windows.Forms.ListBox
    {
        private const int IconSize = 20;
        private readonly List<SubscriberItem> items = new List<SubscriberItem>();

        public event SubsriberIconClickedDel OnSubscriberStatusUIClicked;

        public SubscriberListView()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = IconSize + 4;
            IntegralHeight = false;
        }

        public bool AllowSingleClickCheck { get; set; }

        public SubscriberItem[] GetAllSubscribers()
        {
            lock (items)
            {
                return items.ToArray();
            }
        }

        internal void Add(SubscriberItem item)
        {
            lock (items)
            {
                if (items.Contains(item))
                {
                    return;
                }
                items.Add(item);
            }
            item.Changed += ShowItems;
            ShowItems();
        }

        internal void Remove(SubscriberItem item)
        {
            lock (items)
            {
                items.Remove(item);
            }
            item.Changed -= ShowItems;
            ShowItems();
        }

        /// <summary>
        /// Shows these items only.
        /// </summary>
        internal void SetItems(IEnumerable<SubscriberItem> shown)
        {
            foreach (SubscriberItem item in GetAllSubscribers())
            {
                item.Changed -= ShowItems;
            }
            lock (items)
            {
                items.Clear();
                items.AddRange(shown);
            }
            foreach (SubscriberItem item in GetAllSubscribers())
            {
                item.Changed += ShowItems;
            }
            ShowItems();
        }

        /// <summary>
        /// Fills the rows again, on the list's own thread.
        /// </summary>
        private void ShowItems()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowItems));
                return;
            }
            SubscriberItem[] sorted = GetAllSubscribers().OrderBy(i => i.Availability).ThenBy(i => i.User.ToDisplayString()).ToArray();
            BeginUpdate();
            Items.Clear();
            Items.AddRange(sorted);
            EndUpdate();
        }

        /// <summary>
        /// The status icons of the item in their render order.
        /// </summary>
        private static IStatusIndicatorUI[] Shown(SubscriberItem item)
        {
            return item.StatusIcons.ToArray().OrderBy(i => i.RenderOrder).ToArray();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }
            SubscriberItem item = (SubscriberItem)Items[e.Index];
            Rectangle icon = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, IconSize, IconSize);
            if (item.Icon != null && item.Icon.Image != null)
            {
                e.Graphics.DrawImage(item.Icon.Image, icon);
            }
            IStatusIndicatorUI[] statusIcons = Shown(item);
            Rectangle text = new Rectangle(icon.Right + 4, e.Bounds.Top, e.Bounds.Width - icon.Right - 4 - statusIcons.Length * (IconSize + 2), e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, item.User.ToDisplayString(), e.Font, text, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            for (int i = 0; i < statusIcons.Length; i++)
            {
                if (statusIcons[i].Image != null)
                {
                    e.Graphics.DrawImage(statusIcons[i].Image, StatusIconBounds(e.Bounds, statusIcons.Length, i));
                }
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Where the status icon at this place is drawn: the icons stand at the row's right end.
        /// </summary>
        private static Rectangle StatusIconBounds(Rectangle row, int count, int index)
        {
            return new Rectangle(row.Right - (count - index) * (IconSize + 2), row.Top + 2, IconSize, IconSize);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Point at = e.Location;
            int index = IndexFromPoint(at);
            if (index < 0 || index >= Items.Count)
            {
                return;
            }
            SubscriberItem item = (SubscriberItem)Items[index];
            IStatusIndicatorUI[] statusIcons = Shown(item);
            for (int i = 0; i < statusIcons.Length; i++)
            {
                if (StatusIconBounds(GetItemRectangle(index), statusIcons.Length, i).Contains(at))
                {
                    CheckStatusIndicatorUI check = statusIcons[i] as CheckStatusIndicatorUI;
                    if (check != null && AllowSingleClickCheck)
                    {
                        check.Checked = !check.Checked;
                        Invalidate();
                    }
                    OnSubscriberStatusUIClicked?.Invoke(item, statusIcons[i]);
                }
            }
        }
    }
}
