namespace TurboVUi
{
    /// <summary>
    /// A call alert in the history: a page from one user to another.
    /// </summary>
    public class CallAlertHistoryEventV2 : HistoryEventV2
    {
        public User toUser;
    }
}
