/*
 * Sends alert email either not at all or over one MailKit SMTP connection that the constructor
 * opens and authenticates and every later send reuses. A send wraps the body as plain text in a
 * MIME message with one sender and one recipient.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;

using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;

using MimeKit;


namespace SelvoRix
{
    public class NullEmailClient : IAlertMailClient
    {
        public void SendMessage(string to, string subject, string body)
        {

        }
    }

    public class AlertMailkitClient : IAlertMailClient
    {
        readonly MailKit.Net.Smtp.SmtpClient client;
        string from;

        /// <summary>
        /// Connecting and authenticating happen here, so an unreachable host or rejected login
        /// surfaces as an exception from the constructor rather than from the first send. enableSSL
        /// chooses TLS from the first byte or no encryption at all.
        /// </summary>
        public AlertMailkitClient(string fromEmailAddress, string host, int port, string username, string password, bool enableSSL)
        {
            client = new MailKit.Net.Smtp.SmtpClient();

            if (enableSSL)
                client.Connect(host, port, SecureSocketOptions.SslOnConnect);
            else
                client.Connect(host, port, SecureSocketOptions.None);

            client.CheckCertificateRevocation = false; // prevents slow connections

            client.Timeout = 5000;
            client.Authenticate(username, password);
            from = fromEmailAddress;
        }

        public void SendMessage(string to, string subject, string body)
        {
            sendMessage(from, to, subject, body);
        }

        void sendMessage(string from, string to, string subject, string body)
        {
            List<InternetAddress> fromList = new List<InternetAddress>();
            InternetAddress add;
            // An address that fails to parse is left out, so the message is built with an empty
            // From or To list.
            if (InternetAddress.TryParse(from, out add))
                fromList.Add(add);

            List<InternetAddress> toList = new List<InternetAddress>();
            InternetAddress add2;
            if (InternetAddress.TryParse(to, out add2))
                toList.Add(add2);

            TextPart t = new TextPart(MimeKit.Text.TextFormat.Plain)
            {
                Text = body
            };
            MimeMessage m = new MimeMessage(fromList, toList, subject, t);
            client.Send(m);
        }
    }
}
