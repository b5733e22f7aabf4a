using System.ComponentModel;
using System.Windows.Forms;

namespace Selravel.GUI
{
    /// <summary>
    /// A plain class rather than a Control; it only holds a component container.
    /// </summary>
    internal class ColorPanel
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
