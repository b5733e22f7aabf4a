using System.Windows.Forms;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// A small window that plays the recording of one call from the history.
    /// </summary>
    public class PlayAudioForm : Form
    {
        private readonly AudioFilePlayer player = new AudioFilePlayer { Dock = DockStyle.Fill };

        private PlayAudioForm(string title, string audioFile)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(360, player.Height);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Controls.Add(player);
            player.OpenFile(audioFile);
        }

        /// <summary>
        /// Shows the player for the call's recording, which the history keeps beside the day's
        /// records.
        /// </summary>
        public static void Show(IWin32Window owner, DispatchController controller, AudioHistoryEventV2 audioEvent)
        {
            PlayAudioForm form = new PlayAudioForm(audioEvent.user.ToDisplayString() + " - " + audioEvent.timestamp.ToLocalTime(), controller.GetAudioFile(audioEvent));
            form.Show(owner);
        }
    }
}
