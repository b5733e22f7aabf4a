/*
 * Shows a fixed-size dialog with a hue box, a hue slider and an alpha slider, and keeps the three
 * in sync so that moving any one updates the other two. The slider and box handlers carry the
 * alpha slider's current alpha over to the new colour, while the alpha slider passes its full ARGB
 * value on. SelectedColor is read from the alpha slider, and OK or Cancel close the dialog by
 * setting DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelvoRix;

namespace DispatchCore.Controls
{
    public class SimpleAdobeColorPicker : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private SelvoRix.VerticalColorSlider sldColor;
        private SelvoRix.AdobeColorBox colorBox;
        private SelvoRix.VerticalColorSlider sldAlpha;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;

        public SimpleAdobeColorPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs first through this(), because the SelectedColor setter writes
        /// to controls it creates.
        /// </summary>
        public SimpleAdobeColorPicker(Color color)
            : this()
        {
            SelectedColor = color;
        }

        #region Event Handlers
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }


        /// <summary>
        /// Color.FromArgb(alpha, baseColor) keeps the chosen alpha and takes only the RGB. For
        /// example, with alpha 128 and a pure red hue picked, sldAlpha becomes (128, 255, 0, 0).
        /// </summary>
        private void sldColor_Scroll(System.Object sender, System.EventArgs e)
        {
            byte alpha = sldAlpha.RGB.A;
            sldAlpha.RGB = Color.FromArgb(alpha, sldColor.RGB);
            colorBox.RGB = sldColor.RGB;
        }

        private void sldAlpha_Scroll(System.Object sender, System.EventArgs e)
        {
            // The alpha slider holds the complete ARGB value, so it is copied to both other
            // controls unchanged.
            sldColor.RGB = sldAlpha.RGB;
            colorBox.RGB = sldAlpha.RGB;
        }
        #endregion

        /// <summary>
        /// The selected ARGB color
        /// </summary>
        public Color SelectedColor
        {
            // sldAlpha is the only control whose alpha every handler keeps, so it is the source of
            // the full selected colour.
            get { return sldAlpha.RGB; }

            set
            {
                colorBox.RGB = value;
                sldColor.RGB = value;
                sldAlpha.RGB = value;
            }
        }

        /// <summary>
        /// Same merge as sldColor_Scroll: alpha from sldAlpha, RGB from the box.
        /// </summary>
        private void colorBox_Scroll(object sender, EventArgs e)
        {
            byte alpha = sldAlpha.RGB.A;
            sldAlpha.RGB = Color.FromArgb(alpha, colorBox.RGB);
            sldColor.RGB = colorBox.RGB;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SelvoRix.AdobeColors.HSL hsl1 = new SelvoRix.AdobeColors.HSL();
            SelvoRix.AdobeColors.HSL hsl2 = new SelvoRix.AdobeColors.HSL();
            SelvoRix.AdobeColors.HSL hsl3 = new SelvoRix.AdobeColors.HSL();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.colorBox = new SelvoRix.AdobeColorBox();
            this.sldAlpha = new SelvoRix.VerticalColorSlider();
            this.sldColor = new SelvoRix.VerticalColorSlider();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.colorBox);
            this.kryptonPanel1.Controls.Add(this.sldAlpha);
            this.kryptonPanel1.Controls.Add(this.sldColor);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(384, 319);
            this.kryptonPanel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(278, 282);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 25);
            this.btnCancel.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.btnCancel.StateCommon.Border.Rounding = 3F;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(178, 282);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(94, 25);
            this.btnOK.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.btnOK.StateCommon.Border.Rounding = 3F;
            this.btnOK.TabIndex = 3;
            this.btnOK.Values.Text = "OK";
            this.btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // colorBox
            // 
            this.colorBox.BackColor = System.Drawing.Color.Transparent;
            this.colorBox.DrawStyle = SelvoRix.AdobeColorBox.eDrawStyle.Hue;
            hsl1.H = 0D;
            hsl1.L = 1D;
            hsl1.S = 1D;
            this.colorBox.HSL = hsl1;
            this.colorBox.Location = new System.Drawing.Point(12, 12);
            this.colorBox.Name = "colorBox";
            this.colorBox.RGB = System.Drawing.Color.Red;
            this.colorBox.Size = new System.Drawing.Size(260, 260);
            this.colorBox.TabIndex = 0;
            this.colorBox.Scroll += new System.EventHandler(colorBox_Scroll);
            // 
            // sldAlpha
            // 
            this.sldAlpha.BackgroundImage = global::DispatchCoreGUI.Properties.Resources.checker_tile;
            this.sldAlpha.DrawStyle = SelvoRix.VerticalColorSlider.eDrawStyle.Alpha;
            hsl2.H = 0D;
            hsl2.L = 1D;
            hsl2.S = 1D;
            this.sldAlpha.HSL = hsl2;
            this.sldAlpha.Location = new System.Drawing.Point(324, 12);
            this.sldAlpha.Name = "sldAlpha";
            this.sldAlpha.RGB = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.sldAlpha.Size = new System.Drawing.Size(40, 260);
            this.sldAlpha.TabIndex = 2;
            this.sldAlpha.Scroll += new System.EventHandler(sldAlpha_Scroll);
            // 
            // sldColor
            // 
            this.sldColor.BackColor = System.Drawing.Color.Transparent;
            this.sldColor.DrawStyle = SelvoRix.VerticalColorSlider.eDrawStyle.Hue;
            hsl3.H = 0D;
            hsl3.L = 1D;
            hsl3.S = 1D;
            this.sldColor.HSL = hsl3;
            this.sldColor.Location = new System.Drawing.Point(278, 12);
            this.sldColor.Name = "sldColor";
            this.sldColor.RGB = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.sldColor.Size = new System.Drawing.Size(40, 260);
            this.sldColor.TabIndex = 1;
            this.sldColor.Scroll += new System.EventHandler(sldColor_Scroll);
            // 
            // SimpleAdobeColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 319);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleAdobeColorPicker";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pick a Color...";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
