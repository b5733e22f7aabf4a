/*
 * A wizard page that chooses which subscriber an action targets: intercom, the default contact,
 * the subscriber selected in the subscribers or missed call list, a static subscriber, or
 * e-mail/text alert contact groups. A constructor loads the saved WizardSelectUserSettings into
 * the radio buttons and then wires their change events. Each later change, and
 * ValidateWizardControl, runs UpdateChanges. UpdateChanges writes the chosen mode, static user and
 * checked group UIDs back into the settings and raises OnWizardFormChange with whether the wizard
 * may continue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TurboVUi;
using System.Linq;
using System.Collections.Generic;

namespace SelvoRix.Config_Wizard
{
    public partial class WizardSelectUser : UserControl, IWizardUserControl
    {
        public event OnWizardFormChangeDel OnWizardFormChange;
        /// <summary>
        /// Replaced by the settings passed to a constructor; UpdateChanges writes the user's
        /// choices into it.
        /// </summary>
        private WizardSelectUserSettings settings = new WizardSelectUserSettings();

        /// <summary>
        /// Null unless the five-argument constructor is used; while it is null, the e-mail/text
        /// alert option and its group list stay hidden.
        /// </summary>
        private ContactSettings _contactSettings;

        /// <summary>
        /// These flags are fixed at construction, and UpdateChanges reads them to decide whether
        /// the chosen option may let the wizard continue.
        /// </summary>
        private bool allowAllCall = false;
        private bool allowDefaultContact = false;
        private bool allowIntercom = false;

        public WizardSelectUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// _contactSettings must be set before WizardSelectUserInit runs, because that method reads
        /// it to decide whether the alert group option is shown.
        /// </summary>
        public WizardSelectUser(WizardSelectUserSettings settings, bool allowAllCall, bool allowDefaultContact, bool allowIntercom, ContactSettings contactSettings) : this()
        {
            _contactSettings = contactSettings;
            WizardSelectUserInit(settings, allowAllCall, allowDefaultContact, allowIntercom);
        }

        /// <summary>
        /// Leaves _contactSettings null, so the e-mail/text alert option is never shown.
        /// </summary>
        public WizardSelectUser(WizardSelectUserSettings settings, bool allowAllCall, bool allowDefaultContact, bool allowIntercom) : this()
        {
           WizardSelectUserInit(settings, allowAllCall, allowDefaultContact, allowIntercom);

        }

        private void WizardSelectUserInit(WizardSelectUserSettings settings, bool allowAllCall, bool allowDefaultContact, bool allowIntercom)
        {
            this.settings = settings;
            this.allowAllCall = allowAllCall;
            this.allowDefaultContact = allowDefaultContact;
            defaultContact.Enabled = allowDefaultContact;
            this.allowIntercom = allowIntercom;
            intercom.Enabled = allowIntercom;
            // The list starts disabled and is enabled only when alert group mode is restored below
            // or its radio button is later checked.
            emailContactList.Enabled = false;

            if (_contactSettings == null)
            {
                emailTextAlertGroup.Enabled = false;
                emailTextAlertGroup.Visible = false;
                emailTextAlertGroup.Checked = false;
                emailContactList.Visible = false;
            }
            else
            {
                emailTextAlertGroup.Visible = true;
                emailContactList.Visible = true;
                // With no contact groups the option is visible but cannot be chosen, and the list
                // is left unfilled.
                if (_contactSettings.contactGroups.Count > 0)
                {
                    emailTextAlertGroup.Enabled = true;
                    emailContactList.SetContactGroups(_contactSettings.contactGroups);
                }
                else
                {
                    emailTextAlertGroup.Enabled = false;
                }
            }

            // One radio button is checked to restore the saved mode, and the static user picker is
            // usable only in static mode. An unknown mode, or alert group mode with no groups or
            // no saved notifications, falls back to the static user option.
            if (settings.SelectedUserMode == WizardSelectUserMode.Intercom)
            {
                intercom.Checked = true;
                selectStaticUser.Enabled = false;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.CurrentlySelected)
            {
                selectedUser.Checked = true;
                selectStaticUser.Enabled = false;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.DefaultContact)
            {
                defaultContact.Checked = true;
                selectStaticUser.Enabled = false;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.MissedCallUser)
            {
                missedCallUser.Checked = true;
                selectStaticUser.Enabled = false;
            }
            // handle email/text alert group
            // check if the only selected group was deleted from the configuration
            else if (settings.SelectedUserMode == WizardSelectUserMode.EmailTextAlertGroup && _contactSettings != null && (_contactSettings.contactGroups.Count > 0 && settings.EmergencyNotifications.Count > 0))
            {
                emailTextAlertGroup.Checked = true;
                emailContactList.Enabled = true;
                emailContactList.SetChecked(settings.EmergencyNotifications);
            }
            else
            {
                // others don't keep the static user, so alway use the SettingsUser as the static user in the UI
                staticUser.Checked = true;
                selectStaticUser.Enabled = true;
            }

            // The picker shows the saved static user in every mode, so switching back to static
            // mode brings back the earlier choice.
            selectStaticUser.SelectedUser = UserToSettingsConverter.GetUserFromUserSettings(settings.StaticUser);

            // The handlers are attached only after the initial Checked values are set, so
            // restoring the saved state neither runs UpdateChanges nor raises OnWizardFormChange.
            this.intercom.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.staticUser.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.selectedUser.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.defaultContact.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.missedCallUser.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.emailTextAlertGroup.CheckedChanged += new EventHandler(selectUserOption_CheckedChanged);
            this.selectStaticUser.OnSubscriberSelected += new MethodInvoker(selectStaticUser_OnSubscriberSelected);
            this.emailContactList.SelectedValueChanged += EmailContactList_SelectedValueChanged;
        }

        private void EmailContactList_SelectedValueChanged(object sender, EventArgs e)
        {
            this.UpdateChanges();
        }

        public string GetWizardTitleText()
        {
            return "Select a User";
        }

        public Image GetWizardTitleIcon()
        {
            return SettingsEditor.Properties.Resources.user;
        }

        public WizardLayoutMode GetWizardLayoutMode()
        {
            return WizardLayoutMode.Centered;
        }

        /// <summary>
        /// Shared by all six radio buttons: the picker and the group list follow their own option's
        /// checked state before the settings are recomputed.
        /// </summary>
        private void selectUserOption_CheckedChanged(object sender, EventArgs e)
        {
            selectStaticUser.Enabled = staticUser.Checked;
            emailContactList.Enabled = emailTextAlertGroup.Checked;

            UpdateChanges();
        }

        private void selectStaticUser_OnSubscriberSelected()
        {
            UpdateChanges();
        }

        public void ValidateWizardControl()
        {
            UpdateChanges();
        }

        /// <summary>
        /// The buttons are tested in a fixed order and the first checked one sets the mode; if none
        /// is checked, the previous SelectedUserMode is kept.
        /// </summary>
        private void UpdateChanges()
        {
            if (intercom.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.Intercom;
            }
            else if (selectedUser.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.CurrentlySelected;
            }
            else if (defaultContact.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.DefaultContact;
            }
            else if (missedCallUser.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.MissedCallUser;
            }
            else if (staticUser.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.StaticUser;
            }
            else if (emailTextAlertGroup.Checked)
            {
                settings.SelectedUserMode = WizardSelectUserMode.EmailTextAlertGroup;
            }
            // The static user and the checked groups are saved whatever the mode.
            settings.StaticUser = UserToSettingsConverter.GetUserSettingsFromUser(this.selectStaticUser.SelectedUser);
            // Only the UIDs of the checked groups are kept; if no group is checked, the list is
            // empty.
            settings.EmergencyNotifications = new List<int>(emailContactList.GetCheckedContactGroups().Select(s => s.contactGroupUID));

            // Stays false for any mode not matched below, which blocks the wizard from moving on.
            bool next = false;
            // If they are using the selected user from the tracking grid
            if (settings.SelectedUserMode == WizardSelectUserMode.CurrentlySelected ||
                settings.SelectedUserMode == WizardSelectUserMode.MissedCallUser)
            {
                next = true;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.DefaultContact && allowDefaultContact == true)
            {
                next = true;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.StaticUser)
            {
                // Only allow all call if allowed
                if (settings.StaticUser.Id != 0u && settings.StaticUser.Type != UserTypeFileSettings.None &&
                    (allowAllCall ||
                     !allowAllCall && !TurboVUi.User.IsAllCall(settings.StaticUser.Id)))
                {
                    // Reached only for a nonzero Id with a Type other than None. An all-call Id
                    // also needs allowAllCall; for example, Id 0 blocks whatever allowAllCall is.
                    next = true;
                }
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.Intercom && allowIntercom == true)
            {
                next = true;
            }
            else if (settings.SelectedUserMode == WizardSelectUserMode.EmailTextAlertGroup && settings.EmergencyNotifications.Count > 0)
            {
                // only allow continuing if there are notifications
                next = true;
            }

                // Raised on every update, even when the result has not changed.
                OnWizardFormChange?.Invoke(next);
        }


        /// <summary>
        /// Null means this page adds no further pages.
        /// </summary>
        public IWizardUserControl[] GetNextWizardControls()
        {
            return null;
        }
    }
}
