namespace SelvoRix.Config_Wizard
{
    partial class WizardTelemetryIOOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardTelemetryIOOptions));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnInput = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.btnOutput = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnInput);
            this.flowLayoutPanel1.Controls.Add(this.btnOutput);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(217, 133);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // btnInput
            // 
            this.btnInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInput.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.btnInput.Checked = true;
            this.btnInput.Location = new System.Drawing.Point(3, 3);
            this.btnInput.Name = "btnInput";
            this.btnInput.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnInput.Size = new System.Drawing.Size(200, 47);
            this.btnInput.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.btnInput.StateCommon.Border.GraphicsHint = ComponentFactory.Krypton.Toolkit.PaletteGraphicsHint.AntiAlias;
            this.btnInput.StateCommon.Border.Rounding = 10;
            this.btnInput.StateCommon.Border.Width = 1;
            this.btnInput.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnInput.StateCommon.Content.Image.Transparency = 0.1F;
            this.btnInput.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnInput.TabIndex = 4;
            this.btnInput.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnDigital.Values.Image")));
            this.btnInput.Values.Text = "    Input";
            this.btnInput.CheckedChanged += new System.EventHandler(this.btnInput_CheckedChanged);
            // 
            // btnOutput
            // 
            this.btnOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOutput.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.btnOutput.Location = new System.Drawing.Point(3, 56);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnOutput.Size = new System.Drawing.Size(200, 47);
            this.btnOutput.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.btnOutput.StateCommon.Border.GraphicsHint = ComponentFactory.Krypton.Toolkit.PaletteGraphicsHint.AntiAlias;
            this.btnOutput.StateCommon.Border.Rounding = 10;
            this.btnOutput.StateCommon.Border.Width = 1;
            this.btnOutput.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnOutput.StateCommon.Content.Image.Transparency = 1F;
            this.btnOutput.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnOutput.TabIndex = 3;
            this.btnOutput.Values.Text = "    Output";
            this.btnOutput.CheckedChanged += new System.EventHandler(this.btnOutput_CheckedChanged);
            // 
            // WizardTelemetryIOOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "WizardTelemetryIOOptions";
            this.Size = new System.Drawing.Size(217, 133);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton btnInput;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton btnOutput;
    }
}
