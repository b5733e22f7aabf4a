/*
 * Shows the current map type as the text of a Krypton drop button and lists every map type in its
 * context menu. Assigning MapTypes rebuilds the menu with one MapTypeItem per type, each wired to
 * item_Click. Choosing an item updates SelectedMapType and then raises OnMapTypeSelected. Setting
 * SelectedMapType from code only changes the button text and raises no event.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace GPSDisplay
{
    /// <summary>
    /// A button that shows the selected map type; a click drops down the map types (MapTypeItem)
    /// to choose from, and a choice raises OnMapTypeSelected.
    /// </summary>
    public class MapTypeDropButton : UserControl
    {
        private readonly KryptonDropButton btnMapType = new KryptonDropButton { Name = "btnMapType", Dock = DockStyle.Fill, DropDownPosition = VisualOrientation.Bottom };
        private readonly KryptonContextMenu mapTypeMenu = new KryptonContextMenu();
        private MapType[] mapTypes = new MapType[0];
        private MapType selectedMapType;

        public event MapTypeSelected OnMapTypeSelected;

        public MapTypeDropButton()
        {
            btnMapType.KryptonContextMenu = mapTypeMenu;
            // A click on the button's main part opens the same drop-down, so the whole button
            // opens the menu.
            btnMapType.Click += (sender, e) => btnMapType.PerformDropDown();
            Controls.Add(btnMapType);
        }

        public MapType[] MapTypes
        {
            get { return mapTypes; }
            set
            {
                // A null list is stored as empty, so the getter never returns null.
                mapTypes = value ?? new MapType[0];
                mapTypeMenu.Items.Clear();
                // All items go into a single KryptonContextMenuItems group, which is added to the
                // cleared menu.
                KryptonContextMenuItems items = new KryptonContextMenuItems();
                foreach (MapType type in mapTypes)
                {
                    MapTypeItem item = new MapTypeItem(type);
                    item.Click += item_Click;
                    items.Items.Add(item);
                }
                mapTypeMenu.Items.Add(items);
            }
        }

        public MapType SelectedMapType
        {
            get { return selectedMapType; }
            set
            {
                selectedMapType = value;
                btnMapType.Values.Text = new MapTypeWrapper(value).ToString();
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            // The selection is set before the event fires, so handlers already see the new value.
            MapType chosen = ((MapTypeItem)sender).MapType;
            SelectedMapType = chosen;
            OnMapTypeSelected?.Invoke(chosen);
        }
    }

    /// <summary>
    /// A map type as a list shows it: its name with spaces.
    /// </summary>
    public class MapTypeWrapper
    {
        public MapType type;

        public MapTypeWrapper(MapType type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            // Underscores become spaces, the same text FullGPSControl puts in its menu.
            return type.ToString().Replace('_', ' ');
        }
    }
}
