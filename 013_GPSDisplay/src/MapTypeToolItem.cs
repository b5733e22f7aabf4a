/*
 * Builds a context menu entry for one map type that, when clicked, switches the given map control
 * to that type's map provider.
 */
using System;
using GMap.NET.WindowsForms;

namespace GPSDisplay
{
    public class MapTypeToolItem : ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem
    {
        public SelvoRix.MapType mapType;
        private GMapControl gpsControl;

        public MapTypeToolItem(SelvoRix.MapType mapType, GMapControl gpsControl)
        {
            this.gpsControl = gpsControl;
            this.mapType = mapType;
            string s = mapType.ToString();

            // Underscores become spaces, so a value named X_Y is labelled X Y.
            s = s.Replace("_", " ");
            this.Text = s;
            Click += new EventHandler(MapTypeToolItem_Click);
        }

        protected virtual void MapTypeToolItem_Click(object sender, EventArgs e)
        {
            // The provider is looked up again on every click instead of once at construction.
            gpsControl.MapProvider = SelvoRix.MapTypeUtil.GetMapProviderFor(mapType);
        }

    }
}
