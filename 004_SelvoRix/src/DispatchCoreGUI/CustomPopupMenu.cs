using System.Windows.Forms;

namespace DispatchCoreGUI
{
    /// <summary>
    /// A drop-down that shows one control, such as a slider, and closes when the user clicks
    /// elsewhere.
    /// </summary>
    public class CustomPopupMenu : ToolStripDropDown
    {
        public CustomPopupMenu(Control content)
        {
            Padding = Padding.Empty;
            Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size, Margin = Padding.Empty });
        }
    }
}
