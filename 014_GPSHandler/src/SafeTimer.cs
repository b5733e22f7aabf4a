/*
 * Wraps a System.Timers.Timer so that Elapsed handlers do not run on top of each other. Each tick
 * tries to take a lock on the SafeTimer for up to 10 ms and is dropped if a previous tick still
 * holds it. The inner timer starts disabled and only ticks after Start is called or Enabled is
 * set. Dispose, or the finalizer, disposes it.
 */
using System;
using System.Threading;
using System.Timers;

namespace GPSHandler
{
    public class SafeTimer : IDisposable
    {
        private System.Timers.Timer timer;

        public event ElapsedEventHandler Elapsed;

        public SafeTimer(double msInterval)
        {
            timer = new System.Timers.Timer(msInterval);
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        ~SafeTimer()
        {
            Dispose();
        }

        public double Interval
        {
            get { return timer.Interval; }

            set { timer.Interval = value; }
        }

        public bool Enabled
        {
            get { return timer.Enabled; }

            set { timer.Enabled = value; }
        }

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
            // The lock is taken on this instance, so any other code that locks this SafeTimer also
            // causes ticks to be skipped while it holds the lock.
            if (Monitor.TryEnter(this, 10))
            {
                try
                {
                    if (Elapsed != null)
                    {
                        Elapsed(sender, e);
                    }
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

        public void Dispose()
        {
            timer.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
