using System.Windows.Forms;

namespace HotkeyLib
{
    /// <summary>
    /// A key combination: a key with any of Ctrl, Alt and Shift.
    /// </summary>
    public class KeyCmd
    {
        public Keys Key { get; set; }
        public bool Ctrl { get; set; }
        public bool Alt { get; set; }
        public bool Shift { get; set; }

        /// <summary>
        /// The combination as it is written, for example "Ctrl+Alt+F13"; one name for each
        /// combination.
        /// </summary>
        public string GetName()
        {
            return (Ctrl ? "Ctrl+" : "") + (Alt ? "Alt+" : "") + (Shift ? "Shift+" : "") + Key;
        }
    }
}
