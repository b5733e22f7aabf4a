/*
 * Edits one contact's e-mail address. Every change to the box raises OnRenamed with the new text,
 * so the node's name follows typing. SettingsToForm fills the box and FormToSettings writes it
 * back.
 */
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// An e-mail contact of a group: its address, which also names its node.
    /// </summary>
    public class EmailContactPanel : SettingsPage, ISettingsControl<SettingsContact>
    {
        private readonly KryptonTextBox address;

        public event Rename OnRenamed;

        public EmailContactPanel()
        {
            address = AddText("E-mail address");
            address.TextChanged += (s, e) => OnRenamed?.Invoke(address.Text);
        }

        public void SettingsToForm(SettingsContact settings)
        {
            // Setting Text here also raises OnRenamed.
            address.Text = settings.emailAddress;
        }

        public void FormToSettings(SettingsContact settings)
        {
            settings.emailAddress = address.Text;
        }
    }
}
