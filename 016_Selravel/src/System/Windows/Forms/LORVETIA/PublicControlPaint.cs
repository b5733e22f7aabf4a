using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms.LORVETIA
{
    /// <summary>
    /// Hosts helper methods for painting controls.
    /// </summary>
    static class PublicControlPaint
    {
        public static void DrawBackgroundImage(Graphics g, Image img)
        {
        }

    } //end PublicControlPaint
} //end namespace
