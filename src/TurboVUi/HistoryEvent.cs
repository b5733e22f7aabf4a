namespace TurboVUi
{
    /// <summary>
    /// Any event of the dispatch history.
    /// </summary>
    public class HistoryEvent
    {
    }
}
