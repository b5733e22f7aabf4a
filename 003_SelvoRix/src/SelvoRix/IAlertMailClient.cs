/*
 * A mail-sending abstraction that takes recipient, subject and body strings.
 */
namespace SelvoRix
{
    public interface IAlertMailClient
    {
        void SendMessage(string to, string subject, string body);
    }
}
