using TurboVUi;

namespace GPSHandler
{
    /// <summary>
    /// Extracts data from a history event object to be used with an IPointImageEntity.
    /// </summary>
    public class DefaultHistoryEventWrapper : IHistoryEventWrapper
    {
        /// <summary>
        /// Returned as is; the wrapper holds the event without copying it.
        /// </summary>
        private readonly HistoryEventV2 evt;
        public string Name { get; set; }
        /// <summary>
        /// Uses an empty name when none is given.
        /// </summary>
        public DefaultHistoryEventWrapper(HistoryEventV2 evt) : this(evt, "") { }

        public DefaultHistoryEventWrapper(HistoryEventV2 evt, string name)
        {
            this.evt = evt;
            this.Name = name;
        }

        #region IHistoryEventWrapper Members

        public HistoryEventV2 HistoryEvent
        {
            get
            {
                return this.evt;
            }
        }

        #endregion
    }

}
