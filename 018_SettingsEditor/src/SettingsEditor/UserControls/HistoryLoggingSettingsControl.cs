/*
 * Edits a DBSettings object through a check box and a folder text box. SettingsToForm copies
 * Enabled and Path into the controls, and FormToSettings copies them back. A Browse button fills
 * the text box from a folder dialog, so the folder can be typed or picked.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The History Logging page: whether the console keeps its history database, and its folder.
    /// </summary>
    public class HistoryLoggingSettingsControl : SettingsPage, ISettingsControl<DBSettings>
    {
        private readonly KryptonCheckBox enabled;
        private readonly KryptonTextBox path;

        public HistoryLoggingSettingsControl()
        {
            enabled = AddCheck("Log calls, texts, alerts and positions to the history database");
            path = AddText("Folder");
            KryptonButton browse = AddRow(null, new KryptonButton { Text = "Browse..." });
            // AddRow anchors every control to both sides. Setting Right afterwards keeps the
            // full-width button at its natural size on the right edge instead of stretched across
            // the row.
            browse.Anchor = AnchorStyles.Right;
            browse.Click += (s, e) =>
            {
                // The dialog opens at the folder already typed. Cancelling it leaves the text as
                // it was.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = path.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        path.Text = dialog.SelectedPath;
                    }
                }
            };
        }

        public void SettingsToForm(DBSettings settings)
        {
            enabled.Checked = settings.Enabled;
            path.Text = settings.Path;
        }

        public void FormToSettings(DBSettings settings)
        {
            settings.Enabled = enabled.Checked;
            settings.Path = path.Text;
        }
    }
}
