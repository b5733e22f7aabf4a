/*
 * Plays one wave file through DirectSound and shows its elapsed time on a seekable trackbar, with
 * a volume popup and a link that copies the opened file elsewhere. OpenFile must come first: it
 * stops playback, builds the player for the file on DeviceId and applies the current volume. Play
 * and Stop switch the player, the progress timer, isPlaying and the play button icon together.
 * Each timer tick moves the trackbar and time label until the end is reached, and dragging the
 * trackbar pauses the ticks and restarts playback where the mouse is released.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using SlimDX.Multimedia;
using SlimDX.DirectSound;
using SlimDirectSoundAudio;

using DispatchCore;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using DispatchCoreGUI;

namespace SelvoRix
{
    public partial class AudioFilePlayer : UserControl
    {
        #region Variables

        /// <summary>
        /// Because this starts at 0.5, the constructor's Volume = 0.8 differs from it and so runs
        /// the setter's side effects; the setter ignores a value equal to the current one.
        /// </summary>
        float volume = 0.5f;
        DeviceInformation deviceId = new DeviceInformation();

        /// <summary>
        /// Stays null until OpenFile succeeds, so each member that uses it checks for null first.
        /// </summary>
        DSWavePlayer wavePlayer;
        /// <summary>
        /// Decides whether the play button stops playback or starts it.
        /// </summary>
        bool isPlaying;

        RadioVolumeCtrl volumeCtrl = new RadioVolumeCtrl();
        CustomPopupMenu volumePopup;
        string filepath = "";

        #endregion

        public AudioFilePlayer()
        {
            InitializeComponent();

            volumePopup = new CustomPopupMenu(volumeCtrl);
            volumeCtrl.OnVolumeChange += new MethodInvoker(volumeCtrl_OnVolumeChange);

            Volume = 0.8f;

            KryptonUtil.StyleAsRibbonButton(playButton);
        }
        /// <summary>
        /// Stops playback and shows 00:00 with the trackbar at 0, so the next click on the play
        /// button starts from the beginning.
        /// </summary>
        public void ResetPlaybackPosition()
        {
            Stop();
            ResetTrackbarPosition();
        }

        #region Properties

        /// <summary>
        /// Copies the level chosen in the popup into Volume, then refreshes the icon even when the
        /// setter skipped an unchanged value.
        /// </summary>
        void volumeCtrl_OnVolumeChange()
        {
            Volume = volumeCtrl.Volume;
            UpdateVolumeButtonProperties();
        }

        public float Volume
        {
            get { return volume; }
            set
            {
                // Clamps to 0..1, so 1.3 becomes 1.0 and -0.2 becomes 0.0 before the change check.
                if (value > 1.0f)
                    value = 1.0f;

                if (value < 0.0f)
                    value = 0.0f;

                if (value != volume)
                {
                    volume = value;
                    volumeCtrl.Volume = value;
                    SetWavePlayerProperties();
                    UpdateVolumeButtonProperties();
                }
            }
        }
        /// <summary>
        /// Null is replaced by a default DeviceInformation. Setting this only reapplies the volume
        /// to an existing player; the device is used by the next OpenFile.
        /// </summary>
        public DeviceInformation DeviceId
        {
            get { return deviceId; }
            set
            {
                if (value == null)
                    deviceId = new DeviceInformation();
                else
                    deviceId = value;
                SetWavePlayerProperties();
            }
        }
        void SetWavePlayerProperties()
        {
            if (wavePlayer != null)
            {
                wavePlayer.Volume = Volume;
            }
        }
        #endregion
        /// <summary>
        /// A missing file raises FileNotFoundException inside the try, so it passes through the
        /// same catch as a failing player: the path is cleared, the control is disabled, and the
        /// exception is rethrown to the caller.
        /// </summary>
        public void OpenFile(string filePath)
        {
            Stop();
            try
            {
                if (File.Exists(filePath))
                {
                    filepath = filePath;
                    wavePlayer = new DSWavePlayer(DeviceId, new WaveStream(filePath.ToString()));
                    SetWavePlayerProperties();
                    this.Enabled = true;
                }
                else
                    throw new FileNotFoundException("AudioFilePlayer", filePath);
            }
            catch (Exception ex)
            {
                filepath = "";
                this.Enabled = false;
                throw ex;
            }
        }

        /// <summary>
        /// The position is a fraction from 0 to 1 of the file. With no player open, this only
        /// resets the button icon through Stop.
        /// </summary>
        public void Play(float position)
        {
            if (wavePlayer != null)
            {
                wavePlayer.Play(position);
                progressTimer.Enabled = true;
                isPlaying = true;

                playButton.Values.Image = DispatchCoreGUI.Properties.Resources.stop;
            }
            else
                Stop();
        }
        public void Stop()
        {
            if (wavePlayer != null)
            {
                wavePlayer.Stop();
                progressTimer.Enabled = false;
                isPlaying = false;
            }
            // Runs even without a player, so the button always shows the play icon after Stop.
            playButton.Values.Image = DispatchCoreGUI.Properties.Resources.play;
        }
        /// <summary>
        /// The display is updated before the end check, so the last tick still shows the final
        /// position.
        /// </summary>
        void progressTimer_Tick(object sender, EventArgs e)
        {
            UpdateTrackbarWithCurrentPosition();
            if (wavePlayer != null && wavePlayer.CurrentPositionInPercent() >= 1.0f)
                Stop();
        }

        #region Time Label

        void ResetTrackbarPosition()
        {
            timeLbl.Text = FormatTimePosition(TimeSpan.Zero);
            TrackbarHelper.SetTrackbarFromPercent(progressTrackBar, 0.0f);
        }
        void UpdateTrackbarWithCurrentPosition()
        {
            if (wavePlayer != null)
            {
                float position = wavePlayer.CurrentPositionInPercent();

                // A position of 0 while the timer runs is treated as playback having ended and
                // stops it.
                if (position == 0.0f)
                {
                    Stop();
                }

                timeLbl.Text = FormatTimePosition(wavePlayer.GetPositionTime());
                TrackbarHelper.SetTrackbarFromPercent(progressTrackBar, position);
            }
        }
        /// <summary>
        /// Minutes are not wrapped at 60: 75 seconds gives "01:15" and 125 minutes gives "125:00".
        /// </summary>
        string FormatTimePosition(TimeSpan time)
        {
            string secs = time.Seconds.ToString().PadLeft(2, '0');
            return ((int)time.TotalMinutes).ToString().PadLeft(2, '0') + ":" + secs;
        }
        #endregion

        #region Playback

        void playButton_Click(object sender, EventArgs e)
        {
            if (isPlaying)
                Stop();
            else
            {
                // With Minimum 0, Maximum 100 and Value 50 this gives 0.5. A thumb at the maximum
                // gives 1.0, which is reset to 0 so a finished file plays again from the start.
                decimal max = progressTrackBar.Maximum - progressTrackBar.Minimum;
                decimal val = progressTrackBar.Value - progressTrackBar.Minimum;
                float position = 0f;
                if (max > 0M)
                {
                    position = (float)(val / max);
                    if (position >= 1.0f)
                        position = 0f;
                }
                Play(position);
            }
        }
        void trackBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Stopping the timer keeps ticks from moving the thumb away from the mouse while
                // dragging; Play on mouse up enables it again.
                progressTimer.Stop();
                SetTrackbarPosition(e.X);
            }
        }
        void trackBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                SetTrackbarPosition(e.X);
        }
        void trackBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse button release restarts playback at the thumb's percentage when a player
            // exists.
            if (wavePlayer != null)
            {
                Play(TrackbarHelper.GetPercentFromTrackbar(progressTrackBar));
            }
        }
        void SetTrackbarPosition(int mouseX)
        {
            // Leaves 13 pixels at each end of the trackbar. With Width 300 and mouseX 150, (150 -
            // 13) / 274 gives 0.5.
            int margins = 13;
            var percent = (float)(mouseX - margins) / (progressTrackBar.Width - margins * 2);

            if (percent < 0f)
                percent = 0f;
            if (percent > 1f)
                percent = 1f;

            TrackbarHelper.SetTrackbarFromPercent(progressTrackBar, percent);
        }
        #endregion

        #region Volume

        void UpdateVolumeButtonProperties()
        {
            UpdateVolumeButtonIcon();
            UpdateVolumeButtonTooltip();
        }
        void UpdateVolumeButtonIcon()
        {
            // 0 shows mute, below 0.33 low, below 0.66 mid, otherwise high; 0.5 shows the mid
            // icon.
            float f = Volume;
            if (f == 0)
            {
                volumeButton.Values.Image = DispatchCoreGUI.Properties.Resources.volume_mute;
                return;
            }
            if (f < (0.33))
            {
                volumeButton.Values.Image = DispatchCoreGUI.Properties.Resources.volume_low;
                return;
            }
            if (f < (0.66))
            {
                volumeButton.Values.Image = DispatchCoreGUI.Properties.Resources.volume_mid;
                return;
            }
            volumeButton.Values.Image = DispatchCoreGUI.Properties.Resources.volume_high;
        }
        public void UpdateVolumeButtonTooltip()
        {
            float f = Volume;
        }
        #endregion

        private void volumeButton_Click(object sender, EventArgs e)
        {
            // Opens the volume popup at the control's right edge, level with its top.
            volumePopup.Show(this, this.Width, 0);
        }

        private void saveLink_Click(object sender, EventArgs e)
        {
            SaveFile(); 
        }
        /// <summary>
        /// Does nothing until a file has been opened. The opened file is copied to the chosen path,
        /// overwriting any existing file, and copy errors are shown in a message box instead of
        /// being thrown.
        /// </summary>
        public void SaveFile()
        {
            if (!string.IsNullOrEmpty(filepath))
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.AddExtension = true;
                saveDialog.DefaultExt = "*.wav";
                saveDialog.Filter = "Wave (*.wav) | *.wav" + " | All Files (*.*) | *.*";
                saveDialog.FileName = Path.GetFileName(filepath);

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        File.Copy(filepath, saveDialog.FileName, true);
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show("Error saving file.\n" + ex.ToString(), "Save File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
