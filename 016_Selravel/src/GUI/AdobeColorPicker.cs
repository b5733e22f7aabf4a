using System.Drawing;
using System.Windows.Forms;

namespace Selravel.GUI
{
    /// <summary>
    /// The colour dialog that the colour panels open, starting at the given colour; Color holds
    /// the colour chosen.
    /// </summary>
    public class AdobeColorPicker : ColorDialog
    {
        public AdobeColorPicker(Color color)
        {
            FullOpen = true;
            Color = color;
        }
    }
}
