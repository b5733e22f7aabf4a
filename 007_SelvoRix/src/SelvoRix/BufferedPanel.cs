using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// A panel painted through a back buffer, so that it does not flicker.
    /// </summary>
    public class BufferedPanel : Panel
    {
        public BufferedPanel()
        {
            DoubleBuffered = true;
        }
    }
}
