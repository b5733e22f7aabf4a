using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelvoRix;

namespace SettingsEditor
{
    partial class FenceConditionEditorControl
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
            this.txtDescription = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.spnTimeInState = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.lblTimeInState1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lstUsers = new ComponentFactory.Krypton.Toolkit.KryptonCheckedListBox();
            this.radAllUsers = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radSpecificUsers = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.spnSpeed = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.cmbHitTest = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblAnd = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbCondition = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblTimeInState2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblSpeed = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkIsAlert = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lstContactGroups = new SettingsEditor.UserControls.EmailContactList();
            ((System.ComponentModel.ISupportInitialize)(this.cmbHitTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCondition)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDescription
            // 
            this.txtDescription.AlwaysActive = false;
            this.txtDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(8, 212);
            this.txtDescription.MaxLength = 140;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(452, 24);
            this.txtDescription.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.txtDescription.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.txtDescription.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.txtDescription.StateCommon.Border.Rounding = 5;
            this.txtDescription.TabIndex = 1;
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(8, 189);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(46, 20);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "Name:";
            // 
            // spnTimeInState
            // 
            this.spnTimeInState.AlwaysActive = false;
            this.spnTimeInState.DecimalPlaces = 1;
            this.spnTimeInState.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0x10000});
            this.spnTimeInState.Location = new System.Drawing.Point(187, 34);
            this.spnTimeInState.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.spnTimeInState.Name = "spnTimeInState";
            this.spnTimeInState.Size = new System.Drawing.Size(66, 26);
            this.spnTimeInState.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.spnTimeInState.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnTimeInState.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnTimeInState.StateCommon.Border.Rounding = 5;
            this.spnTimeInState.TabIndex = 3;
            this.spnTimeInState.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnTimeInState.ValueChanged += new System.EventHandler(this.spnTimeInState_ValueChanged);
            // 
            // lblTimeInState1
            // 
            this.lblTimeInState1.Location = new System.Drawing.Point(149, 34);
            this.lblTimeInState1.Name = "lblTimeInState1";
            this.lblTimeInState1.Size = new System.Drawing.Size(32, 23);
            this.lblTimeInState1.StateCommon.Image.Transparency = -1F;
            this.lblTimeInState1.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeInState1.StateDisabled.Image.Transparency = -1F;
            this.lblTimeInState1.StateNormal.Image.Transparency = -1F;
            this.lblTimeInState1.TabIndex = 2;
            this.lblTimeInState1.Values.Text = "for ";
            // 
            // lstUsers
            // 
            this.lstUsers.AlwaysActive = false;
            this.lstUsers.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.lstUsers.CheckOnClick = true;
            this.lstUsers.Enabled = false;
            this.lstUsers.Location = new System.Drawing.Point(8, 55);
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.OverrideFocus.Item.Content.Image.Transparency = -1F;
            this.lstUsers.Size = new System.Drawing.Size(452, 128);
            this.lstUsers.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.lstUsers.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.lstUsers.StateCheckedNormal.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateCheckedPressed.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateCheckedTracking.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.lstUsers.StateCommon.Border.Rounding = 5;
            this.lstUsers.StateCommon.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateNormal.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StatePressed.Item.Content.Image.Transparency = -1F;
            this.lstUsers.StateTracking.Item.Content.Image.Transparency = -1F;
            this.lstUsers.TabIndex = 5;
            // 
            // radAllUsers
            // 
            this.radAllUsers.Checked = true;
            this.radAllUsers.Location = new System.Drawing.Point(8, 3);
            this.radAllUsers.Name = "radAllUsers";
            this.radAllUsers.OverrideFocus.Image.Transparency = -1F;
            this.radAllUsers.Size = new System.Drawing.Size(102, 20);
            this.radAllUsers.StateCommon.Image.Transparency = -1F;
            this.radAllUsers.StateDisabled.Image.Transparency = -1F;
            this.radAllUsers.StateNormal.Image.Transparency = -1F;
            this.radAllUsers.TabIndex = 6;
            this.radAllUsers.Values.Text = "All Subscribers";
            this.radAllUsers.CheckedChanged += new EventHandler(this.radAllUsers_CheckedChanged);
            // 
            // radSpecificUsers
            // 
            this.radSpecificUsers.Location = new System.Drawing.Point(8, 29);
            this.radSpecificUsers.Name = "radSpecificUsers";
            this.radSpecificUsers.OverrideFocus.Image.Transparency = -1F;
            this.radSpecificUsers.Size = new System.Drawing.Size(132, 20);
            this.radSpecificUsers.StateCommon.Image.Transparency = -1F;
            this.radSpecificUsers.StateDisabled.Image.Transparency = -1F;
            this.radSpecificUsers.StateNormal.Image.Transparency = -1F;
            this.radSpecificUsers.TabIndex = 6;
            this.radSpecificUsers.Values.Text = "Specific Subscribers:";
            this.radSpecificUsers.CheckedChanged += new EventHandler(this.radSpecificUsers_CheckedChanged);
            // 
            // spnSpeed
            // 
            this.spnSpeed.AlwaysActive = false;
            this.spnSpeed.Location = new System.Drawing.Point(3, 34);
            this.spnSpeed.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spnSpeed.Name = "spnSpeed";
            this.spnSpeed.Size = new System.Drawing.Size(85, 26);
            this.spnSpeed.StateActive.Border.Color1 = System.Drawing.Color.Gray;
            this.spnSpeed.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnSpeed.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnSpeed.StateCommon.Border.Rounding = 5;
            this.spnSpeed.TabIndex = 0;
            this.spnSpeed.Value = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.spnSpeed.Visible = false;
            this.spnSpeed.ValueChanged += new System.EventHandler(this.spnSpeed_ValueChanged);
            // 
            // cmbHitTest
            // 
            this.cmbHitTest.AlwaysActive = false;
            this.cmbHitTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHitTest.DropDownWidth = 111;
            this.cmbHitTest.Location = new System.Drawing.Point(149, 3);
            this.cmbHitTest.Name = "cmbHitTest";
            this.cmbHitTest.Size = new System.Drawing.Size(115, 25);
            this.cmbHitTest.StateActive.ComboBox.Border.Color1 = System.Drawing.Color.Gray;
            this.cmbHitTest.StateActive.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbHitTest.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbHitTest.StateCommon.ComboBox.Border.Rounding = 5;
            this.cmbHitTest.StateCommon.Item.Content.Image.Transparency = -1F;
            this.cmbHitTest.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.cmbHitTest.StateNormal.Item.Content.Image.Transparency = -1F;
            this.cmbHitTest.StateTracking.Item.Content.Image.Transparency = -1F;
            this.cmbHitTest.TabIndex = 10;
            this.cmbHitTest.SelectedIndexChanged += new System.EventHandler(this.cmbHitTest_SelectedIndexChanged);
            // 
            // kryptonLabel7
            // 
            this.kryptonLabel7.Location = new System.Drawing.Point(3, 3);
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Size = new System.Drawing.Size(140, 23);
            this.kryptonLabel7.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel7.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonLabel7.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel7.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel7.TabIndex = 2;
            this.kryptonLabel7.Values.Text = "When subscriber";
            // 
            // lblAnd
            // 
            this.lblAnd.Location = new System.Drawing.Point(270, 3);
            this.lblAnd.Name = "lblAnd";
            this.lblAnd.Size = new System.Drawing.Size(40, 23);
            this.lblAnd.StateCommon.Image.Transparency = -1F;
            this.lblAnd.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnd.StateDisabled.Image.Transparency = -1F;
            this.lblAnd.StateNormal.Image.Transparency = -1F;
            this.lblAnd.TabIndex = 2;
            this.lblAnd.Values.Text = "and";
            // 
            // cmbCondition
            // 
            this.cmbCondition.AlwaysActive = false;
            this.cmbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCondition.DropDownWidth = 116;
            this.cmbCondition.Location = new System.Drawing.Point(316, 3);
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(129, 25);
            this.cmbCondition.StateActive.ComboBox.Border.Color1 = System.Drawing.Color.Gray;
            this.cmbCondition.StateActive.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbCondition.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbCondition.StateCommon.ComboBox.Border.Rounding = 5;
            this.cmbCondition.StateCommon.Item.Content.Image.Transparency = -1F;
            this.cmbCondition.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.cmbCondition.StateNormal.Item.Content.Image.Transparency = -1F;
            this.cmbCondition.StateTracking.Item.Content.Image.Transparency = -1F;
            this.cmbCondition.TabIndex = 10;
            this.cmbCondition.SelectedIndexChanged += new System.EventHandler(this.cmbCondition_SelectedIndexChanged);
            // 
            // lblTimeInState2
            // 
            this.lblTimeInState2.Location = new System.Drawing.Point(259, 34);
            this.lblTimeInState2.Name = "lblTimeInState2";
            this.lblTimeInState2.Size = new System.Drawing.Size(77, 23);
            this.lblTimeInState2.StateCommon.Image.Transparency = -1F;
            this.lblTimeInState2.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeInState2.StateDisabled.Image.Transparency = -1F;
            this.lblTimeInState2.StateNormal.Image.Transparency = -1F;
            this.lblTimeInState2.TabIndex = 2;
            this.lblTimeInState2.Values.Text = "minutes.";
            // 
            // lblSpeed
            // 
            this.lblSpeed.Location = new System.Drawing.Point(94, 34);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(49, 23);
            this.lblSpeed.StateCommon.Image.Transparency = -1F;
            this.lblSpeed.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpeed.StateDisabled.Image.Transparency = -1F;
            this.lblSpeed.StateNormal.Image.Transparency = -1F;
            this.lblSpeed.TabIndex = 2;
            this.lblSpeed.Values.Text = "MPH";
            this.lblSpeed.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.kryptonLabel7);
            this.flowLayoutPanel1.Controls.Add(this.cmbHitTest);
            this.flowLayoutPanel1.Controls.Add(this.lblAnd);
            this.flowLayoutPanel1.Controls.Add(this.cmbCondition);
            this.flowLayoutPanel1.Controls.Add(this.spnSpeed);
            this.flowLayoutPanel1.Controls.Add(this.lblSpeed);
            this.flowLayoutPanel1.Controls.Add(this.lblTimeInState1);
            this.flowLayoutPanel1.Controls.Add(this.spnTimeInState);
            this.flowLayoutPanel1.Controls.Add(this.lblTimeInState2);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 242);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(457, 68);
            this.flowLayoutPanel1.TabIndex = 11;
            // 
            // chkIsAlert
            // 
            this.chkIsAlert.Location = new System.Drawing.Point(6, 316);
            this.chkIsAlert.Name = "chkIsAlert";
            this.chkIsAlert.OverrideFocus.Image.Transparency = -1F;
            this.chkIsAlert.Size = new System.Drawing.Size(215, 20);
            this.chkIsAlert.StateCommon.Image.Transparency = -1F;
            this.chkIsAlert.StateDisabled.Image.Transparency = -1F;
            this.chkIsAlert.StateNormal.Image.Transparency = -1F;
            this.chkIsAlert.TabIndex = 11;
            this.chkIsAlert.Values.Text = "Require dispatcher to acknowledge";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(0, 342);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(124, 20);
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 13;
            this.kryptonLabel2.Values.Text = "Email and Text Alerts";
            // 
            // lstContactGroups
            // 
            this.lstContactGroups.Location = new System.Drawing.Point(3, 368);
            this.lstContactGroups.Name = "lstContactGroups";
            this.lstContactGroups.Size = new System.Drawing.Size(213, 119);
            this.lstContactGroups.TabIndex = 12;
            // 
            // FenceConditionEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.kryptonLabel2);
            this.Controls.Add(this.lstContactGroups);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.radSpecificUsers);
            this.Controls.Add(this.radAllUsers);
            this.Controls.Add(this.lstUsers);
            this.Controls.Add(this.kryptonLabel1);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.chkIsAlert);
            this.DoubleBuffered = true;
            this.Name = "FenceConditionEditorControl";
            this.Size = new System.Drawing.Size(467, 515);
            ((System.ComponentModel.ISupportInitialize)(this.cmbHitTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCondition)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnTimeInState;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTimeInState1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckedListBox lstUsers;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radAllUsers;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radSpecificUsers;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnSpeed;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbHitTest;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblAnd;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbCondition;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTimeInState2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblSpeed;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkIsAlert;
        private UserControls.EmailContactList lstContactGroups;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
    }
}
