/*
 * Lets a user pick a subscriber by typing a numeric id and choosing one of four type entries, and
 * converts between those two fields and a User through UserToSettingsConverter. Any change to
 * either field raises OnSubscriberSelected, so a listener can read SelectedUser again.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using TurboVUi;

namespace SelvoRix.Config_Wizard
{
    /// <summary>
    /// Picks a subscriber by its radio id and its type (digital or MDC, private or group); each
    /// change raises OnSubscriberSelected.
    /// </summary>
    public class SelectSubscriberCtrl : UserControl
    {
        /// <summary>
        /// The range runs up to uint.MaxValue, which keeps the uint cast in SelectedUser within
        /// range.
        /// </summary>
        private readonly KryptonNumericUpDown id = new KryptonNumericUpDown { Name = "id", Maximum = uint.MaxValue, Width = 100, Dock = DockStyle.Left };
        private readonly KryptonComboBox type = new KryptonComboBox { Name = "type", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };

        public event MethodInvoker OnSubscriberSelected;

        public SelectSubscriberCtrl()
        {
            type.Items.AddRange(new object[] { UserTypeFileSettings.DigitalPrivate, UserTypeFileSettings.DigitalGroup, UserTypeFileSettings.MDCPrivate, UserTypeFileSettings.MDCGroup });
            type.SelectedIndex = 0;
            // Type is added before id because docked controls are laid out from the last one
            // added: id takes its 100 pixels at the left, and type fills the rest.
            Controls.Add(type);
            Controls.Add(id);
            id.ValueChanged += (sender, e) => OnSubscriberSelected?.Invoke();
            type.SelectedIndexChanged += (sender, e) => OnSubscriberSelected?.Invoke();
        }

        public User SelectedUser
        {
            get { return UserToSettingsConverter.GetUserFromUserSettings(new UserFileSettings { Id = (uint)id.Value, Type = (UserTypeFileSettings)type.SelectedItem }); }
            set
            {
                UserFileSettings settings = UserToSettingsConverter.GetUserSettingsFromUser(value);
                id.Value = settings.Id;
                // None has no entry in the list, so the previous type stays selected.
                if (settings.Type != UserTypeFileSettings.None)
                {
                    type.SelectedItem = settings.Type;
                }
            }
        }
    }
}
