using System.Drawing;

namespace Selravel.GUI.Designers
{
    /// <summary>
    /// Shows and reads a colour as text in the property grid, alpha included.
    /// </summary>
    public class AdobeColorConverter : ColorConverter
    {
    }
}
