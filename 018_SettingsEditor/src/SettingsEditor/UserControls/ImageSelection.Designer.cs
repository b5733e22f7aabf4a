namespace SettingsEditor.UserControls
{
    partial class ImageSelection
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
            this.radQuickImages = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radBrowseImages = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonListBox1 = new ComponentFactory.Krypton.Toolkit.KryptonListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // radQuickImages
            // 
            this.radQuickImages.Checked = true;
            this.radQuickImages.Location = new System.Drawing.Point(3, 3);
            this.radQuickImages.Name = "radQuickImages";
            this.radQuickImages.Size = new System.Drawing.Size(137, 20);
            this.radQuickImages.TabIndex = 0;
            this.radQuickImages.Values.Text = "Select existing image";
            // 
            // radBrowseImages
            // 
            this.radBrowseImages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.radBrowseImages.Location = new System.Drawing.Point(6, 205);
            this.radBrowseImages.Name = "radBrowseImages";
            this.radBrowseImages.Size = new System.Drawing.Size(118, 20);
            this.radBrowseImages.TabIndex = 0;
            this.radBrowseImages.Values.Text = "Browse for image";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnBrowse.Enabled = false;
            this.btnBrowse.Location = new System.Drawing.Point(21, 231);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Values.Text = "Browse...";
            // 
            // kryptonListBox1
            // 
            this.kryptonListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.kryptonListBox1.Location = new System.Drawing.Point(21, 30);
            this.kryptonListBox1.Name = "kryptonListBox1";
            this.kryptonListBox1.Size = new System.Drawing.Size(181, 169);
            this.kryptonListBox1.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Location = new System.Drawing.Point(217, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(327, 243);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // ImageSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.kryptonListBox1);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.radBrowseImages);
            this.Controls.Add(this.radQuickImages);
            this.Name = "ImageSelection";
            this.Size = new System.Drawing.Size(557, 269);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radQuickImages;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radBrowseImages;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private ComponentFactory.Krypton.Toolkit.KryptonListBox kryptonListBox1;
        private System.Windows.Forms.PictureBox pictureBox1;

    }
}
