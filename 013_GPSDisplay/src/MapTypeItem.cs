/*
 * Wraps a map type in a Krypton context menu item whose label is the type's name with underscores
 * turned into spaces.
 */
using SelvoRix;

namespace GPSDisplay
{
    class MapTypeItem : ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem
    {
        public MapType MapType { get; set; }

        public MapTypeItem(MapType mapType)
        {
            MapType = mapType;
            Text = ToString();
        }

        public override string ToString()
        {
            return MapType.ToString().Replace('_', ' ');
        }
    }
}
