/*
 * Joins the audio of many events into one mono WAV file. The constructor removes any existing
 * destination and opens a writer whose rate and bit depth come from the global audio settings.
 * Each ExportAudio call resolves the event's stored file through DispatchController and appends
 * its sample bytes, unconverted, to that writer. Dispose closes the writer and must follow the
 * last export.
 */
using NAudio.Wave;
using Shared;
using System;
using System.IO;

namespace DatabaseViewer
{
    public class CombineInSingleFileAudioExporter : IAudioExporter
    {
        private readonly DBManagerLib.DBManager dbManager;
        private readonly Stream newAudioFileStream;

        public CombineInSingleFileAudioExporter(DBManagerLib.DBManager dbManager, string dstFileName)
        {
            if (dbManager == null)
            {
                throw new ArgumentNullException(nameof(dbManager));
            }
            if (dstFileName == null)
            {
                throw new ArgumentNullException(nameof(dstFileName));
            }

            this.dbManager = dbManager;

            if (File.Exists(dstFileName))
            {
                File.Delete(dstFileName);
            }

            var format = new WaveFormat(GlobalAudioSettings.AudioSettings.SamplesPerSecond, GlobalAudioSettings.AudioSettings.BitsPerSample, 1);
            this.newAudioFileStream = new WaveFileWriter(dstFileName, format);
        }

        public void ExportAudio(TurboVUi.AudioHistoryEventV2 evt2)
        {
            var path = SelvoRix.DispatchController.GetDBPathFromAudioEvent(this.dbManager, evt2);
            this.CopyToNewFile(path);
        }

        private void CopyToNewFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    using (var oldAudioFileStream = new WaveFileReader(path))
                    {
                        byte[] buf = new byte[1024];
                        int read = -1;

                        // Writes only the count returned, so a final 300-byte read appends 300
                        // bytes, not 1024; a return of 0 ends the loop.
                        while ((read = oldAudioFileStream.Read(buf, 0, buf.Length)) > 0)
                        {
                            this.newAudioFileStream.Write(buf, 0, read);
                        }
                    }
                }
                catch (Exception)
                {
                    // A failing file stops mid-copy; bytes already appended stay in the output and
                    // later exports continue.
                    return;
                }
            }
        }

        public void Dispose()
        {
            this.newAudioFileStream.Close();
            this.newAudioFileStream.Dispose();
        }
    }
}
