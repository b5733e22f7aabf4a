namespace SelvoRix {
	partial class GroupSelectorForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupSelectorForm));
			this.kryptonButton1 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.groupComboBox = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.tabNameTextBox = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.flashMissedCalls = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.groupComboBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonButton1
			// 
			this.kryptonButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
			this.kryptonButton1.Location = new System.Drawing.Point(182, 119);
			this.kryptonButton1.Name = "kryptonButton1";
			this.kryptonButton1.OverrideDefault.Content.Image.Transparency = -1F;
			this.kryptonButton1.OverrideFocus.Content.Image.Transparency = -1F;
			this.kryptonButton1.Size = new System.Drawing.Size(90, 25);
			this.kryptonButton1.StateCommon.Content.Image.Transparency = -1F;
			this.kryptonButton1.StateDisabled.Content.Image.Transparency = -1F;
			this.kryptonButton1.StateNormal.Content.Image.Transparency = -1F;
			this.kryptonButton1.StatePressed.Content.Image.Transparency = -1F;
			this.kryptonButton1.StateTracking.Content.Image.Transparency = -1F;
			this.kryptonButton1.TabIndex = 2;
			this.kryptonButton1.Values.Text = "Done";
			this.kryptonButton1.Click += new System.EventHandler(this.kryptonButton1_Click);
			// 
			// kryptonLabel1
			// 
			this.kryptonLabel1.Location = new System.Drawing.Point(3, 41);
			this.kryptonLabel1.Name = "kryptonLabel1";
			this.kryptonLabel1.Size = new System.Drawing.Size(127, 20);
			this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
			this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
			this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
			this.kryptonLabel1.TabIndex = 3;
			this.kryptonLabel1.Values.Text = "Select Contact Group:";
			// 
			// groupComboBox
			// 
			this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.groupComboBox.DropDownWidth = 213;
			this.groupComboBox.Location = new System.Drawing.Point(128, 41);
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(144, 21);
			this.groupComboBox.StateCommon.Item.Content.Image.Transparency = -1F;
			this.groupComboBox.StateDisabled.Item.Content.Image.Transparency = -1F;
			this.groupComboBox.StateNormal.Item.Content.Image.Transparency = -1F;
			this.groupComboBox.StateTracking.Item.Content.Image.Transparency = -1F;
			this.groupComboBox.TabIndex = 4;
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.flashMissedCalls);
			this.kryptonPanel1.Controls.Add(this.tabNameTextBox);
			this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
			this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
			this.kryptonPanel1.Controls.Add(this.groupComboBox);
			this.kryptonPanel1.Controls.Add(this.kryptonButton1);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(281, 156);
			this.kryptonPanel1.TabIndex = 5;
			// 
			// tabNameTextBox
			// 
			this.tabNameTextBox.CueBannerText = "";
			this.tabNameTextBox.Location = new System.Drawing.Point(128, 12);
			this.tabNameTextBox.Name = "tabNameTextBox";
			this.tabNameTextBox.Size = new System.Drawing.Size(144, 23);
			this.tabNameTextBox.TabIndex = 6;
			// 
			// kryptonLabel2
			// 
			this.kryptonLabel2.Location = new System.Drawing.Point(3, 12);
			this.kryptonLabel2.Name = "kryptonLabel2";
			this.kryptonLabel2.Size = new System.Drawing.Size(57, 20);
			this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
			this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
			this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
			this.kryptonLabel2.TabIndex = 5;
			this.kryptonLabel2.Values.Text = "Tab Name:";
			// 
			// flashMissedCalls
			// 
			this.flashMissedCalls.Checked = true;
			this.flashMissedCalls.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flashMissedCalls.Location = new System.Drawing.Point(128, 77);
			this.flashMissedCalls.Name = "flashMissedCalls";
			this.flashMissedCalls.Size = new System.Drawing.Size(119, 20);
			this.flashMissedCalls.TabIndex = 7;
			this.flashMissedCalls.Values.Text = "Alert On Missed Call";
			// 
			// GroupSelectorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(281, 156);
			this.Controls.Add(this.kryptonPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GroupSelectorForm";
			this.Text = "Select Contact Group";
			((System.ComponentModel.ISupportInitialize)(this.groupComboBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.ResumeLayout(false);

			
		}

		#endregion

		private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton1;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox groupComboBox;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox tabNameTextBox;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
		private ComponentFactory.Krypton.Toolkit.KryptonCheckBox flashMissedCalls;
	}
}
