/*
 * Edits the alarm server's address, port and login, copying each value between the settings object
 * and its labelled row in both directions.
 */
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Avigilon page: the server that a callbox's call raises an alarm on, and its login.
    /// </summary>
    public class AvigilonSettingsControl : SettingsPage, ISettingsControl<AvigilonSettings>
    {
        private readonly KryptonTextBox server, user, password;
        private readonly KryptonNumericUpDown port;

        public AvigilonSettingsControl()
        {
            server = AddText("Server");
            port = AddNumber("Port", 1, 65535);
            user = AddText("User name");
            password = AddText("Password", true);
        }

        public void SettingsToForm(AvigilonSettings settings)
        {
            server.Text = settings.ServerUrl;
            // An unset port of 0, or a negative one, is raised to 1, the control's minimum,
            // because NumericUpDown rejects values below its minimum.
            port.Value = System.Math.Max(1, settings.Port);
            user.Text = settings.Username;
            password.Text = settings.Password;
        }

        public void FormToSettings(AvigilonSettings settings)
        {
            settings.ServerUrl = server.Text;
            settings.Port = (int)port.Value;
            settings.Username = user.Text;
            settings.Password = password.Text;
        }
    }
}
