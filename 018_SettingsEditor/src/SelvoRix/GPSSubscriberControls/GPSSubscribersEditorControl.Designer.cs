using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace SelvoRix.GPSSubscriberControls {
    partial class GPSSubscribersEditorControl {
        private IContainer components;
        private KryptonButton btnAdd;
        private KryptonButton btnRemove;
        private KryptonListBox lstRanges;
        private KryptonButton btnEdit;
        private KryptonLabel lblLicenseStatus;
        private DataSet dataSet1;
        private ButtonSpecAny buttonSpecAny1;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GPSSubscribersEditorControl));
            this.btnAdd = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.lstRanges = new KryptonListBox();
            this.btnEdit = new KryptonButton();
            this.lblLicenseStatus = new KryptonLabel();
            this.dataSet1 = new DataSet();
            this.buttonSpecAny1 = new ButtonSpecAny();
            ((ISupportInitialize)this.dataSet1).BeginInit();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Location = new Point(16, 284);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(46, 29);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Values.Image = (Image)resources.GetObject("btnAdd.Values.Image");
            this.btnAdd.Values.Text = "";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRemove.Location = new Point(203, 284);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(46, 29);
            this.btnRemove.TabIndex = 0;
            this.btnRemove.Values.Image = (Image)resources.GetObject("btnRemove.Values.Image");
            this.btnRemove.Values.Text = "";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lstRanges
            // 
            this.lstRanges.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstRanges.ItemStyle = ButtonStyle.BreadCrumb;
            this.lstRanges.Location = new Point(16, 36);
            this.lstRanges.Name = "lstRanges";
            this.lstRanges.Size = new Size(233, 242);
            this.lstRanges.TabIndex = 1;
            this.lstRanges.SelectedIndexChanged += new System.EventHandler(this.lstRanges_SelectedIndexChanged);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = AnchorStyles.Bottom;
            this.btnEdit.Location = new Point(112, 284);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(46, 29);
            this.btnEdit.TabIndex = 0;
            this.btnEdit.Values.Image = (Image)resources.GetObject("btnEdit.Values.Image");
            this.btnEdit.Values.Text = "";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblLicenseStatus
            // 
            this.lblLicenseStatus.Location = new Point(16, 10);
            this.lblLicenseStatus.Name = "lblLicenseStatus";
            this.lblLicenseStatus.Size = new Size(99, 16);
            this.lblLicenseStatus.StateCommon.ShortText.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.lblLicenseStatus.TabIndex = 2;
            this.lblLicenseStatus.Values.Text = "0 ID's Remaining";
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            // 
            // buttonSpecAny1
            // 
            this.buttonSpecAny1.UniqueName = "0DE74B87746B447CFA871AF13067467F";
            // 
            // GPSSubscribersEditorControl
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.lblLicenseStatus);
            this.Controls.Add(this.lstRanges);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Name = "GPSSubscribersEditorControl";
            this.Size = new Size(265, 322);
            ((ISupportInitialize)this.dataSet1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
