namespace SelvoRix.HistoryDockingPanel
{
    partial class VolumeInfoForm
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
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel8 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.intercomVol = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.resVol = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.selVol = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.unselVol = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.speaker = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.device = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.source = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel9 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.totalVol = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.resName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.selDesc = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.unselDesc = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.totalVolDesc = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.tableLayoutPanel1);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(692, 406);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.speaker, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.device, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.source, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel6, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.resVol, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.resName, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel7, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.selVol, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.selDesc, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel8, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.unselVol, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.unselDesc, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel5, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.intercomVol, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel9, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.totalVol, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.totalVolDesc, 2, 9);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(692, 406);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel1.Location = new System.Drawing.Point(65, 8);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(82, 20);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel2.Location = new System.Drawing.Point(59, 45);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(88, 20);
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 0;
            this.kryptonLabel2.Values.Text = "";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel3.Location = new System.Drawing.Point(52, 82);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(95, 20);
            this.kryptonLabel3.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel3.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel3.TabIndex = 0;
            this.kryptonLabel3.Values.Text = "";
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel5.Enabled = false;
            this.kryptonLabel5.Location = new System.Drawing.Point(44, 267);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(103, 20);
            this.kryptonLabel5.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel5.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel5.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel5.TabIndex = 0;
            this.kryptonLabel5.Values.Text = "";
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel6.Enabled = false;
            this.kryptonLabel6.Location = new System.Drawing.Point(12, 156);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(135, 20);
            this.kryptonLabel6.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel6.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel6.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel6.TabIndex = 0;
            this.kryptonLabel6.Values.Text = "";
            // 
            // kryptonLabel7
            // 
            this.kryptonLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel7.Enabled = false;
            this.kryptonLabel7.Location = new System.Drawing.Point(60, 193);
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Size = new System.Drawing.Size(87, 20);
            this.kryptonLabel7.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel7.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel7.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel7.TabIndex = 0;
            this.kryptonLabel7.Values.Text = "";
            // 
            // kryptonLabel8
            // 
            this.kryptonLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel8.Enabled = false;
            this.kryptonLabel8.Location = new System.Drawing.Point(46, 230);
            this.kryptonLabel8.Name = "kryptonLabel8";
            this.kryptonLabel8.Size = new System.Drawing.Size(101, 20);
            this.kryptonLabel8.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel8.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel8.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel8.TabIndex = 0;
            this.kryptonLabel8.Values.Text = "";
            // 
            // intercomVol
            // 
            this.intercomVol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.intercomVol.Location = new System.Drawing.Point(153, 266);
            this.intercomVol.Name = "intercomVol";
            this.intercomVol.Size = new System.Drawing.Size(23, 23);
            this.intercomVol.StateCommon.Image.Transparency = -1F;
            this.intercomVol.StateCommon.ShortText.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.intercomVol.StateDisabled.Image.Transparency = -1F;
            this.intercomVol.StateNormal.Image.Transparency = -1F;
            this.intercomVol.TabIndex = 0;
            this.intercomVol.Values.Text = "";
            this.intercomVol.Visible = false;
            // 
            // resVol
            // 
            this.resVol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.resVol.Location = new System.Drawing.Point(153, 155);
            this.resVol.Name = "resVol";
            this.resVol.Size = new System.Drawing.Size(23, 23);
            this.resVol.StateCommon.Image.Transparency = -1F;
            this.resVol.StateCommon.ShortText.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.resVol.StateDisabled.Image.Transparency = -1F;
            this.resVol.StateNormal.Image.Transparency = -1F;
            this.resVol.TabIndex = 0;
            this.resVol.Values.Text = "";
            this.resVol.Visible = false;
            // 
            // selVol
            // 
            this.selVol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.selVol.Location = new System.Drawing.Point(153, 192);
            this.selVol.Name = "selVol";
            this.selVol.Size = new System.Drawing.Size(23, 23);
            this.selVol.StateCommon.Image.Transparency = -1F;
            this.selVol.StateCommon.ShortText.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.selVol.StateDisabled.Image.Transparency = -1F;
            this.selVol.StateNormal.Image.Transparency = -1F;
            this.selVol.TabIndex = 0;
            this.selVol.Values.Text = "";
            this.selVol.Visible = false;
            // 
            // unselVol
            // 
            this.unselVol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.unselVol.Location = new System.Drawing.Point(153, 229);
            this.unselVol.Name = "unselVol";
            this.unselVol.Size = new System.Drawing.Size(23, 23);
            this.unselVol.StateCommon.Image.Transparency = -1F;
            this.unselVol.StateCommon.ShortText.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.unselVol.StateDisabled.Image.Transparency = -1F;
            this.unselVol.StateNormal.Image.Transparency = -1F;
            this.unselVol.TabIndex = 0;
            this.unselVol.Values.Text = "";
            this.unselVol.Visible = false;
            // 
            // speaker
            // 
            this.speaker.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.speaker, 2);
            this.speaker.Location = new System.Drawing.Point(153, 82);
            this.speaker.Name = "speaker";
            this.speaker.Size = new System.Drawing.Size(20, 20);
            this.speaker.StateCommon.Image.Transparency = -1F;
            this.speaker.StateDisabled.Image.Transparency = -1F;
            this.speaker.StateNormal.Image.Transparency = -1F;
            this.speaker.TabIndex = 0;
            this.speaker.Values.Text = "";
            // 
            // device
            // 
            this.device.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.device, 2);
            this.device.Location = new System.Drawing.Point(153, 45);
            this.device.Name = "device";
            this.device.Size = new System.Drawing.Size(20, 20);
            this.device.StateCommon.Image.Transparency = -1F;
            this.device.StateDisabled.Image.Transparency = -1F;
            this.device.StateNormal.Image.Transparency = -1F;
            this.device.TabIndex = 0;
            this.device.Values.Text = "";
            // 
            // source
            // 
            this.source.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.source, 2);
            this.source.Location = new System.Drawing.Point(153, 8);
            this.source.Name = "source";
            this.source.Size = new System.Drawing.Size(20, 20);
            this.source.StateCommon.Image.Transparency = -1F;
            this.source.StateDisabled.Image.Transparency = -1F;
            this.source.StateNormal.Image.Transparency = -1F;
            this.source.TabIndex = 0;
            this.source.Values.Text = "";
            // 
            // kryptonLabel9
            // 
            this.kryptonLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel9.Location = new System.Drawing.Point(3, 341);
            this.kryptonLabel9.Name = "kryptonLabel9";
            this.kryptonLabel9.Size = new System.Drawing.Size(144, 20);
            this.kryptonLabel9.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel9.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel9.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel9.TabIndex = 0;
            this.kryptonLabel9.Values.Text = "";
            // 
            // totalVol
            // 
            this.totalVol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.totalVol.Location = new System.Drawing.Point(153, 340);
            this.totalVol.Name = "totalVol";
            this.totalVol.Size = new System.Drawing.Size(23, 23);
            this.totalVol.StateCommon.Image.Transparency = -1F;
            this.totalVol.StateCommon.ShortText.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.totalVol.StateDisabled.Image.Transparency = -1F;
            this.totalVol.StateNormal.Image.Transparency = -1F;
            this.totalVol.TabIndex = 0;
            this.totalVol.Values.Text = "";
            // 
            // resName
            // 
            this.resName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.resName.Location = new System.Drawing.Point(182, 156);
            this.resName.Name = "resName";
            this.resName.Size = new System.Drawing.Size(20, 20);
            this.resName.StateCommon.Image.Transparency = -1F;
            this.resName.StateDisabled.Image.Transparency = -1F;
            this.resName.StateNormal.Image.Transparency = -1F;
            this.resName.TabIndex = 0;
            this.resName.Values.Text = "";
            this.resName.Visible = false;
            // 
            // selDesc
            // 
            this.selDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.selDesc.Location = new System.Drawing.Point(182, 193);
            this.selDesc.Name = "selDesc";
            this.selDesc.Size = new System.Drawing.Size(20, 20);
            this.selDesc.StateCommon.Image.Transparency = -1F;
            this.selDesc.StateDisabled.Image.Transparency = -1F;
            this.selDesc.StateNormal.Image.Transparency = -1F;
            this.selDesc.TabIndex = 0;
            this.selDesc.Values.Text = "";
            this.selDesc.Visible = false;
            // 
            // unselDesc
            // 
            this.unselDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.unselDesc.Location = new System.Drawing.Point(182, 230);
            this.unselDesc.Name = "unselDesc";
            this.unselDesc.Size = new System.Drawing.Size(20, 20);
            this.unselDesc.StateCommon.Image.Transparency = -1F;
            this.unselDesc.StateDisabled.Image.Transparency = -1F;
            this.unselDesc.StateNormal.Image.Transparency = -1F;
            this.unselDesc.TabIndex = 0;
            this.unselDesc.Values.Text = "";
            this.unselDesc.Visible = false;
            // 
            // totalVolDesc
            // 
            this.totalVolDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.totalVolDesc.Location = new System.Drawing.Point(182, 341);
            this.totalVolDesc.Name = "totalVolDesc";
            this.totalVolDesc.Size = new System.Drawing.Size(20, 20);
            this.totalVolDesc.StateCommon.Image.Transparency = -1F;
            this.totalVolDesc.StateDisabled.Image.Transparency = -1F;
            this.totalVolDesc.StateNormal.Image.Transparency = -1F;
            this.totalVolDesc.TabIndex = 0;
            this.totalVolDesc.Values.Text = "";
            this.totalVolDesc.Visible = false;
            // 
            // VolumeInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 406);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VolumeInfoForm";
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel8;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel intercomVol;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel resVol;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel selVol;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel unselVol;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel speaker;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel device;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel source;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel9;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel totalVol;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel resName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel selDesc;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel unselDesc;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel totalVolDesc;
    }
}
