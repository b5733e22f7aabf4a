using System;
using TurboVUi;

namespace DatabaseViewer
{
    /// <summary>
    /// Exports the recording of each audio event an export writes; disposing it finishes the export.
    /// </summary>
    public interface IAudioExporter : IDisposable
    {
        void ExportAudio(AudioHistoryEventV2 evt2);
    }
}
