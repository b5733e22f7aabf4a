/*
 * Wraps a System.Timers.Timer and forwards each tick to its own Elapsed event while holding a lock
 * on this instance, so ticks never run these handlers concurrently. Exceptions thrown by handlers
 * are logged through FileLog instead of escaping onto the timer thread.
 */
using System;
using System.Timers;
using System.Threading;
using FileLogLib;

namespace DBManagerLib
{
    public class SafeTimer
    {
        private System.Timers.Timer timer;

        public event ElapsedEventHandler Elapsed;

        public SafeTimer(double msInterval)
        {
            timer = new System.Timers.Timer(msInterval);
            timer.Elapsed += timer_Elapsed;
        }

        public TimeSpan Interval
        {
            get { return TimeSpan.FromMilliseconds(timer.Interval); }
            // The interval is stored in milliseconds, so a TimeSpan of 1.5 seconds sets 1500.
            set { timer.Interval = value.TotalMilliseconds; }
        }

        public bool Enabled { get { return timer.Enabled; } set { timer.Enabled = value; } }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Waits at most 10 ms for the lock; if the previous tick's handlers still hold it,
            // this tick is dropped rather than queued.
            if (Monitor.TryEnter(this, 10))
            {
                try
                {
                    if (Elapsed != null)
                    {
                        Elapsed(sender, e);
                    }
                }
                catch (Exception exc)
                {
                    FileLog.Error("SafeTimer.timer_Elapsed", "On timer callback: " + exc);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public System.Timers.Timer Timer
        {
            get { return timer; }
        }
    }
}
