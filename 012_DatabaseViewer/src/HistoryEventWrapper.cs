using System.Collections.Generic;
using DBManagerLib;
using TurboVUi;

namespace DatabaseViewer
{
    public delegate void OnHistoryEventSelected(HistoryEventWrapper evt);

    /// <summary>
    /// An archived history event with the notes added to it, as the list selects and the export
    /// writes them.
    /// </summary>
    public class HistoryEventWrapper
    {
        public HistoryEventWrapper(HistoryEventV2 historyEvent, List<Note> notes)
        {
            HistoryEvent = historyEvent;
            Notes = notes;
        }

        public HistoryEventV2 HistoryEvent { get; private set; }

        public List<Note> Notes { get; private set; }
    }
}
