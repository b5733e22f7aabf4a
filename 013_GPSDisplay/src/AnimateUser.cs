/*
 * Blinks a user's map marker by flipping its visibility once per second on a WinForms timer for a
 * set number of seconds, then leaves it visible and disables the timer. Assigning UserGUI makes
 * the previous marker visible, resets the elapsed time and enables the timer, so switching users
 * restarts the blink. Each tick repaints only the marker's bounds on the given control. One lock
 * guards the marker and elapsed time, which the tick handler, the UserGUI setter and Stop all
 * touch.
 */
using System;
using System.Windows.Forms;

namespace GPSDisplay
{
    public class AnimateUser
    {
        Timer timer;
        double elapsedAnimateTime;
        int animateTimeSecs;
        Control invalidateControl;
        MapGUI.GPSUserGUIData data;
        Object userlock = new object();

        public AnimateUser(Control control, MapGUI.GPSUserGUIData data, int secs)
        {
            this.invalidateControl = control;
            this.timer = new System.Windows.Forms.Timer();
            // Going through the setter enables the timer here, so the blink begins without Start;
            // Start matters only after Stop or a finished blink.
            this.UserGUI = data;
            this.elapsedAnimateTime = 0;
            this.animateTimeSecs = secs;
            this.timer.Interval = 1000;
            this.timer.Tick += new EventHandler(timer_Tick);
        }

        public int SecondsToBlink
        {
            get { return this.animateTimeSecs; }
            set { this.animateTimeSecs = value; }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
            // Stopping mid-blink could leave the marker hidden, so it is forced visible.
            lock (userlock)
            {
                if (data != null)
                    data.UserMarker.IsVisible = true;
            }
        }

        public MapGUI.GPSUserGUIData UserGUI
        {
            get
            {
                return this.data;
            }
            set
            {
                lock(userlock)
                {
                    // The outgoing marker may be mid-blink and hidden, so it is shown before being
                    // replaced.
                    if (data != null)
                        data.UserMarker.IsVisible = true;
                    data = value;
                    elapsedAnimateTime = 0;
                    timer.Enabled = true;
                }
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            lock (userlock)
            {
                if (UserGUI != null)
                {
                    // Elapsed time is in milliseconds. With secs = 3, ticks at 0, 1000 and 2000
                    // toggle (hide, show, hide), and the tick at 3000 shows the marker and stops.
                    if (elapsedAnimateTime / 1000.0 < this.animateTimeSecs)
                    {
                        UserGUI.UserMarker.IsVisible = !UserGUI.UserMarker.IsVisible;                        
                    }
                    else
                    {
                        UserGUI.UserMarker.IsVisible = true;
                        timer.Enabled = false;
                    }
                    invalidateControl.Invalidate(UserGUI.UserMarker.InvalidateBounds);
                    // Accumulating Interval makes elapsed time count ticks rather than wall-clock
                    // time.
                    elapsedAnimateTime += this.timer.Interval;
                }
            }
        }
    }
}
