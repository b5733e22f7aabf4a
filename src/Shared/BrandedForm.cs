using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// The base of the programs' windows.
    /// </summary>
    public class BrandedForm : Form
    {
    }
}
