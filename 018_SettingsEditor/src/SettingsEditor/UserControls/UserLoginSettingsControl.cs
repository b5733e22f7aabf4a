/*
 * Edits the single GeneralSettings flag UseCurrentWindowsAccountAsUser through a check box. A row
 * of text above it tells the user where the dispatch users are managed.
 */
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Dispatch Users page. The users themselves are the nodes under it.
    /// </summary>
    public class UserLoginSettingsControl : SettingsPage, ISettingsControl<GeneralSettings>
    {
        private readonly KryptonCheckBox useWindowsAccount;

        public UserLoginSettingsControl()
        {
            // A null label lets the note use the full width of both columns.
            AddRow(null, new KryptonLabel { Text = "The dispatch users are listed under this page: add one with New User, rename or delete one from its menu." });
            useWindowsAccount = AddCheck("Use the current Windows account as the dispatch user");
        }

        public void SettingsToForm(GeneralSettings settings)
        {
            useWindowsAccount.Checked = settings.UseCurrentWindowsAccountAsUser;
        }

        public void FormToSettings(GeneralSettings settings)
        {
            settings.UseCurrentWindowsAccountAsUser = useWindowsAccount.Checked;
        }
    }
}
