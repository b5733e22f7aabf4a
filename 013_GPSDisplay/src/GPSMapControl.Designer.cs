namespace GPSDisplay
{
    partial class GPSMapControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The blinks and the parcel updates run on timers of their own, which stop with
                // the control however it is disposed.
                animationGroup.Dispose();
                parcelAndAddressUpdater?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.map = new GMap.NET.WindowsForms.GMapControl();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.rightclickPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gpsSubscriberStatus = new GPSSubscriberStatusCtrl();
            this.statusToolbarTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // map
            // 
            this.map.Bearing = 0F;
            this.map.CanDragMap = true;
            this.map.Dock = System.Windows.Forms.DockStyle.Fill;
            this.map.EmptyTileColor = System.Drawing.Color.Navy;
            this.map.FillEmptyTiles = true;
            this.map.GrayScaleMode = false;
            this.map.LevelsKeepInMemmory = 5;
            this.map.Location = new System.Drawing.Point(0, 0);
            this.map.MarkersEnabled = true;
            this.map.MaxZoom = 2;
            this.map.MinZoom = 2;
            this.map.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionAndCenter;
            this.map.Name = "map";
            this.map.NegativeMode = false;
            this.map.PolygonsEnabled = true;
            this.map.RetryLoadTile = 0;
            this.map.RoutesEnabled = true;
            this.map.SelectedAreaFillColor = System.Drawing.Color.FromArgb(33, 65, 105, 225);
            this.map.ShowTileGridLines = false;
            this.map.Size = new System.Drawing.Size(818, 369);
            this.map.TabIndex = 0;
            this.map.Zoom = 0D;
            // 
            // rightclickPopup
            // 
            this.rightclickPopup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rightclickPopup.Name = "userSelectionPopup";
            this.rightclickPopup.Size = new System.Drawing.Size(61, 4);
            // 
            // gpsSubscriberStatus
            // 
            this.gpsSubscriberStatus.AddressText = "";
            this.gpsSubscriberStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gpsSubscriberStatus.LatLngText = "";
            this.gpsSubscriberStatus.Location = new System.Drawing.Point(0, 369);
            this.gpsSubscriberStatus.Name = "gpsSubscriberStatus";
            this.gpsSubscriberStatus.NameText = "";
            this.gpsSubscriberStatus.Size = new System.Drawing.Size(818, 73);
            this.gpsSubscriberStatus.StatusText = "";
            this.gpsSubscriberStatus.TabIndex = 2;
            this.gpsSubscriberStatus.UpdatedTimeText = "";
            // 
            // statusToolbarTimer
            // 
            this.statusToolbarTimer.Enabled = true;
            this.statusToolbarTimer.Interval = 1000;
            this.statusToolbarTimer.Tick += new System.EventHandler(this.statusToolbarTimer_Tick);
            // 
            // GPSMapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.map);
            this.Controls.Add(this.gpsSubscriberStatus);
            this.DoubleBuffered = true;
            this.Name = "GPSMapControl";
            this.Size = new System.Drawing.Size(818, 442);
            this.ResumeLayout(false);
        }

        private GMap.NET.WindowsForms.GMapControl map;
        private System.Windows.Forms.ToolTip tooltip;
        private System.Windows.Forms.ContextMenuStrip rightclickPopup;
        private GPSSubscriberStatusCtrl gpsSubscriberStatus;
        private System.Windows.Forms.Timer statusToolbarTimer;
    }
}
