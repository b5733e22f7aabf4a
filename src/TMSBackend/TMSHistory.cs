using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace TMSBackend
{
    /// <summary>
    /// A text message: who sent it to whom, and when it was made and sent.
    /// </summary>
    public interface ITextMessage
    {
        string Text { get; }
        User ToUser { get; }
        User FromUser { get; }
        DateTime SentTimestamp { get; set; }
        DateTime CreationTimestamp { get; set; }
    }

    public enum TextMessageStatus
    {
        PENDING,
        ACKNOWLEDGED,
        FAILED,
        RECEIVED,
        /// <summary>
        /// Received before this run of the console, as the history database kept it.
        /// </summary>
        RECEIVED_OUT_OF_RANGE
    }

    public class TextMessageWithStatus
    {
        public TextMessageWithStatus(ITextMessage message, TextMessageStatus status)
        {
            Message = message;
            Status = status;
        }

        public ITextMessage Message { get; private set; }

        public TextMessageStatus Status { get; private set; }
    }

    /// <summary>
    /// The texts of the console, sent and received, in the order they came, each with its latest
    /// status.
    /// </summary>
    public class TMSHistory
    {
        private readonly List<TextMessageWithStatus> messages = new List<TextMessageWithStatus>();

        public event Action<TextMessageWithStatus[]> OnHistoryChanged;

        /// <summary>
        /// New texts are added; a text that is in already takes its new status.
        /// </summary>
        public void AddOrUpdate(TextMessageWithStatus[] texts)
        {
            lock (messages)
            {
                foreach (TextMessageWithStatus text in texts)
                {
                    int index = messages.FindIndex(m => m.Message == text.Message);
                    if (index < 0)
                    {
                        messages.Add(text);
                    }
                    else
                    {
                        messages[index] = text;
                    }
                }
            }
            OnHistoryChanged?.Invoke(texts);
        }

        public TextMessageWithStatus[] Messages
        {
            get { lock (messages) return messages.ToArray(); }
        }
    }
}
