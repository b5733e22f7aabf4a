/*
 * Enums for when a toolbar button is visible, where the toolbar docks, and its Left, Center or
 * Right orientation.
 */
using Shared;

namespace SelvoRix
{
    public enum ToolbarButtonVisibility
    {
        Always,
        Never,
        [EnumDescription("Edit mode only")]
        EditModeOnly
    }

    public enum ToolbarDockMode
    {
        Top,
        Bottom,
        None
    }

    public enum ToolbarOrientation
    {
        Left,
        Center,
        Right
    }
}
