using GPSDisplay;
namespace SettingsEditor.UserControls
{
    partial class ImageOverlayEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageOverlayEditor));
            this.btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnViewPreset = new ViewPresetButton();
            this.btnMapType = new MapTypeDropButton();
            this.map = new GPSMapControl();
            this.spnOpacity = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(4, 32);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnBrowse, "Select image to overlay");
            this.btnBrowse.Values.Text = "Browse...";
            // 
            // btnViewPreset
            // 
            this.btnViewPreset.BackColor = System.Drawing.Color.Transparent;
            this.btnViewPreset.Location = new System.Drawing.Point(341, 3);
            this.btnViewPreset.Name = "btnViewPreset";
            this.btnViewPreset.Presets = new SelvoRix.GPSViewPreset[0];
            this.btnViewPreset.SelectedPreset = null;
            this.btnViewPreset.Size = new System.Drawing.Size(111, 69);
            this.btnViewPreset.TabIndex = 7;
            // 
            // btnMapType
            // 
            this.btnMapType.BackColor = System.Drawing.Color.Transparent;
            this.btnMapType.Location = new System.Drawing.Point(226, 3);
            this.btnMapType.MapTypes = new SelvoRix.MapType[0];
            this.btnMapType.Name = "btnMapType";
            this.btnMapType.SelectedMapType = SelvoRix.MapType.Google_Hybrid;
            this.btnMapType.Size = new System.Drawing.Size(109, 69);
            this.btnMapType.TabIndex = 6;
            // 
            // map
            // 
            this.map.Dock = System.Windows.Forms.DockStyle.Fill;
            this.map.GPSHistoryEventMarker = ((System.Drawing.Image)(resources.GetObject("map.GPSHistoryEventMarker")));
            this.map.Location = new System.Drawing.Point(0, 80);
            this.map.MapType = SelvoRix.MapType.Google_Hybrid;
            this.map.Mode = GMap.NET.AccessMode.ServerAndCache;
            this.map.Name = "map";
            this.map.ShowStatusToolbar = true;
            this.map.Size = new System.Drawing.Size(658, 362);
            this.map.TabIndex = 5;
            this.map.ToolTipMarker = null;
            this.map.Zoom = 10;
            this.map.ZoomMax = 20;
            this.map.ZoomMin = 0;
            // 
            // spnOpacity
            // 
            this.spnOpacity.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spnOpacity.Location = new System.Drawing.Point(100, 32);
            this.spnOpacity.Name = "spnOpacity";
            this.spnOpacity.Size = new System.Drawing.Size(120, 24);
            this.spnOpacity.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnOpacity.StateCommon.Border.Rounding = 3;
            this.spnOpacity.TabIndex = 10;
            this.toolTip1.SetToolTip(this.spnOpacity, "Transparency of image");
            this.spnOpacity.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spnOpacity.ValueChanged += new System.EventHandler(this.spnOpacity_ValueChanged);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(100, 3);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(85, 20);
            this.kryptonLabel2.TabIndex = 11;
            this.kryptonLabel2.Values.Text = "Transparency:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.kryptonLabel1);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.kryptonLabel2);
            this.panel1.Controls.Add(this.btnMapType);
            this.panel1.Controls.Add(this.spnOpacity);
            this.panel1.Controls.Add(this.btnViewPreset);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(658, 80);
            this.panel1.TabIndex = 12;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(458, 15);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(89, 20);
            this.kryptonLabel1.TabIndex = 15;
            this.kryptonLabel1.Values.Text = "Display Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(458, 35);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(173, 22);
            this.txtName.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.txtName.StateCommon.Border.Rounding = 3;
            this.txtName.TabIndex = 13;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // ImageOverlayEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.map);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Name = "ImageOverlayEditor";
            this.Size = new System.Drawing.Size(658, 442);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private ViewPresetButton btnViewPreset;
        private MapTypeDropButton btnMapType;
        private GPSMapControl map;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnOpacity;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
    }
}
