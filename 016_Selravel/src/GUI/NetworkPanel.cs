/*
 * An empty user control with a default size of 305 by 150, set up only by designer-generated
 * layout code. Dispose releases the designer's component container, which stays null unless
 * designer code fills it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selravel.GUI
{
    public class NetworkPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public NetworkPanel() : base()
        {
            // dieser Aufruf ist erforderlich fr den Designer
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent() 
        {
            this.SuspendLayout();
            // 
            // NetworkPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NetworkPanel";
            this.Size = new System.Drawing.Size(305, 150);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
