/*
 * A TableLayoutPanel that enables double buffering on construction, reducing repaint flicker.
 */
using System.Windows.Forms;

namespace SelvoRix.Config_Wizard
{
    class TableLayoutPanelEx : TableLayoutPanel
    {
        public TableLayoutPanelEx()
            : base()
        {
            this.DoubleBuffered = true;
        }
    }
}
