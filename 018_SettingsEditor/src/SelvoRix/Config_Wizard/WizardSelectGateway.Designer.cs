namespace SelvoRix.Config_Wizard
{
	partial class WizardSelectGateway
	{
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
			this.selectedChansOption = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this.setChannelsOption = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this.assignedToUserOption = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this.allChannels = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this.devicesListBox = new SelvoRix.DevicesListBox();
			this.SuspendLayout();
			// 
			// selectedChansOption
			// 
			this.selectedChansOption.Location = new System.Drawing.Point(20, 45);
			this.selectedChansOption.Name = "selectedChansOption";
			this.selectedChansOption.Size = new System.Drawing.Size(323, 20);
			this.selectedChansOption.TabIndex = 2;
			this.selectedChansOption.Values.Text = "Use the selected channels on the main dispatch screen.";
			// 
			// setChannelsOption
			// 
			this.setChannelsOption.Location = new System.Drawing.Point(20, 97);
			this.setChannelsOption.Name = "setChannelsOption";
			this.setChannelsOption.Size = new System.Drawing.Size(163, 20);
			this.setChannelsOption.TabIndex = 2;
			this.setChannelsOption.Values.Text = "Use the Channel(s) below:";
			// 
			// assignedToUserOption
			// 
			this.assignedToUserOption.Checked = true;
			this.assignedToUserOption.Location = new System.Drawing.Point(20, 19);
			this.assignedToUserOption.Name = "assignedToUserOption";
			this.assignedToUserOption.Size = new System.Drawing.Size(310, 20);
			this.assignedToUserOption.TabIndex = 2;
			this.assignedToUserOption.Values.Text = "Use the gateway assigned to the selected subscriber.";
			// 
			// allChannels
			// 
			this.allChannels.Location = new System.Drawing.Point(20, 71);
			this.allChannels.Name = "allChannels";
			this.allChannels.Size = new System.Drawing.Size(89, 20);
			this.allChannels.TabIndex = 2;
			this.allChannels.Values.Text = "All Channels";
			// 
			// devicesListBox
			// 
			this.devicesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.devicesListBox.ClientManager = null;
			this.devicesListBox.EditGatewayOptions = false;
			this.devicesListBox.EnableUpdates = false;
			this.devicesListBox.Location = new System.Drawing.Point(20, 123);
			this.devicesListBox.Name = "devicesListBox";
			this.devicesListBox.SelectionMode = SelvoRix.DeviceListSelectionMode.SelectCheckboxes;
			this.devicesListBox.ShowGatewayOptions = false;
			this.devicesListBox.Size = new System.Drawing.Size(313, 87);
			this.devicesListBox.TabIndex = 1;
			// 
			// WizardSelectGateway
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.setChannelsOption);
			this.Controls.Add(this.assignedToUserOption);
			this.Controls.Add(this.allChannels);
			this.Controls.Add(this.selectedChansOption);
			this.Controls.Add(this.devicesListBox);
			this.DoubleBuffered = true;
			this.Name = "WizardSelectGateway";
			this.Size = new System.Drawing.Size(354, 224);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private DevicesListBox devicesListBox;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton selectedChansOption;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton setChannelsOption;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton assignedToUserOption;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton allChannels;
	}
}
