/*
 * Keeps the keyboard shortcuts as an array that add and remove replace, each shortcut storing its
 * key as an int with modifier flags and an action id.
 */
using System;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// The keyboard shortcuts of the dispatch settings file.
    /// </summary>
    public class HotkeyFileSettings
    {
        public HotkeyConfig[] HotKeys = new HotkeyConfig[] { };

        public void AddHotkey(HotkeyConfig config)
        {
            // Resize gives a copy one longer; the config goes in its last slot, with no duplicate
            // check.
            Array.Resize(ref HotKeys, HotKeys.Length + 1);
            HotKeys[HotKeys.Length - 1] = config;
        }

        public void RemoveHotkey(HotkeyConfig config)
        {
            // Drops every entry that is this same reference.
            HotKeys = Array.FindAll(HotKeys, h => h != config);
        }
    }

    /// <summary>
    /// A key combination and the action it runs.
    /// </summary>
    public class HotkeyConfig
    {
        public string FriendlyName = "";
        public int Key;
        public bool Ctrl;
        public bool Alt;
        public bool Shift;
        public uint ActionId;

        public HotkeyConfig(Keys key, bool ctrl, bool alt, bool shift, uint actionId)
        {
            Key = (int)key;
            Ctrl = ctrl;
            Alt = alt;
            Shift = shift;
            ActionId = actionId;
            // keyCmd reads the fields set above, so this line comes last.
            FriendlyName = keyCmd.GetName();
        }

        public HotkeyLib.KeyCmd keyCmd
        {
            get { return new HotkeyLib.KeyCmd { Key = (Keys)Key, Ctrl = Ctrl, Alt = Alt, Shift = Shift }; }
        }
    }
}
