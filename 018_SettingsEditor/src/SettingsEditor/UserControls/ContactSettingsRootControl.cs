/*
 * Edits the outgoing mail server used for alerts: server, port, SSL, sender address and login,
 * with one row for each value.
 */
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The E-Mail &amp; Text Alerts page: the mail server that alerts are sent through. The contact
    /// groups are the nodes under it.
    /// </summary>
    public class ContactSettingsRootControl : SettingsPage, ISettingsControl<ContactSettings>
    {
        private readonly KryptonTextBox mailServer, sender, user, password;
        private readonly KryptonNumericUpDown port;
        private readonly KryptonCheckBox enableSSL;

        public ContactSettingsRootControl()
        {
            mailServer = AddText("Mail server");
            port = AddNumber("Port", 1, 65535);
            enableSSL = AddCheck("Use SSL");
            sender = AddText("Sender address");
            user = AddText("User name");
            password = AddText("Password", true);
        }

        public void SettingsToForm(ContactSettings settings)
        {
            SMTPClientSettings smtp = settings.smtpClientSettings;
            mailServer.Text = smtp.mailServer;
            // An unset port of 0 is raised to 1, the lowest value the port control accepts,
            // because NumericUpDown rejects values below its minimum.
            port.Value = System.Math.Max(1, smtp.port);
            enableSSL.Checked = smtp.enableSSL;
            sender.Text = smtp.senderEmailAddress;
            user.Text = smtp.username;
            password.Text = smtp.password;
        }

        public void FormToSettings(ContactSettings settings)
        {
            // Only the mail server fields are written; the contact groups in the same settings are
            // left to their own pages.
            SMTPClientSettings smtp = settings.smtpClientSettings;
            smtp.mailServer = mailServer.Text;
            smtp.port = (int)port.Value;
            smtp.enableSSL = enableSSL.Checked;
            smtp.senderEmailAddress = sender.Text;
            smtp.username = user.Text;
            smtp.password = password.Text;
        }
    }
}
