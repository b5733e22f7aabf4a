using System;
using DispatchCore.UserManager;

namespace TurboVUi
{
    /// <summary>
    /// A text message between the dispatcher and a subscriber, as the console keeps it.
    /// </summary>
    public class TextMessageImpl : TMSBackend.ITextMessage
    {
        /// <summary>
        /// A text that is sent or received now.
        /// </summary>
        public TextMessageImpl(DispatchSubscriberList userList, string text, User toUser, User fromUser, bool pending)
            : this(userList, text, toUser, fromUser, DateTime.UtcNow, pending)
        {
            CreationTimestamp = SentTimestamp = ScheduledToSendAt;
        }

        public TextMessageImpl(DispatchSubscriberList userList, string text, User toUser, User fromUser, DateTime scheduledToSendAt, bool pending)
        {
            UserList = userList;
            Text = text;
            ToUser = toUser;
            FromUser = fromUser;
            ScheduledToSendAt = scheduledToSendAt;
            Pending = pending;
        }

        public DispatchSubscriberList UserList { get; private set; }
        public string Text { get; private set; }
        public User ToUser { get; private set; }
        public User FromUser { get; private set; }
        public DateTime ScheduledToSendAt { get; private set; }

        /// <summary>
        /// Whether the message still waits to be sent.
        /// </summary>
        public bool Pending { get; private set; }

        public DateTime SentTimestamp { get; set; }

        public DateTime CreationTimestamp { get; set; }
    }
}
