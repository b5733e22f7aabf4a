/*
 * Implements the exporter contract with no effect: exporting and disposing both do nothing.
 */
using TurboVUi;

namespace DatabaseViewer
{
    public class NullAudioExporter : IAudioExporter
    {
        public void ExportAudio(AudioHistoryEventV2 evt2)
        {
            return;
        }

        public void Dispose()
        {
            return;
        }
    }
}
