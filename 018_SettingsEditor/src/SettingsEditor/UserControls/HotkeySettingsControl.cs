using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using HotkeyLib;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    public class KeyChangedEventArgs : EventArgs
    {
        public KeyCmd keyCmd;
    }

    /// <summary>
    /// A hot key's page: the key combination, taken by pressing it in the Key box (KeyCmdChanged
    /// tells the node), and the action it runs.
    /// </summary>
    public class HotkeySettingsControl : SettingsPage, ISettingsControl<HotkeyConfig>
    {
        private readonly ActionsSettings actions;
        private readonly KryptonTextBox key;
        private readonly ActionSelectionComboBox action;

        public event EventHandler<KeyChangedEventArgs> KeyCmdChanged;

        public HotkeySettingsControl(ActionsSettings actions, DispatchLicenseSettings license, DispatchFileSettings settings)
        {
            this.actions = actions;
            key = AddText("Key (press it here)");
            key.Name = "key";
            key.ReadOnly = true;
            key.ShortcutsEnabled = false;
            key.KeyDown += Key_KeyDown;
            action = AddRow("Action", new ActionSelectionComboBox { Name = "action" });
        }

        /// <summary>
        /// A key pressed with its modifiers is the new combination; a modifier alone is not.
        /// </summary>
        private void Key_KeyDown(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu || e.KeyCode == Keys.ShiftKey)
            {
                return;
            }
            KeyCmd keyCmd = new KeyCmd { Key = e.KeyCode, Ctrl = e.Control, Alt = e.Alt, Shift = e.Shift };
            key.Text = keyCmd.GetName();
            KeyCmdChanged?.Invoke(this, new KeyChangedEventArgs { keyCmd = keyCmd });
        }

        public void SettingsToForm(HotkeyConfig settings)
        {
            key.Text = settings.keyCmd.GetName();
            action.SetActions(actions.ActionList);
            action.SelectedAction = settings.ActionId;
        }

        public void FormToSettings(HotkeyConfig settings)
        {
            settings.ActionId = action.SelectedAction;
        }
    }
}
