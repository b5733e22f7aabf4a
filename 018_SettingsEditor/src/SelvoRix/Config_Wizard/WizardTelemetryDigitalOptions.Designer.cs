namespace SelvoRix.Config_Wizard
{
    partial class WizardTelemetryDigitalOptions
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
            this.cmbPinNumber = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.radSetHigh = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radSetLow = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radToggle = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radPulse = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.spnPulseTime = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.panelPulseOptions = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.radPulseHigh = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radPulseLow = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPinNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPulseOptions)).BeginInit();
            this.panelPulseOptions.Panel.SuspendLayout();
            this.panelPulseOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbPinNumber
            // 
            this.cmbPinNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPinNumber.DropDownWidth = 67;
            this.cmbPinNumber.Location = new System.Drawing.Point(48, 3);
            this.cmbPinNumber.Name = "cmbPinNumber";
            this.cmbPinNumber.Size = new System.Drawing.Size(165, 23);
            this.cmbPinNumber.StateCommon.ComboBox.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.cmbPinNumber.StateCommon.ComboBox.Border.Rounding = 3;
            this.cmbPinNumber.StateNormal.ComboBox.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.cmbPinNumber.StateNormal.ComboBox.Border.Rounding = 3;
            this.cmbPinNumber.TabIndex = 0;
            this.cmbPinNumber.SelectedIndexChanged += new System.EventHandler(this.cmbPinNumber_SelectedIndexChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(12, 3);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(30, 20);
            this.kryptonLabel1.TabIndex = 1;
            this.kryptonLabel1.Values.Text = "Pin:";
            // 
            // radSetHigh
            // 
            this.radSetHigh.Location = new System.Drawing.Point(48, 58);
            this.radSetHigh.Name = "radSetHigh";
            this.radSetHigh.Size = new System.Drawing.Size(69, 20);
            this.radSetHigh.TabIndex = 2;
            this.radSetHigh.Values.Text = "Set High";
            this.radSetHigh.CheckedChanged += new System.EventHandler(this.radSetHigh_CheckedChanged);
            // 
            // radSetLow
            // 
            this.radSetLow.Location = new System.Drawing.Point(48, 84);
            this.radSetLow.Name = "radSetLow";
            this.radSetLow.Size = new System.Drawing.Size(65, 20);
            this.radSetLow.TabIndex = 2;
            this.radSetLow.Values.Text = "Set Low";
            this.radSetLow.CheckedChanged += new System.EventHandler(this.radSetLow_CheckedChanged);
            // 
            // radToggle
            // 
            this.radToggle.Checked = true;
            this.radToggle.Location = new System.Drawing.Point(48, 32);
            this.radToggle.Name = "radToggle";
            this.radToggle.Size = new System.Drawing.Size(60, 20);
            this.radToggle.TabIndex = 2;
            this.radToggle.Values.Text = "Toggle";
            this.radToggle.CheckedChanged += new System.EventHandler(this.radToggle_CheckedChanged);
            // 
            // radPulse
            // 
            this.radPulse.Location = new System.Drawing.Point(48, 116);
            this.radPulse.Name = "radPulse";
            this.radPulse.Size = new System.Drawing.Size(51, 20);
            this.radPulse.TabIndex = 2;
            this.radPulse.Values.Text = "Pulse";
            this.radPulse.CheckedChanged += new System.EventHandler(this.radPulse_CheckedChanged);
            // 
            // spnPulseTime
            // 
            this.spnPulseTime.DecimalPlaces = 1;
            this.spnPulseTime.Location = new System.Drawing.Point(9, 29);
            this.spnPulseTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spnPulseTime.Name = "spnPulseTime";
            this.spnPulseTime.Size = new System.Drawing.Size(98, 24);
            this.spnPulseTime.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.spnPulseTime.StateCommon.Border.Rounding = 3;
            this.spnPulseTime.TabIndex = 3;
            this.spnPulseTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spnPulseTime.ValueChanged += new System.EventHandler(this.spnPulseTime_ValueChanged);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(3, 3);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(98, 20);
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Pulse time (sec):";
            // 
            // panelPulseOptions
            // 
            this.panelPulseOptions.Location = new System.Drawing.Point(63, 136);
            this.panelPulseOptions.Name = "panelPulseOptions";
            // 
            // panelPulseOptions.Panel
            // 
            this.panelPulseOptions.Panel.Controls.Add(this.kryptonLabel2);
            this.panelPulseOptions.Panel.Controls.Add(this.spnPulseTime);
            this.panelPulseOptions.Panel.Controls.Add(this.radPulseHigh);
            this.panelPulseOptions.Panel.Controls.Add(this.radPulseLow);
            this.panelPulseOptions.Size = new System.Drawing.Size(150, 133);
            this.panelPulseOptions.TabIndex = 4;
            this.panelPulseOptions.Values.Heading = "Pulse Options";
            // 
            // radPulseHigh
            // 
            this.radPulseHigh.Checked = true;
            this.radPulseHigh.Location = new System.Drawing.Point(9, 59);
            this.radPulseHigh.Name = "radPulseHigh";
            this.radPulseHigh.Size = new System.Drawing.Size(81, 20);
            this.radPulseHigh.TabIndex = 2;
            this.radPulseHigh.Values.Text = "Pulse High";
            this.radPulseHigh.CheckedChanged += new System.EventHandler(this.radPulseHigh_CheckedChanged);
            // 
            // radPulseLow
            // 
            this.radPulseLow.Location = new System.Drawing.Point(9, 85);
            this.radPulseLow.Name = "radPulseLow";
            this.radPulseLow.Size = new System.Drawing.Size(76, 20);
            this.radPulseLow.TabIndex = 2;
            this.radPulseLow.Values.Text = "Pulse Low";
            this.radPulseLow.CheckedChanged += new System.EventHandler(this.radPulseLow_CheckedChanged);
            // 
            // WizardTelemetryDigitalOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPulseOptions);
            this.Controls.Add(this.radPulse);
            this.Controls.Add(this.radToggle);
            this.Controls.Add(this.radSetLow);
            this.Controls.Add(this.radSetHigh);
            this.Controls.Add(this.kryptonLabel1);
            this.Controls.Add(this.cmbPinNumber);
            this.Name = "WizardTelemetryDigitalOptions";
            this.Size = new System.Drawing.Size(352, 285);
            ((System.ComponentModel.ISupportInitialize)(this.cmbPinNumber)).EndInit();
            this.panelPulseOptions.Panel.ResumeLayout(false);
            this.panelPulseOptions.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelPulseOptions)).EndInit();
            this.panelPulseOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbPinNumber;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radSetHigh;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radSetLow;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radToggle;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radPulse;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnPulseTime;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox panelPulseOptions;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radPulseHigh;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radPulseLow;
    }
}
