namespace TurboVUi
{
    /// <summary>
    /// A GPS position in the history, with the street address found for it.
    /// </summary>
    public class GPSHistoryEventV2 : HistoryEventV2
    {
        public string address;
    }
}
