/*
 * Shows a color swatch whose Color property is the panel's BackColor. Clicking opens a modal
 * AdobeColorPicker seeded with the current color, and the picked color is stored and repainted
 * only when the picker closes with OK.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Selravel.GUI.Designers;

namespace Selravel.GUI
{
  public class SolidColorSelectionPanel : ColorPanel
  {
    private System.ComponentModel.IContainer components = null;
    public SolidColorSelectionPanel()
    {
      InitializeComponent();
      this.DoubleBuffered = true;
    }

    [
    Editor(typeof(AdobeColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
    TypeConverter(typeof(AdobeColorConverter))
    ]
    public Color Color
    {
      get
      {
        return this.BackColor;
      }
      set
      {
        this.BackColor = value;
        this.Refresh();
      }
    }

    private void SolidColorSelectionPanel_MouseClick(object sender, MouseEventArgs e)
    {
      AdobeColorPicker form = new AdobeColorPicker(this.Color);
      DialogResult result = form.ShowDialog();
      if (result == DialogResult.OK)
        this.Color = form.Color;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolidColorSelectionPanel));
      this.SuspendLayout();
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.Name = "SolidColorSelectionPanel";
      this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SolidColorSelectionPanel_MouseClick);
      this.ResumeLayout(false);
    }
  }
}
