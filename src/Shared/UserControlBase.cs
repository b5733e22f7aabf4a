using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// A user control of the console; its assembly holds the images that the console's controls
    /// share (Properties.Resources).
    /// </summary>
    public class UserControlBase : UserControl
    {
    }
}
