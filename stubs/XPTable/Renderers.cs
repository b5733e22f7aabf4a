// Stand-in for XPTable's renderers: the drag-and-drop renderer the designer code sets.
using System.Drawing;

namespace XPTable.Renderers
{
    /// <summary>
    /// Kept for the designer; this stand-in has no row drag and drop, so nothing draws with it.
    /// </summary>
    public class DragDropRenderer
    {
        public Color ForeColor { get; set; } = Color.Red;
    }
}
