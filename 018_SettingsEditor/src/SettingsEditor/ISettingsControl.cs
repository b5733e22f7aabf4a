using System.Windows.Forms;

namespace SettingsEditor
{
    /// <summary>
    /// A page of the settings dialog: SettingsToForm shows a settings object, FormToSettings writes
    /// what was edited back into it.
    /// </summary>
    public interface ISettingsControl<T>
    {
        void SettingsToForm(T settings);
        void FormToSettings(T settings);
    }

    public delegate void OnTreeNodeMenuItemClickedDel(string item);

    public delegate void Rename(string name);

    public enum DialogButton
    {
        OK,
        CANCEL
    }

    public delegate void DialogButtonPressed(DialogButton button);

    /// <summary>
    /// A page that only shows a message, for a node whose feature is not available.
    /// </summary>
    public class EmptySettingsControl : UserControl
    {
        public EmptySettingsControl(string message)
        {
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(12) });
        }
    }

    /// <summary>
    /// A page with nothing to edit, shown by a node that only groups others.
    /// </summary>
    public class LicensePanel : UserControl, ISettingsControl<object>
    {
        public void SettingsToForm(object settings)
        {
        }

        public void FormToSettings(object settings)
        {
        }
    }
}
