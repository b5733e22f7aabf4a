namespace SettingsEditor
{
    partial class GeneralSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lockSelectedChannels = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.hideMinMaxClose = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.keyDebounce = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.recentHistoryItems = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.useGatewayNameForAnalogCalls = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.enableEloTouchScreen = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.enableScreenCapture = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.cmbPalette = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblPalette = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPalette)).BeginInit();
            this.SuspendLayout();
            // 
            // lockSelectedChannels
            // 
            this.lockSelectedChannels.Location = new System.Drawing.Point(35, 92);
            this.lockSelectedChannels.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lockSelectedChannels.Name = "lockSelectedChannels";
            this.lockSelectedChannels.OverrideFocus.Image.Transparency = -1F;
            this.lockSelectedChannels.Size = new System.Drawing.Size(231, 24);
            this.lockSelectedChannels.StateCommon.Image.Transparency = -1F;
            this.lockSelectedChannels.StateDisabled.Image.Transparency = -1F;
            this.lockSelectedChannels.StateNormal.Image.Transparency = -1F;
            this.lockSelectedChannels.TabIndex = 0;
            this.lockSelectedChannels.Values.Text = "Lock Select/Unselect Channels";
            // 
            // hideMinMaxClose
            // 
            this.hideMinMaxClose.AutoSize = false;
            this.hideMinMaxClose.Location = new System.Drawing.Point(35, 136);
            this.hideMinMaxClose.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.hideMinMaxClose.Name = "hideMinMaxClose";
            this.hideMinMaxClose.OverrideFocus.Image.Transparency = -1F;
            this.hideMinMaxClose.Size = new System.Drawing.Size(361, 51);
            this.hideMinMaxClose.StateCommon.Image.Transparency = -1F;
            this.hideMinMaxClose.StateCommon.ShortText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this.hideMinMaxClose.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Character;
            this.hideMinMaxClose.StateDisabled.Image.Transparency = -1F;
            this.hideMinMaxClose.StateNormal.Image.Transparency = -1F;
            this.hideMinMaxClose.TabIndex = 0;
            this.hideMinMaxClose.Values.Text = "Hide minimize, maximize, and close application buttons when locked.\r\n ";
            // 
            // keyDebounce
            // 
            this.keyDebounce.AlwaysActive = false;
            this.keyDebounce.Location = new System.Drawing.Point(201, 258);
            this.keyDebounce.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.keyDebounce.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.keyDebounce.Name = "keyDebounce";
            this.keyDebounce.Size = new System.Drawing.Size(88, 28);
            this.keyDebounce.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.keyDebounce.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.keyDebounce.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.keyDebounce.StateCommon.Border.Rounding = 3;
            this.keyDebounce.TabIndex = 1;
            this.keyDebounce.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.keyDebounce.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(28, 258);
            this.kryptonLabel3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(143, 24);
            this.kryptonLabel3.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel3.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel3.TabIndex = 2;
            this.kryptonLabel3.Values.Text = "PTT debounce time";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new System.Drawing.Point(296, 258);
            this.kryptonLabel4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(31, 24);
            this.kryptonLabel4.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel4.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel4.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel4.TabIndex = 2;
            this.kryptonLabel4.Values.Text = "ms";
            // 
            // recentHistoryItems
            // 
            this.recentHistoryItems.AlwaysActive = false;
            this.recentHistoryItems.Location = new System.Drawing.Point(201, 211);
            this.recentHistoryItems.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.recentHistoryItems.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.recentHistoryItems.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.recentHistoryItems.Name = "recentHistoryItems";
            this.recentHistoryItems.Size = new System.Drawing.Size(88, 28);
            this.recentHistoryItems.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.recentHistoryItems.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.recentHistoryItems.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.recentHistoryItems.StateCommon.Border.Rounding = 3;
            this.recentHistoryItems.TabIndex = 1;
            this.recentHistoryItems.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.recentHistoryItems.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Location = new System.Drawing.Point(28, 211);
            this.kryptonLabel5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(150, 24);
            this.kryptonLabel5.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel5.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel5.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel5.TabIndex = 2;
            this.kryptonLabel5.Values.Text = "Recent history items";
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.Location = new System.Drawing.Point(296, 211);
            this.kryptonLabel6.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(48, 24);
            this.kryptonLabel6.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel6.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel6.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel6.TabIndex = 2;
            this.kryptonLabel6.Values.Text = "items";
            // 
            // useGatewayNameForAnalogCalls
            // 
            this.useGatewayNameForAnalogCalls.Location = new System.Drawing.Point(21, 308);
            this.useGatewayNameForAnalogCalls.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.useGatewayNameForAnalogCalls.Name = "useGatewayNameForAnalogCalls";
            this.useGatewayNameForAnalogCalls.OverrideFocus.Image.Transparency = -1F;
            this.useGatewayNameForAnalogCalls.Size = new System.Drawing.Size(370, 24);
            this.useGatewayNameForAnalogCalls.StateCommon.Image.Transparency = -1F;
            this.useGatewayNameForAnalogCalls.StateDisabled.Image.Transparency = -1F;
            this.useGatewayNameForAnalogCalls.StateNormal.Image.Transparency = -1F;
            this.useGatewayNameForAnalogCalls.TabIndex = 4;
            this.useGatewayNameForAnalogCalls.Values.Text = "Replace analog call aliases with the gateway name.";
            // 
            // enableEloTouchScreen
            // 
            this.enableEloTouchScreen.Location = new System.Drawing.Point(21, 358);
            this.enableEloTouchScreen.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.enableEloTouchScreen.Name = "enableEloTouchScreen";
            this.enableEloTouchScreen.OverrideFocus.Image.Transparency = -1F;
            this.enableEloTouchScreen.Size = new System.Drawing.Size(335, 24);
            this.enableEloTouchScreen.StateCommon.Image.Transparency = -1F;
            this.enableEloTouchScreen.StateDisabled.Image.Transparency = -1F;
            this.enableEloTouchScreen.StateNormal.Image.Transparency = -1F;
            this.enableEloTouchScreen.TabIndex = 4;
            this.enableEloTouchScreen.Values.Text = "Enable support for Elo touch screen monitors.";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(46, 387);
            this.kryptonLabel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(332, 24);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "(Touch Mode must be set to Mouse Emulation)";
            // 
            // enableScreenCapture
            // 
            this.enableScreenCapture.Location = new System.Drawing.Point(21, 420);
            this.enableScreenCapture.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.enableScreenCapture.Name = "enableScreenCapture";
            this.enableScreenCapture.OverrideFocus.Image.Transparency = -1F;
            this.enableScreenCapture.Size = new System.Drawing.Size(351, 24);
            this.enableScreenCapture.StateCommon.Image.Transparency = -1F;
            this.enableScreenCapture.StateDisabled.Image.Transparency = -1F;
            this.enableScreenCapture.StateNormal.Image.Transparency = -1F;
            this.enableScreenCapture.TabIndex = 5;
            this.enableScreenCapture.Values.Text = "Enable screen capture logging on mouse events";
            // 
            // cmbPalette
            // 
            this.cmbPalette.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPalette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPalette.DropDownWidth = 147;
            this.cmbPalette.Location = new System.Drawing.Point(149, 36);
            this.cmbPalette.Margin = new System.Windows.Forms.Padding(4);
            this.cmbPalette.Name = "cmbPalette";
            this.cmbPalette.Size = new System.Drawing.Size(223, 27);
            this.cmbPalette.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbPalette.StateCommon.ComboBox.Border.Rounding = 3;
            this.cmbPalette.StateCommon.Item.Content.Image.Transparency = -1F;
            this.cmbPalette.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.cmbPalette.StateNormal.Item.Content.Image.Transparency = -1F;
            this.cmbPalette.StateTracking.Item.Content.Image.Transparency = -1F;
            this.cmbPalette.TabIndex = 7;
            // 
            // lblPalette
            // 
            this.lblPalette.Location = new System.Drawing.Point(35, 39);
            this.lblPalette.Margin = new System.Windows.Forms.Padding(4);
            this.lblPalette.Name = "lblPalette";
            this.lblPalette.Size = new System.Drawing.Size(58, 24);
            this.lblPalette.StateCommon.Image.Transparency = -1F;
            this.lblPalette.StateDisabled.Image.Transparency = -1F;
            this.lblPalette.StateNormal.Image.Transparency = -1F;
            this.lblPalette.TabIndex = 8;
            this.lblPalette.Values.Text = "Palette";
            // 
            // GeneralSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblPalette);
            this.Controls.Add(this.cmbPalette);
            this.Controls.Add(this.enableScreenCapture);
            this.Controls.Add(this.enableEloTouchScreen);
            this.Controls.Add(this.useGatewayNameForAnalogCalls);
            this.Controls.Add(this.kryptonLabel6);
            this.Controls.Add(this.kryptonLabel4);
            this.Controls.Add(this.kryptonLabel5);
            this.Controls.Add(this.kryptonLabel1);
            this.Controls.Add(this.kryptonLabel3);
            this.Controls.Add(this.recentHistoryItems);
            this.Controls.Add(this.keyDebounce);
            this.Controls.Add(this.hideMinMaxClose);
            this.Controls.Add(this.lockSelectedChannels);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "GeneralSettingsControl";
            this.Size = new System.Drawing.Size(412, 476);
            ((System.ComponentModel.ISupportInitialize)(this.cmbPalette)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox lockSelectedChannels;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox hideMinMaxClose;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown keyDebounce;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown recentHistoryItems;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox useGatewayNameForAnalogCalls;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox enableEloTouchScreen;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox enableScreenCapture;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbPalette;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblPalette;
    }
}
