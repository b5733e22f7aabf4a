// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): context menus, shown as a ContextMenuStrip built from their items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// A context menu. When shown it raises <see cref="Opening"/> (which may cancel), then builds
    /// a ContextMenuStrip from its items as they are at that moment.
    /// </summary>
    public class KryptonContextMenu : Component
    {
        private ContextMenuStrip strip;

        public KryptonContextMenu()
        {
            Items = new TypedCollection<KryptonContextMenuItemBase>();
        }

        public event CancelEventHandler Opening;

        public TypedCollection<KryptonContextMenuItemBase> Items { get; }

        /// <summary>
        /// Opens the menu at a screen location, unless it is already open.
        /// </summary>
        internal void Show(Control owner, Point screenLocation)
        {
            if (strip != null && strip.Visible)
            {
                return;
            }
            var args = new CancelEventArgs();
            Opening?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            strip?.Dispose();
            strip = new ContextMenuStrip();
            strip.Items.AddRange(Build(Items));
            strip.Show(owner, owner.PointToClient(screenLocation));
        }

        /// <summary>
        /// The strip items showing a list of menu entries.
        /// </summary>
        internal static ToolStripItem[] Build(IEnumerable<KryptonContextMenuItemBase> entries)
        {
            var items = new List<ToolStripItem>();
            foreach (KryptonContextMenuItemBase entry in entries)
            {
                items.AddRange(entry.CreateItems());
            }
            return items.ToArray();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                strip?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// An entry of a context menu.
    /// </summary>
    public abstract class KryptonContextMenuItemBase : Component
    {
        /// <summary>
        /// The strip items that show this entry.
        /// </summary>
        internal abstract ToolStripItem[] CreateItems();
    }

    /// <summary>
    /// A run of menu entries, shown in line with the entries around it.
    /// </summary>
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItems()
        {
            Items = new TypedCollection<KryptonContextMenuItemBase>();
        }

        public KryptonContextMenuItems(KryptonContextMenuItemBase[] children)
            : this()
        {
            Items.AddRange(children);
        }

        public TypedCollection<KryptonContextMenuItemBase> Items { get; }

        internal override ToolStripItem[] CreateItems()
        {
            return KryptonContextMenu.Build(Items);
        }
    }

    /// <summary>
    /// A menu item with text, image and shortcut; its own Items make a sub-menu.
    /// </summary>
    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItem()
        {
            Items = new TypedCollection<KryptonContextMenuItemBase>();
        }

        public KryptonContextMenuItem(string initialText, Image initialImage, EventHandler clickHandler)
            : this()
        {
            Text = initialText;
            Image = initialImage;
            if (clickHandler != null)
            {
                Click += clickHandler;
            }
        }

        public event EventHandler Click;

        public string Text { get; set; } = string.Empty;
        public Image Image { get; set; }
        public Keys ShortcutKeys { get; set; }
        public string ShortcutKeyDisplayString { get; set; }
        public TypedCollection<KryptonContextMenuItemBase> Items { get; }

        internal override ToolStripItem[] CreateItems()
        {
            var item = new ToolStripMenuItem(Text, Image);
            try
            {
                item.ShortcutKeys = ShortcutKeys;
            }
            catch (InvalidEnumArgumentException)
            {
            }
            item.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            item.DropDownItems.AddRange(KryptonContextMenu.Build(Items));
            item.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            return new ToolStripItem[] { item };
        }
    }

    /// <summary>
    /// A separator line.
    /// </summary>
    public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
    {
        internal override ToolStripItem[] CreateItems()
        {
            return new ToolStripItem[] { new ToolStripSeparator() };
        }
    }

    /// <summary>
    /// A bold heading line showing ExtraText.
    /// </summary>
    public class KryptonContextMenuHeading : KryptonContextMenuItemBase
    {
        public string ExtraText { get; set; } = string.Empty;

        internal override ToolStripItem[] CreateItems()
        {
            return new ToolStripItem[] { new ToolStripLabel(ExtraText) { Font = new Font(Control.DefaultFont, FontStyle.Bold) } };
        }
    }

    /// <summary>
    /// A month calendar inside the menu.
    /// </summary>
    public class KryptonContextMenuMonthCalendar : KryptonContextMenuItemBase
    {
        public DateTime SelectionStart { get; set; } = DateTime.Today;
        public DateTime SelectionEnd { get; set; } = DateTime.Today;
        public DateTime TodayDate { get; set; } = DateTime.Today;

        internal override ToolStripItem[] CreateItems()
        {
            var calendar = new MonthCalendar { TodayDate = TodayDate };
            calendar.SetSelectionRange(SelectionStart, SelectionEnd);
            calendar.DateChanged += (s, e) =>
            {
                SelectionStart = e.Start;
                SelectionEnd = e.End;
            };
            return new ToolStripItem[] { new ToolStripControlHost(calendar) };
        }
    }

    /// <summary>
    /// Colour columns; the parts set no colours, so it shows nothing.
    /// </summary>
    public class KryptonContextMenuColorColumns : KryptonContextMenuItemBase
    {
        internal override ToolStripItem[] CreateItems()
        {
            return new ToolStripItem[0];
        }
    }
}
