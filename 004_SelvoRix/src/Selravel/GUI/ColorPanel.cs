using System.ComponentModel;
using System.Windows.Forms;

namespace Selravel.GUI
{
    /// <summary>
    /// The panel that the colour swatches derive from; it only adds a component container.
    /// </summary>
    public class ColorPanel : Panel
    {
        private IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        public ColorPanel()
        {
        }
    }
}
