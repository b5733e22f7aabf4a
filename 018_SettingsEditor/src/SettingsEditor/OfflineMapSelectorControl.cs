/*
 * A user control for choosing which map types to export for offline use and for framing the map
 * area to export. A checked list holds the export types. Above it, a preset button, a map-type
 * button and zoom buttons steer the embedded map. OK and Cancel are reported to the host through
 * OnDialogButtonPressed. After OK, the host can read MapTypes, MapPosition, MapZoom and MapView.
 * The constructor must build the controls before it fills the list, centres the map and applies
 * Settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using GPSDisplay.MapGUI;
using GMap.NET;

using SelvoRix;
using SettingsEditor.Properties;
using GPSDisplay;
using GPSHandler;

namespace SettingsEditor
{
    public class OfflineMapSelectorControl : UserControl
    {
        /// <summary>
        /// Backing field for Settings; null leaves both selector buttons empty.
        /// </summary>
        private SelvoRix.GPSFileSettings settings = null;

        private IContainer components = null;
        private MapTypeDropButton btnMapType;
        private ViewPresetButton btnViewPreset;
        private GPSMapControl mapControl;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private KryptonButton btnZoomIn;
        private KryptonButton btnZoomOut;
        private KryptonPanel kryptonPanel1;
        private KryptonSplitContainer splitContainer;
        private KryptonCheckedListBox lstMapType;
        private KryptonLabel kryptonLabel1;

        public event DialogButtonPressed OnDialogButtonPressed;

        public SelvoRix.GPSFileSettings Settings
        {
            get { return settings; }
            // A non-null value loads its presets and selects the first one if any exist. It limits
            // the map-type button to TaxoNavTMC and wires both buttons to the map. Null clears
            // both buttons instead.
            set
            {
                settings = value;

                if (settings != null)
                {
                    SelvoRix.GPSViewPreset[] presets = settings.PresetsCopy.ToArray();
                    btnViewPreset.Presets = presets;
                    if (presets.Length > 0)
                    {
                        btnViewPreset.SelectedPreset = presets[0];
                    }
                    btnMapType.MapTypes = new MapType[] { MapType.TaxoNavTMC };

                    // The handler is attached before SelectedMapType is assigned, so any selection
                    // event raised by that assignment can reach btnMapType_OnMapTypeSelected.
                    btnMapType.OnMapTypeSelected += new MapTypeSelected(btnMapType_OnMapTypeSelected);
                    btnMapType.SelectedMapType = MapType.TaxoNavTMC;

                    btnViewPreset.OnPresetSelected += new PresetSelected(btnViewPreset_OnPresetSelected);
                }
                else
                {
                    btnViewPreset.Presets = new GPSViewPreset[0];
                    btnMapType.MapTypes = new MapType[0];
                }
            }
        }

        /// <summary>
        /// Chains with null, so the control starts with no presets and no map types on the buttons.
        /// </summary>
        public OfflineMapSelectorControl() : this((SelvoRix.GPSFileSettings)null) {}

        public OfflineMapSelectorControl(SelvoRix.GPSFileSettings settings)
        {
            // Must run first, because every later line uses controls it creates.
            InitializeComponent();

            loadMapTypes();

            PointF center = Constants.CENTER_OF_USA;
            // PointLatLng takes latitude then longitude, so the constant's X is used as latitude
            // and Y as longitude.
            this.mapControl.Position = new PointLatLng(center.X, center.Y);
            this.mapControl.Zoom = 4;

            // Applied last, because the setter writes to buttons created by InitializeComponent.
            this.Settings = settings;
        }

        /// <summary>
        /// Fills the checked list with wrapped map types and checks the first TaxoNavTMC entry
        /// only; the break stops after that match.
        /// </summary>
        private void loadMapTypes()
        {
            lstMapType.Items.Clear();
            lstMapType.Items.Add(new MapTypeWrapper(MapType.TaxoNavTMC));
            lstMapType.Items.Add(new MapTypeWrapper(MapType.TaxoNavTMC));

            for (int i = 0; i < lstMapType.Items.Count; i++)
            {
                if (((MapTypeWrapper)lstMapType.Items[i]).type == MapType.TaxoNavTMC)
                {
                    lstMapType.SetItemChecked(i, true);
                    break;
                }
            }
        }

        public PointLatLng MapPosition
        {
            get { return mapControl.Position; }
        }

        public MapType[] MapTypes
        {
            // Returns checked types in list order; with nothing checked it returns an empty array,
            // which btnOK_Click rejects.
            get { 
                List<MapType> lstMapTypes = new List<MapType>();
                for (int i = 0; i < lstMapType.Items.Count; i++)
                {
                    if (lstMapType.GetItemChecked(i))
                    {
                        MapTypeWrapper wrap = (MapTypeWrapper)lstMapType.Items[i];
                        lstMapTypes.Add(wrap.type);
                    }
                }
                return lstMapTypes.ToArray(); 
            }
            // Clears every check, then checks each item whose type appears in value; types absent
            // from the list are ignored, and a null value throws at the foreach.
            set {
                for (int i = 0; i < lstMapType.Items.Count; i++)
                {
                    lstMapType.SetItemChecked(i, false);
                }
                foreach (MapType type in value)
                {
                    for (int i = 0; i < lstMapType.Items.Count; i++)
                    {
                        if (((MapTypeWrapper)lstMapType.Items[i]).type == type)
                        {
                            lstMapType.SetItemChecked(i, true);
                        }
                    }
                }
            }
        }

        public double MapZoom
        {
            get { return mapControl.Zoom; }
        }

        /// <summary>
        /// Visible area of the map as a latitude/longitude rectangle.
        /// </summary>
        public RectLatLng MapView
        {
            get { return mapControl.Map.ViewArea; }
        }

        /// <summary>
        /// Moves the map to the preset's centre and zoom.
        /// </summary>
        void btnViewPreset_OnPresetSelected(ViewItem preset)
        {
            PointLatLng center = new PointLatLng(preset.Lat, preset.Lng);
            mapControl.Position = center;
            mapControl.Zoom = preset.Zoom;
        }

        void btnMapType_OnMapTypeSelected(MapType mapType)
        {
            mapControl.MapProvider = MapTypeUtil.GetMapProviderFor(mapType);
        }

        /// <summary>
        /// With no type checked, shows an error and raises no event; otherwise reports OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (MapTypes.Length == 0)
            {
                KryptonMessageBox.Show(this, "Must select at least one map type for offline map.", "Offline Map Type", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Skips raising when the host has no subscriber.
                if (OnDialogButtonPressed != null)
                {
                    OnDialogButtonPressed(DialogButton.OK);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OnDialogButtonPressed != null)
            {
                OnDialogButtonPressed(DialogButton.CANCEL);
            }
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            mapControl.ZoomIn();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            mapControl.ZoomOut();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a panel that fills the control. The buttons run across the top, and a split
        /// container below holds the type list on the left (192 pixels) and the map on the right.
        /// The map starts at zoom 2 within 2–20, and the constructor then changes it to 4.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OfflineMapSelectorControl));
            this.btnViewPreset = new ViewPresetButton();
            this.btnMapType = new MapTypeDropButton();
            this.mapControl = new GPSMapControl();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.btnZoomIn = new KryptonButton();
            this.btnZoomOut = new KryptonButton();
            this.kryptonPanel1 = new KryptonPanel();
            this.splitContainer = new KryptonSplitContainer();
            this.lstMapType = new KryptonCheckedListBox();
            this.kryptonLabel1 = new KryptonLabel();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnViewPreset
            // 
            this.btnViewPreset.BackColor = Color.Transparent;
            this.btnViewPreset.Location = new Point(118, 3);
            this.btnViewPreset.Name = "btnViewPreset";
            this.btnViewPreset.Presets = new GPSViewPreset[0];
            this.btnViewPreset.SelectedPreset = null;
            this.btnViewPreset.Size = new Size(136, 71);
            this.btnViewPreset.TabIndex = 1;
            // 
            // btnMapType
            // 
            this.btnMapType.BackColor = Color.Transparent;
            this.btnMapType.Location = new Point(3, 3);
            this.btnMapType.MapTypes = new MapType[0];
            this.btnMapType.Name = "btnMapType";
            this.btnMapType.SelectedMapType = MapType.Google_Map;
            this.btnMapType.Size = new Size(109, 69);
            this.btnMapType.TabIndex = 0;
            // 
            // mapControl
            // 
            this.mapControl.BorderStyle = BorderStyle.FixedSingle;
            this.mapControl.Dock = DockStyle.Fill;
            this.mapControl.GPSHistoryEventMarker = ((Image)(resources.GetObject("mapControl.GPSHistoryEventMarker")));
            this.mapControl.Location = new Point(0, 0);
            this.mapControl.MapType = MapType.Google_Map;
            this.mapControl.Mode = AccessMode.ServerAndCache;
            this.mapControl.Name = "mapControl";
            this.mapControl.ShowLastUpdated = false;
            this.mapControl.ShowStatusToolbar = false;
            this.mapControl.Size = new Size(255, 139);
            this.mapControl.TabIndex = 2;
            this.mapControl.ToolTipMarker = null;
            this.mapControl.Zoom = 2D;
            this.mapControl.ZoomMax = 20;
            this.mapControl.ZoomMin = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new Point(269, 223);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnOK.StateCommon.Border.Rounding = 3;
            this.btnOK.TabIndex = 3;
            this.btnOK.Values.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.Location = new Point(365, 223);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnCancel.StateCommon.Border.Rounding = 3;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Location = new Point(260, 3);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new Size(90, 71);
            this.btnZoomIn.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnZoomIn.StateCommon.Border.Rounding = 3;
            this.btnZoomIn.StateCommon.Content.Image.ImageV = PaletteRelativeAlign.Near;
            this.btnZoomIn.StateCommon.Content.Image.Transparency = 1F;
            this.btnZoomIn.TabIndex = 3;
            this.btnZoomIn.Values.Image = Resources.zoom_in_small;
            this.btnZoomIn.Values.Text = "Zoom In";
            this.btnZoomIn.Click += new EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Location = new Point(356, 3);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new Size(90, 71);
            this.btnZoomOut.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnZoomOut.StateCommon.Border.Rounding = 3;
            this.btnZoomOut.StateCommon.Content.Image.ImageV = PaletteRelativeAlign.Near;
            this.btnZoomOut.StateCommon.Content.Image.Transparency = 1F;
            this.btnZoomOut.TabIndex = 3;
            this.btnZoomOut.Values.Image = Resources.zoom_out_small;
            this.btnZoomOut.Values.Text = "Zoom Out";
            this.btnZoomOut.Click += new EventHandler(this.btnZoomOut_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.splitContainer);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.btnZoomOut);
            this.kryptonPanel1.Controls.Add(this.btnMapType);
            this.kryptonPanel1.Controls.Add(this.btnZoomIn);
            this.kryptonPanel1.Controls.Add(this.btnViewPreset);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new Size(458, 253);
            this.kryptonPanel1.TabIndex = 4;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.splitContainer.Cursor = Cursors.Default;
            this.splitContainer.Location = new Point(3, 78);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.kryptonLabel1);
            this.splitContainer.Panel1.Controls.Add(this.lstMapType);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.mapControl);
            this.splitContainer.Size = new Size(452, 139);
            this.splitContainer.SplitterDistance = 192;
            this.splitContainer.TabIndex = 5;
            // 
            // lstMapType
            // 
            this.lstMapType.CheckOnClick = true;
            this.lstMapType.Dock = DockStyle.Fill;
            this.lstMapType.Location = new Point(0, 0);
            this.lstMapType.Name = "lstMapType";
            this.lstMapType.Size = new Size(192, 139);
            this.lstMapType.TabIndex = 4;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Dock = DockStyle.Top;
            this.kryptonLabel1.Location = new Point(0, 0);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new Size(192, 20);
            this.kryptonLabel1.TabIndex = 5;
            this.kryptonLabel1.Values.Text = "Map Export Types:";
            // 
            // OfflineMapSelectorControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "OfflineMapSelectorControl";
            this.Size = new Size(458, 253);
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
