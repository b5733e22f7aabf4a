using System;
using System.Drawing;
using System.Windows.Forms;

namespace DispatchCoreGUI
{
    /// <summary>
    /// A vertical volume slider from 0 to 1, in steps of 0.01.
    /// </summary>
    public class RadioVolumeCtrl : UserControl
    {
        private readonly TrackBar trackBar = new TrackBar
        {
            Orientation = Orientation.Vertical,
            Maximum = 100,
            TickStyle = TickStyle.None,
            Dock = DockStyle.Fill
        };

        /// <summary>
        /// Raised when the volume changes, whether the user moves the slider or Volume is set.
        /// </summary>
        public event MethodInvoker OnVolumeChange;

        public RadioVolumeCtrl()
        {
            Size = new Size(45, 120);
            Controls.Add(trackBar);
            trackBar.ValueChanged += (sender, e) => OnVolumeChange?.Invoke();
        }

        public float Volume
        {
            get { return trackBar.Value / 100f; }
            set { trackBar.Value = (int)Math.Round(Math.Max(0f, Math.Min(value, 1f)) * 100); }
        }
    }
}
