using System;
using System.Windows.Forms;

// Placeholder until the hot keys join (issue 18): the members the settings dialog calls.
namespace HotkeyLib
{
    public class KeyCmd
    {
        public Keys Key { get; set; }
        public bool Ctrl { get; set; }
        public bool Alt { get; set; }
        public bool Shift { get; set; }

        public string GetName()
        {
            throw new NotImplementedException("The hot keys join with issue 18.");
        }
    }
}
