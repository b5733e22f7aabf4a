namespace TurboVUi
{
    /// <summary>
    /// An emergency raised by a user, in the history.
    /// </summary>
    public class EmergencyHistoryEventV2 : HistoryEventV2
    {
    }
}
