using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SelvoRix
{
    public class SelectChannelZoneForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectChannelZoneForm()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectChannelZoneForm(TurboVUi.Zone[] zones)
            : this()
        {
            this.zones = zones;
            zoneList.Items.AddRange(
                zones
                    .Where(z => z.visible)
                    .OrderBy(z => z.name)
                    .ToArray());
            
            // If we don't select anything, select the first one by default so 
            // the other fields update.
            if (zoneList.SelectedItem == null && zoneList.Items.Count > 0)
            {
                zoneList.SelectedItem = zoneList.Items[0];
            }

            UpdateButtonState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void zoneList_SelectedIndexChanged(object sender, EventArgs e)
        {
            chanList.SelectedItem = null;
            chanList.Items.Clear();
            if (zoneList.SelectedItem != null)
            {
                TurboVUi.Zone z = zoneList.SelectedItem as TurboVUi.Zone;
                chanList.Items.AddRange(
                    z.channels
                        .Where(c => c.visible)
                        .OrderBy(c => c.name)
                        .ToArray());
            }
            UpdateButtonState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSelectedChanZone(ushort zoneId, ushort chanId)
        {
            // First set the zone
            TurboVUi.Zone zone = zones.Where(z => z.id == zoneId).SingleOrDefault();

            if (zone != null)
            {
                zoneList.SelectedItem = zone;

                // Now set the channel
                TurboVUi.Channel chan = zone.channels.Where(c => c.id == chanId).SingleOrDefault();
                if (chan != null)
                {
                    chanList.SelectedItem = chan;
                }
            }
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.zoneList = new KryptonComboBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.chanList = new KryptonListBox();
            this.kryptonLabel2 = new KryptonLabel();
            this.selectButton = new KryptonButton();
            this.kryptonPanel1 = new KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.zoneList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // zoneList
            // 
            this.zoneList.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.zoneList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.zoneList.DropDownWidth = 255;
            this.zoneList.Location = new System.Drawing.Point(15, 41);
            this.zoneList.Name = "zoneList";
            this.zoneList.Size = new System.Drawing.Size(255, 21);
            this.zoneList.TabIndex = 1;
            this.zoneList.SelectedIndexChanged += new System.EventHandler(this.zoneList_SelectedIndexChanged);
            // 
            // chanLabel
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(15, 19);
            this.kryptonLabel1.Name = "chanLabel";
            this.kryptonLabel1.Size = new System.Drawing.Size(38, 20);
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "Zone:";
            // 
            // chanList
            // 
            this.chanList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.chanList.Location = new System.Drawing.Point(15, 105);
            this.chanList.Name = "chanList";
            this.chanList.Size = new System.Drawing.Size(255, 200);
            this.chanList.TabIndex = 3;
            this.chanList.SelectedIndexChanged += new System.EventHandler(this.chanList_SelectedIndexChanged);
            // 
            // zoneLabel
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(15, 79);
            this.kryptonLabel2.Name = "zoneLabel";
            this.kryptonLabel2.Size = new System.Drawing.Size(60, 20);
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 2;
            this.kryptonLabel2.Values.Text = "Channel: ";
            // 
            // selectButton
            // 
            this.selectButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom));
            this.selectButton.Location = new System.Drawing.Point(88, 319);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(110, 25);
            this.selectButton.TabIndex = 4;
            this.selectButton.Values.Text = "Select";
            this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this.selectButton);
            this.kryptonPanel1.Controls.Add(this.zoneList);
            this.kryptonPanel1.Controls.Add(this.chanList);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(284, 358);
            this.kryptonPanel1.TabIndex = 5;
            // 
            // SelectChannelZoneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 358);
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "SelectChannelZoneForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zone/Channel Selection";
            ((System.ComponentModel.ISupportInitialize)(this.zoneList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateButtonState()
        {
            selectButton.Enabled = (zoneList.SelectedItem != null && chanList.SelectedItem != null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void selectButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chanList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonState();
        }

        public ushort SelectedZone
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (zoneList.SelectedItem != null)
                    return ((TurboVUi.Zone)zoneList.SelectedItem).id;
            
                return 0;
            }
        }

        public ushort SelectedChannel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (chanList.SelectedItem != null)
                    return ((TurboVUi.Channel)chanList.SelectedItem).id;
                return 0;
            }
        }

        private TurboVUi.Zone[] zones;
        private KryptonComboBox zoneList;
        private KryptonLabel kryptonLabel1;
        private KryptonListBox chanList;
        private KryptonLabel kryptonLabel2;
        private KryptonButton selectButton;
        private KryptonPanel kryptonPanel1;
    }
}
