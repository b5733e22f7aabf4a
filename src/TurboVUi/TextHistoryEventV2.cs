namespace TurboVUi
{
    /// <summary>
    /// A text message in the history.
    /// </summary>
    public class TextHistoryEventV2 : HistoryEventV2
    {
        public User toUser;
        public string text;
    }
}
