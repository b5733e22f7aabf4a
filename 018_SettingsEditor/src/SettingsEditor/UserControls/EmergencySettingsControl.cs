/*
 * Edits what clearing an emergency does and which contact groups are alerted. The group list is
 * refilled from the shared contact settings on each load, so groups added on other pages appear.
 * The checked groups are saved as their ids.
 */
using System;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Emergencies page: what clearing an emergency does to the radio, and the contact groups
    /// that an emergency is mailed to.
    /// </summary>
    public class EmergencySettingsControl : SettingsPage, ISettingsControl<GeneralSettings>
    {
        private readonly ContactSettings contactSettings;
        private readonly KryptonComboBox clearedAction;
        private readonly EmailContactList notifications;

        public EmergencySettingsControl(ContactSettings contactSettings)
        {
            this.contactSettings = contactSettings;
            // The choice lists the enum's member names, so SettingsToForm selects a value with
            // ToString and FormToSettings parses the name back with Enum.Parse.
            clearedAction = AddChoice("When cleared", Enum.GetNames(typeof(EmergencyClearedOpt)));
            notifications = AddRow("Alert groups", new EmailContactList { Height = 120 });
        }

        public void SettingsToForm(GeneralSettings settings)
        {
            clearedAction.SelectedItem = settings.emergencyClearedAction.ToString();
            // The groups must be listed before SetChecked, which only checks items already in the
            // list. A stored id with no listed group is therefore dropped on the next save.
            notifications.SetContactGroups(contactSettings.contactGroups);
            notifications.SetChecked(settings.EmergencyNotifications);
        }

        public void FormToSettings(GeneralSettings settings)
        {
            settings.emergencyClearedAction = (EmergencyClearedOpt)Enum.Parse(typeof(EmergencyClearedOpt), (string)clearedAction.SelectedItem);
            settings.EmergencyNotifications = notifications.GetCheckedContactGroups().ConvertAll(g => g.contactGroupUID);
        }
    }
}
