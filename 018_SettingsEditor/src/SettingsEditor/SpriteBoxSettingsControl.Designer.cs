namespace SettingsEditor {
    partial class SpriteBoxSettingsControl {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cmbGatewayIP = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.cmbRadioID = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cmbGatewayIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadioID)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbGatewayIP
            // 
            this.cmbGatewayIP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGatewayIP.DropDownWidth = 304;
            this.cmbGatewayIP.Location = new System.Drawing.Point(21, 24);
            this.cmbGatewayIP.Name = "cmbGatewayIP";
            this.cmbGatewayIP.Size = new System.Drawing.Size(306, 23);
            this.cmbGatewayIP.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbGatewayIP.StateCommon.ComboBox.Border.Rounding = 3;
            this.cmbGatewayIP.TabIndex = 0;
            // 
            // cmbRadioID
            // 
            this.cmbRadioID.DropDownWidth = 121;
            this.cmbRadioID.Location = new System.Drawing.Point(21, 77);
            this.cmbRadioID.Name = "cmbRadioID";
            this.cmbRadioID.Size = new System.Drawing.Size(306, 23);
            this.cmbRadioID.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbRadioID.StateCommon.ComboBox.Border.Rounding = 3;
            this.cmbRadioID.TabIndex = 0;
            this.cmbRadioID.SelectedIndexChanged += new System.EventHandler(this.cmbRadioID_SelectedIndexChanged);
            this.cmbRadioID.SelectionChangeCommitted += new System.EventHandler(this.cmbRadioID_SelectionChangeCommitted);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(21, 3);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(60, 20);
            this.kryptonLabel1.TabIndex = 1;
            this.kryptonLabel1.Values.Text = "Gateway:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(21, 51);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(60, 20);
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Radio ID:";
            // 
            // lblError
            // 
            this.lblError.Location = new System.Drawing.Point(21, 106);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(81, 34);
            this.lblError.TabIndex = 2;
            this.lblError.Values.Image = global::SettingsEditor.Properties.Resources.exit;
            this.lblError.Values.Text = "ERROR";
            this.lblError.Visible = false;
            // 
            // SpriteBoxSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.kryptonLabel2);
            this.Controls.Add(this.kryptonLabel1);
            this.Controls.Add(this.cmbRadioID);
            this.Controls.Add(this.cmbGatewayIP);
            this.Name = "SpriteBoxSettingsControl";
            this.Size = new System.Drawing.Size(340, 153);
            ((System.ComponentModel.ISupportInitialize)(this.cmbGatewayIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadioID)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbGatewayIP;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbRadioID;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblError;
    }
}
