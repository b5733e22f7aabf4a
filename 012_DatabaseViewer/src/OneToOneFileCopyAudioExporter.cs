using TurboVUi;
using System.IO;

namespace DatabaseViewer
{
    /// <summary>
    /// Copies each recording into the destination folder under its own file name.
    /// </summary>
    public class OneToOneFileCopyAudioExporter : IAudioExporter
    {
        private readonly DBManagerLib.DBManager manager;
        private readonly string dstDirName;

        public OneToOneFileCopyAudioExporter(DBManagerLib.DBManager manager, string dstDirName)
        {
            this.manager = manager;
            this.dstDirName = dstDirName;
        }

        public void ExportAudio(AudioHistoryEventV2 evt2)
        {
            var path = SelvoRix.DispatchController.GetDBPathFromAudioEvent(this.manager, evt2);
            // Recordings with the same file name overwrite each other in the folder.
            var toPath = Path.Combine(this.dstDirName, Path.GetFileName(path));
            if (File.Exists(path))
            {
                // The copy gets a new creation time, so the source's time is set on it afterwards.
                File.Copy(path, toPath, true);

                // warning: this may not always work if we are exporting a radio file 
                // since the radio file may get deleted while audio is being cached
                File.SetCreationTime(toPath, File.GetCreationTime(path));
            }
        }

        public void Dispose()
        {
        }
    }
}
