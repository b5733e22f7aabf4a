using System.Windows.Forms;
using SelvoRix;

namespace GPSDisplay
{
    /// <summary>
    /// A button that shows the selected map type; a click drops down the map types to choose from,
    /// and a choice raises OnMapTypeSelected.
    /// </summary>
    public class MapTypeDropButton : UserControl
    {
        private readonly Button button = new Button { Name = "mapTypeButton", Dock = DockStyle.Fill };
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private MapType[] mapTypes = new MapType[0];
        private MapType selectedMapType;

        public event MapTypeSelected OnMapTypeSelected;

        public MapTypeDropButton()
        {
            Controls.Add(button);
            button.Click += (sender, e) => menu.Show(button, 0, button.Height);
        }

        public MapType[] MapTypes
        {
            get { return mapTypes; }
            set
            {
                mapTypes = value ?? new MapType[0];
                menu.Items.Clear();
                foreach (MapType type in mapTypes)
                {
                    MapType chosen = type;
                    menu.Items.Add(new MapTypeWrapper(type).ToString(), null, (sender, e) =>
                    {
                        SelectedMapType = chosen;
                        OnMapTypeSelected?.Invoke(chosen);
                    });
                }
            }
        }

        public MapType SelectedMapType
        {
            get { return selectedMapType; }
            set
            {
                selectedMapType = value;
                button.Text = new MapTypeWrapper(value).ToString();
            }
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
            return type.ToString().Replace('_', ' ');
        }
    }
}
