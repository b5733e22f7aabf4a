using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// Shows the time and the date, brought up to date every second.
    /// </summary>
    public class ClockControl : UserControl
    {
        private readonly Label timeLabel = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 18, FontStyle.Bold) };
        private readonly Label dateLabel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Timer timer = new Timer { Interval = 1000 };

        public ClockControl()
        {
            Controls.Add(dateLabel);
            Controls.Add(timeLabel);
            timer.Tick += (sender, e) => ShowTime();
            timer.Start();
            ShowTime();
        }

        private void ShowTime()
        {
            DateTime now = DateTime.Now;
            timeLabel.Text = now.ToLongTimeString();
            dateLabel.Text = now.ToShortDateString();
        }

        /// <summary>
        /// Wide enough for the longer of the two texts, and as high as both lines.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(Math.Max(timeLabel.PreferredWidth, dateLabel.PreferredWidth) + Padding.Horizontal, timeLabel.Height + dateLabel.Height + Padding.Vertical);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
