using System;
using TurboVUi;

namespace SubscriberListControl.Data
{
    /// <summary>
    /// A text message that is kept until the time it is to be sent.
    /// </summary>
    public class SavedMessage
    {
        public string Text;
        public User ToUser;
        public DateTime ScheduledToSendAt;
    }
}
