/*
 * Wraps a GPSMapControl under a tool strip with two drop-down buttons, and passes its dispatch,
 * quick-report and map-type properties straight through to that map. Assigning MapTypes or
 * ViewPresets rebuilds the matching drop-down, and each item's click either sets the map type or
 * sends the map to a preset. The lists are held by reference, so changing them after assignment
 * leaves the menus unchanged until they are assigned again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MultiLanguageSupportLib;
using SelvoRix;

namespace GPSDisplay
{
    /// <summary>
    /// A GPSMapControl under a tool bar that picks the map type from MapTypes and goes to one of
    /// the ViewPresets.
    /// </summary>
    public class FullGPSControl : UserControl
    {
        private readonly ToolStripDropDownButton btnMapType;
        private readonly ToolStripDropDownButton btnViewPresets;
        private List<MapType> mapTypes = new List<MapType>();
        private List<GPSViewPreset> viewPresets = new List<GPSViewPreset>();

        public FullGPSControl()
        {
            Map = new GPSMapControl { Dock = DockStyle.Fill, Name = "map" };
            btnMapType = new ToolStripDropDownButton(TranslationTable.Translate("Map Type"));
            btnViewPresets = new ToolStripDropDownButton(TranslationTable.Translate("View Presets"));
            ToolStrip toolStrip = new ToolStrip(btnMapType, btnViewPresets) { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            // The map is added before the tool strip, so the strip is laid out first and takes the
            // top edge, and the map fills what is left.
            Controls.Add(Map);
            Controls.Add(toolStrip);
        }

        public GPSMapControl Map { get; private set; }

        public IDispatchControl DispatchController
        {
            get { return Map.DispatchController; }
            set { Map.DispatchController = value; }
        }

        public bool ShowQuickReports
        {
            get { return Map.ShowQuickReports; }
            set { Map.ShowQuickReports = value; }
        }

        public MapType SelectedMapType
        {
            get { return Map.MapType; }
            set { Map.MapType = value; }
        }

        public List<MapType> MapTypes
        {
            get { return mapTypes; }
            set
            {
                mapTypes = value;
                btnMapType.DropDownItems.Clear();
                foreach (MapType type in value)
                {
                    // Each click handler captures this item's own value.
                    MapType item = type;
                    // Underscores in the enum name show as spaces in the menu text.
                    btnMapType.DropDownItems.Add(type.ToString().Replace('_', ' '), null, (s, e) => SelectedMapType = item);
                }
            }
        }

        public List<GPSViewPreset> ViewPresets
        {
            get { return viewPresets; }
            set
            {
                viewPresets = value;
                btnViewPresets.DropDownItems.Clear();
                foreach (GPSViewPreset preset in value)
                {
                    GPSViewPreset item = preset;
                    btnViewPresets.DropDownItems.Add(preset.presetName, null, (s, e) => Map.GoToPreset(item));
                }
                // The presets button is hidden when the list is empty, while the map-type button
                // stays visible even with no types.
                btnViewPresets.Visible = value.Count > 0;
            }
        }
    }
}
