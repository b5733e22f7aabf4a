using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// A mobile contact of a group: the phone number, which names its node, and the carrier whose
    /// e-mail to text gateway it is reached through, or a gateway of its own.
    /// </summary>
    public class MobileContactPanel : SettingsPage, ISettingsControl<SettingsContact>
    {
        private readonly KryptonTextBox number, customGateway;
        private readonly KryptonComboBox carrier;

        public event Rename OnRename;

        public MobileContactPanel()
        {
            number = AddText("Phone number");
            carrier = AddChoice("Carrier", MobileContactCreator.GetAllFriendlyNames().ToArray());
            customGateway = AddText("Other carrier's gateway");
            number.TextChanged += (s, e) => OnRename?.Invoke(number.Text);
            carrier.SelectedIndexChanged += (s, e) => customGateway.Enabled = carrier.SelectedIndex == 0;
        }

        public void SettingsToForm(SettingsContact settings)
        {
            number.Text = settings.phoneNumber;
            carrier.SelectedItem = MobileContactCreator.GetCarrierInfoFor(settings.carrier).FriendlyName;
            customGateway.Text = settings.customSMS;
        }

        public void FormToSettings(SettingsContact settings)
        {
            settings.phoneNumber = number.Text;
            settings.carrier = MobileContactCreator.GetCarrierFor((string)carrier.SelectedItem);
            settings.customSMS = customGateway.Text;
        }
    }
}
