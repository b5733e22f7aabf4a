using System;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;
using SelvoRix;
using Xunit;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The recorded-audio player as the Archive Viewer shows it: a two-second recording opened,
    /// played, sought, played to its end and stopped.
    /// </summary>
    public class AudioFilePlayerTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        [Fact]
        public void PlaysSeeksAndStopsARecording()
        {
            string path = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N") + ".wav");
            using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
            {
                writer.Write(new byte[32000], 0, 32000);
            }
            FormThread window = FormThread.Start(() =>
            {
                Form form = new Form();
                form.Controls.Add(new AudioFilePlayer { Name = "player" });
                return form;
            });
            try
            {
                AudioFilePlayer player = window.Invoke(() => (AudioFilePlayer)window.Form.Controls["player"]);
                Func<int> thumb = () => window.Get("progressTrackBar", c => ((TrackBar)c).Value);
                Func<string> time = () => window.Get("timeLbl", c => c.Text);
                window.Invoke(() => { player.OpenFile(path); return 0; });

                // Play from the start: the thumb moves on.
                window.Click("playButton");
                Assert.True(FormThread.Until(() => thumb() >= 50, Wait));

                // Seek back to a quarter; it plays on to the end (the time shows its length) and
                // stops there.
                window.Invoke(() => { player.Play(0.25f); return 0; });
                Assert.True(FormThread.Until(() => thumb() < 50, Wait));
                Assert.True(FormThread.Until(() => thumb() == 100 && time() == "00:02", Wait));

                // Play at the end starts again from the beginning; play again stops.
                window.Click("playButton");
                Assert.True(FormThread.Until(() => thumb() > 0 && thumb() < 50, Wait));
                window.Click("playButton");
                int stopped = thumb();
                System.Threading.Thread.Sleep(500);
                Assert.Equal(stopped, thumb());
            }
            finally
            {
                window.Close();
                File.Delete(path);
            }
        }
    }
}
