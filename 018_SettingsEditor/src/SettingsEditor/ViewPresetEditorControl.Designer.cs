namespace SettingsEditor
{
	partial class ViewPresetEditorControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewPresetEditorControl));
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.btnMapTypes = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
			this.mapTypeContext = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
			this.btnZoomOut = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnZoomIn = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.mapControl = new GPSDisplay.GPSMapControl();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.btnMapTypes);
			this.kryptonPanel1.Controls.Add(this.btnZoomOut);
			this.kryptonPanel1.Controls.Add(this.btnZoomIn);
			this.kryptonPanel1.Controls.Add(this.mapControl);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(324, 193);
			this.kryptonPanel1.TabIndex = 4;
			// 
			// btnMapTypes
			// 
			this.btnMapTypes.DropDownPosition = ComponentFactory.Krypton.Toolkit.VisualOrientation.Bottom;
			this.btnMapTypes.KryptonContextMenu = this.mapTypeContext;
			this.btnMapTypes.Location = new System.Drawing.Point(9, 10);
			this.btnMapTypes.Name = "btnMapTypes";
			this.btnMapTypes.Size = new System.Drawing.Size(135, 58);
			this.btnMapTypes.Splitter = false;
			this.btnMapTypes.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
			this.btnMapTypes.StateCommon.Border.Rounding = 3;
			this.btnMapTypes.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
			this.btnMapTypes.TabIndex = 5;
			this.btnMapTypes.Values.Image = global::SettingsEditor.Properties.Resources.small_map;
			this.btnMapTypes.Values.Text = "Map Types";
			this.btnMapTypes.Click += new System.EventHandler(this.btnMapTypes_Click);
			// 
			// btnZoomOut
			// 
			this.btnZoomOut.Location = new System.Drawing.Point(231, 10);
			this.btnZoomOut.Name = "btnZoomOut";
			this.btnZoomOut.Size = new System.Drawing.Size(75, 58);
			this.btnZoomOut.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.CenterMiddle;
			this.btnZoomOut.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
			this.btnZoomOut.StateCommon.Border.Rounding = 3;
			this.btnZoomOut.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnZoomOut, "Zoom out");
			this.btnZoomOut.Values.Image = global::SettingsEditor.Properties.Resources.zoom_out;
			this.btnZoomOut.Values.Text = "";
			this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
			// 
			// btnZoomIn
			// 
			this.btnZoomIn.Location = new System.Drawing.Point(150, 10);
			this.btnZoomIn.Name = "btnZoomIn";
			this.btnZoomIn.Size = new System.Drawing.Size(75, 58);
			this.btnZoomIn.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.CenterMiddle;
			this.btnZoomIn.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
			this.btnZoomIn.StateCommon.Border.Rounding = 3;
			this.btnZoomIn.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnZoomIn, "Zoom in");
			this.btnZoomIn.Values.Image = global::SettingsEditor.Properties.Resources.zoom_in;
			this.btnZoomIn.Values.Text = "";
			this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
			// 
			// mapControl
			// 
			this.mapControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mapControl.GPSHistoryEventMarker = ((System.Drawing.Image)(resources.GetObject("mapControl.GPSHistoryEventMarker")));
			this.mapControl.Location = new System.Drawing.Point(9, 74);
			this.mapControl.MapType = SelvoRix.MapType.OpenStreet_Map;
			this.mapControl.Mode = GMap.NET.AccessMode.ServerAndCache;
			this.mapControl.Name = "mapControl";
			this.mapControl.ShowStatusToolbar = false;
			this.mapControl.Size = new System.Drawing.Size(307, 110);
			this.mapControl.TabIndex = 1;
			this.mapControl.ToolTipMarker = null;
			this.mapControl.Zoom = 2D;
			this.mapControl.ZoomMax = 20;
			this.mapControl.ZoomMin = 2;
			// 
			// ViewPresetEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.kryptonPanel1);
			this.DoubleBuffered = true;
			this.Name = "ViewPresetEditorControl";
			this.Size = new System.Drawing.Size(324, 193);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private GPSDisplay.GPSMapControl mapControl;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnZoomIn;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnZoomOut;
		private System.Windows.Forms.ToolTip toolTip1;
		private ComponentFactory.Krypton.Toolkit.KryptonDropButton btnMapTypes;
		private ComponentFactory.Krypton.Toolkit.KryptonContextMenu mapTypeContext;
	}
}
