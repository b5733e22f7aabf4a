using System.Windows.Forms;
using SettingsEditor.UserControls;

namespace SettingsEditor
{
    partial class TelemetryTriggerSettingsControl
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
            kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            lblError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            kryptonLabel8 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            cmbTelemetryDevice = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            cmbPinNumber = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            kryptonLabel11 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            cmbTelemetryTriggerCondition = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            HoldoffTimeSec = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            TriggerResetTimeMin = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            chkAutoResetTrigger = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            chkRequireDispatcherAcknowledge = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            ActionDurationSec = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            lblActionDuration = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            actionSelectionComboBox = new ActionSelectionComboBox();
            ((System.ComponentModel.ISupportInitialize)cmbTelemetryDevice).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbPinNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbTelemetryTriggerCondition).BeginInit();
            ((System.ComponentModel.ISupportInitialize)actionSelectionComboBox).BeginInit();
            SuspendLayout();
            // 
            // kryptonLabel1
            // 
            kryptonLabel1.Location = new System.Drawing.Point(17, 186);
            kryptonLabel1.Name = "kryptonLabel1";
            kryptonLabel1.Size = new System.Drawing.Size(59, 24);
            kryptonLabel1.StateCommon.Image.Transparency = -1F;
            kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            kryptonLabel1.StateNormal.Image.Transparency = -1F;
            kryptonLabel1.TabIndex = 4;
            kryptonLabel1.Values.Text = "Action:";
            // 
            // lblError
            // 
            lblError.Location = new System.Drawing.Point(426, 17);
            lblError.Margin = new System.Windows.Forms.Padding(4);
            lblError.Name = "lblError";
            lblError.Size = new System.Drawing.Size(255, 34);
            lblError.StateCommon.Image.Transparency = -1F;
            lblError.StateDisabled.Image.Transparency = -1F;
            lblError.StateNormal.Image.Transparency = -1F;
            lblError.TabIndex = 15;
            lblError.Values.Image = Properties.Resources.exit;
            lblError.Values.Text = "No telemetry devices available.";
            // 
            // kryptonLabel8
            // 
            kryptonLabel8.Location = new System.Drawing.Point(17, 20);
            kryptonLabel8.Margin = new System.Windows.Forms.Padding(4);
            kryptonLabel8.Name = "kryptonLabel8";
            kryptonLabel8.Size = new System.Drawing.Size(132, 24);
            kryptonLabel8.StateCommon.Image.Transparency = -1F;
            kryptonLabel8.StateDisabled.Image.Transparency = -1F;
            kryptonLabel8.StateNormal.Image.Transparency = -1F;
            kryptonLabel8.TabIndex = 11;
            kryptonLabel8.Values.Text = "Telemetry Device:";
            // 
            // kryptonLabel7
            // 
            kryptonLabel7.Location = new System.Drawing.Point(17, 52);
            kryptonLabel7.Margin = new System.Windows.Forms.Padding(4);
            kryptonLabel7.Name = "kryptonLabel7";
            kryptonLabel7.Size = new System.Drawing.Size(49, 24);
            kryptonLabel7.StateCommon.Image.Transparency = -1F;
            kryptonLabel7.StateDisabled.Image.Transparency = -1F;
            kryptonLabel7.StateNormal.Image.Transparency = -1F;
            kryptonLabel7.TabIndex = 12;
            kryptonLabel7.Values.Text = "Pin #:";
            // 
            // cmbTelemetryDevice
            // 
            cmbTelemetryDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTelemetryDevice.DropDownWidth = 147;
            cmbTelemetryDevice.Location = new System.Drawing.Point(222, 17);
            cmbTelemetryDevice.Margin = new System.Windows.Forms.Padding(4);
            cmbTelemetryDevice.Name = "cmbTelemetryDevice";
            cmbTelemetryDevice.Size = new System.Drawing.Size(196, 27);
            cmbTelemetryDevice.StateCommon.ComboBox.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            cmbTelemetryDevice.StateCommon.ComboBox.Border.Rounding = 3;
            cmbTelemetryDevice.StateCommon.Item.Content.Image.Transparency = -1F;
            cmbTelemetryDevice.StateDisabled.Item.Content.Image.Transparency = -1F;
            cmbTelemetryDevice.StateNormal.Item.Content.Image.Transparency = -1F;
            cmbTelemetryDevice.StateTracking.Item.Content.Image.Transparency = -1F;
            cmbTelemetryDevice.TabIndex = 13;
            cmbTelemetryDevice.SelectedIndexChanged += cmbTelemetryDevice_SelectedIndexChanged;
            // 
            // cmbPinNumber
            // 
            cmbPinNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPinNumber.DropDownWidth = 147;
            cmbPinNumber.Location = new System.Drawing.Point(222, 52);
            cmbPinNumber.Margin = new System.Windows.Forms.Padding(4);
            cmbPinNumber.Name = "cmbPinNumber";
            cmbPinNumber.Size = new System.Drawing.Size(196, 27);
            cmbPinNumber.StateCommon.ComboBox.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            cmbPinNumber.StateCommon.ComboBox.Border.Rounding = 3;
            cmbPinNumber.StateCommon.Item.Content.Image.Transparency = -1F;
            cmbPinNumber.StateDisabled.Item.Content.Image.Transparency = -1F;
            cmbPinNumber.StateNormal.Item.Content.Image.Transparency = -1F;
            cmbPinNumber.StateTracking.Item.Content.Image.Transparency = -1F;
            cmbPinNumber.TabIndex = 14;
            // 
            // kryptonLabel11
            // 
            kryptonLabel11.Location = new System.Drawing.Point(17, 90);
            kryptonLabel11.Margin = new System.Windows.Forms.Padding(4);
            kryptonLabel11.Name = "kryptonLabel11";
            kryptonLabel11.Size = new System.Drawing.Size(135, 24);
            kryptonLabel11.StateCommon.Image.Transparency = -1F;
            kryptonLabel11.StateDisabled.Image.Transparency = -1F;
            kryptonLabel11.StateNormal.Image.Transparency = -1F;
            kryptonLabel11.TabIndex = 16;
            kryptonLabel11.Values.Text = "Trigger Condition:";
            // 
            // cmbTelemetryTriggerCondition
            // 
            cmbTelemetryTriggerCondition.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTelemetryTriggerCondition.DropDownWidth = 147;
            cmbTelemetryTriggerCondition.Location = new System.Drawing.Point(222, 87);
            cmbTelemetryTriggerCondition.Margin = new System.Windows.Forms.Padding(4);
            cmbTelemetryTriggerCondition.Name = "cmbTelemetryTriggerCondition";
            cmbTelemetryTriggerCondition.Size = new System.Drawing.Size(264, 27);
            cmbTelemetryTriggerCondition.StateCommon.ComboBox.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            cmbTelemetryTriggerCondition.StateCommon.ComboBox.Border.Rounding = 3;
            cmbTelemetryTriggerCondition.StateCommon.Item.Content.Image.Transparency = -1F;
            cmbTelemetryTriggerCondition.StateDisabled.Item.Content.Image.Transparency = -1F;
            cmbTelemetryTriggerCondition.StateNormal.Item.Content.Image.Transparency = -1F;
            cmbTelemetryTriggerCondition.StateTracking.Item.Content.Image.Transparency = -1F;
            cmbTelemetryTriggerCondition.TabIndex = 17;
            // 
            // HoldoffTimeSec
            // 
            HoldoffTimeSec.Location = new System.Drawing.Point(222, 122);
            HoldoffTimeSec.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            HoldoffTimeSec.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            HoldoffTimeSec.Name = "HoldoffTimeSec";
            HoldoffTimeSec.Size = new System.Drawing.Size(88, 26);
            HoldoffTimeSec.TabIndex = 18;
            HoldoffTimeSec.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // TriggerResetTimeMin
            // 
            TriggerResetTimeMin.Location = new System.Drawing.Point(222, 286);
            TriggerResetTimeMin.Maximum = new decimal(new int[] { 10080, 0, 0, 0 });
            TriggerResetTimeMin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            TriggerResetTimeMin.Name = "TriggerResetTimeMin";
            TriggerResetTimeMin.Size = new System.Drawing.Size(88, 26);
            TriggerResetTimeMin.TabIndex = 19;
            TriggerResetTimeMin.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // kryptonLabel2
            // 
            kryptonLabel2.Location = new System.Drawing.Point(17, 124);
            kryptonLabel2.Margin = new System.Windows.Forms.Padding(4);
            kryptonLabel2.Name = "kryptonLabel2";
            kryptonLabel2.Size = new System.Drawing.Size(148, 24);
            kryptonLabel2.StateCommon.Image.Transparency = -1F;
            kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            kryptonLabel2.StateNormal.Image.Transparency = -1F;
            kryptonLabel2.TabIndex = 20;
            kryptonLabel2.Values.Text = "Hold-Off Time (sec):";
            // 
            // kryptonLabel3
            // 
            kryptonLabel3.Location = new System.Drawing.Point(15, 288);
            kryptonLabel3.Margin = new System.Windows.Forms.Padding(4);
            kryptonLabel3.Name = "kryptonLabel3";
            kryptonLabel3.Size = new System.Drawing.Size(182, 24);
            kryptonLabel3.StateCommon.Image.Transparency = -1F;
            kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            kryptonLabel3.StateNormal.Image.Transparency = -1F;
            kryptonLabel3.TabIndex = 21;
            kryptonLabel3.Values.Text = "Trigger Reset Time (min):";
            // 
            // chkAutoResetTrigger
            // 
            chkAutoResetTrigger.Checked = true;
            chkAutoResetTrigger.CheckState = CheckState.Checked;
            chkAutoResetTrigger.Location = new System.Drawing.Point(222, 256);
            chkAutoResetTrigger.Name = "chkAutoResetTrigger";
            chkAutoResetTrigger.OverrideFocus.Image.Transparency = -1F;
            chkAutoResetTrigger.Size = new System.Drawing.Size(152, 24);
            chkAutoResetTrigger.StateCommon.Image.Transparency = -1F;
            chkAutoResetTrigger.StateDisabled.Image.Transparency = -1F;
            chkAutoResetTrigger.StateNormal.Image.Transparency = -1F;
            chkAutoResetTrigger.TabIndex = 22;
            chkAutoResetTrigger.Values.Text = "Auto Reset Trigger";
            chkAutoResetTrigger.CheckedChanged += chkAutoResetTrigger_CheckedChanged;
            // 
            // chkRequireDispatcherAcknowledge
            // 
            chkRequireDispatcherAcknowledge.Checked = true;
            chkRequireDispatcherAcknowledge.CheckState = CheckState.Checked;
            chkRequireDispatcherAcknowledge.Location = new System.Drawing.Point(222, 154);
            chkRequireDispatcherAcknowledge.Name = "chkRequireDispatcherAcknowledge";
            chkRequireDispatcherAcknowledge.OverrideFocus.Image.Transparency = -1F;
            chkRequireDispatcherAcknowledge.Size = new System.Drawing.Size(264, 24);
            chkRequireDispatcherAcknowledge.StateCommon.Image.Transparency = -1F;
            chkRequireDispatcherAcknowledge.StateDisabled.Image.Transparency = -1F;
            chkRequireDispatcherAcknowledge.StateNormal.Image.Transparency = -1F;
            chkRequireDispatcherAcknowledge.TabIndex = 23;
            chkRequireDispatcherAcknowledge.Values.Text = "Require dispatcher to acknowledge";
            chkRequireDispatcherAcknowledge.Visible = false;
            // 
            // ActionDurationSec
            // 
            ActionDurationSec.Location = new System.Drawing.Point(222, 217);
            ActionDurationSec.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            ActionDurationSec.Name = "ActionDurationSec";
            ActionDurationSec.Size = new System.Drawing.Size(88, 26);
            ActionDurationSec.TabIndex = 24;
            ActionDurationSec.Value = new decimal(new int[] { 5, 0, 0, 0 });
            ActionDurationSec.Visible = false;
            // 
            // lblActionDuration
            // 
            lblActionDuration.Location = new System.Drawing.Point(17, 219);
            lblActionDuration.Margin = new System.Windows.Forms.Padding(4);
            lblActionDuration.Name = "lblActionDuration";
            lblActionDuration.Size = new System.Drawing.Size(158, 24);
            lblActionDuration.StateCommon.Image.Transparency = -1F;
            lblActionDuration.StateDisabled.Image.Transparency = -1F;
            lblActionDuration.StateNormal.Image.Transparency = -1F;
            lblActionDuration.TabIndex = 25;
            lblActionDuration.Values.Text = "Action Duration (sec):";
            lblActionDuration.Visible = false;
            // 
            // actionSelectionComboBox
            // 
            actionSelectionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            actionSelectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            actionSelectionComboBox.DropDownWidth = 322;
            actionSelectionComboBox.Location = new System.Drawing.Point(222, 185);
            actionSelectionComboBox.Margin = new System.Windows.Forms.Padding(4);
            actionSelectionComboBox.Name = "actionSelectionComboBox";
            actionSelectionComboBox.SelectedAction = 0U;
            actionSelectionComboBox.Size = new System.Drawing.Size(414, 25);
            actionSelectionComboBox.StateCommon.Item.Content.Image.Transparency = -1F;
            actionSelectionComboBox.StateDisabled.Item.Content.Image.Transparency = -1F;
            actionSelectionComboBox.StateNormal.Item.Content.Image.Transparency = -1F;
            actionSelectionComboBox.StateTracking.Item.Content.Image.Transparency = -1F;
            actionSelectionComboBox.TabIndex = 3;
            actionSelectionComboBox.SelectedIndexChanged += actionSelectionComboBox_SelectedIndexChanged;
            // 
            // TelemetryTriggerSettingsControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblActionDuration);
            Controls.Add(ActionDurationSec);
            Controls.Add(chkRequireDispatcherAcknowledge);
            Controls.Add(chkAutoResetTrigger);
            Controls.Add(kryptonLabel3);
            Controls.Add(kryptonLabel2);
            Controls.Add(TriggerResetTimeMin);
            Controls.Add(HoldoffTimeSec);
            Controls.Add(kryptonLabel11);
            Controls.Add(cmbTelemetryTriggerCondition);
            Controls.Add(lblError);
            Controls.Add(kryptonLabel8);
            Controls.Add(kryptonLabel7);
            Controls.Add(cmbTelemetryDevice);
            Controls.Add(cmbPinNumber);
            Controls.Add(kryptonLabel1);
            Controls.Add(actionSelectionComboBox);
            Name = "TelemetryTriggerSettingsControl";
            Size = new System.Drawing.Size(711, 334);
            ((System.ComponentModel.ISupportInitialize)cmbTelemetryDevice).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbPinNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbTelemetryTriggerCondition).EndInit();
            ((System.ComponentModel.ISupportInitialize)actionSelectionComboBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
        private UserControls.ActionSelectionComboBox actionSelectionComboBox;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblError;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel8;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbTelemetryDevice;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbPinNumber;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel11;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbTelemetryTriggerCondition;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown HoldoffTimeSec;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown TriggerResetTimeMin;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkAutoResetTrigger;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkRequireDispatcherAcknowledge;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown ActionDurationSec;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblActionDuration;
    }
}
