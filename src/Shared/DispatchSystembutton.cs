using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// A button of the console's system controls; the console's translation names its assembly
    /// through this type.
    /// </summary>
    public class DispatchSystembutton : Button
    {
    }
}
