using System;
using System.Threading;

namespace SelvoRix
{
    /// <summary>
    /// This class is used to poll and maintain a hardware key connection.  It keeps the information read
    /// from the last valid hardware key, which can be queried with GetHardwareKeyInfo.  The hardware key is
    /// polled frequently in order to reduce the time it takes to detect a key once it has been added.  The 
    /// polling timer is reduced to a much lower frequency once a key has been detected.  After repeated
    /// failed reads the stored key information is cleared.
    /// </summary>
    public class HardwareKeyPoller : IDisposable
    {
        const int MaxReadFailures = 3;

        private System.TimeSpan dongleCheckFrequency = System.TimeSpan.FromSeconds(2.0f);
        private Timer timer;
        private int failReadCount;
        private HardwareKeyInfo lastKey;
        private static readonly Object obj = new Object();
        public static bool ShouldUpdateDate { get; set; } = false;

        public HardwareKeyPoller()
        {
            failReadCount = 0;
            checkDongleThread(null);
            timer = new Timer(new TimerCallback(checkDongleThread), null, dongleCheckFrequency, dongleCheckFrequency);
        }

        /// <summary>
        /// Returns null until the first valid read or the first reset after MaxReadFailures.
        /// </summary>
        public HardwareKeyInfo GetHardwareKeyInfo()
        {
            return lastKey;
        }

        /// <summary>
        /// This method checks the hardware key connection and stores the last valid key information.
        /// </summary>
        private void checkDongleThread(object state)
        {
            // A lock timeout yields an invalid key, which counts as a failed read.
            HardwareKeyInfo keyInfo = HardwareKeyPoller.TryReadKey();
            if (keyInfo.validKey)
            {
                lastKey = keyInfo;
                failReadCount = 0;
                // Locking on this matches Dispose, so the timer is not changed after it has been
                // disposed and set to null.
                lock (this)
                {
                    if (timer != null)
                        timer.Change(TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(2));
                }
            }
            else
            {
                ++failReadCount;
            }

            // After three consecutive failures the stored key becomes an empty HardwareKeyInfo and
            // counting restarts.
            if (failReadCount >= MaxReadFailures)
            {
                lastKey = new HardwareKeyInfo();
                failReadCount = 0;
            }
        }

        public static HardwareKeyInfo TryReadKey()
        {
            // Waits at most 1 ms for the static lock shared by all pollers, so a concurrent reader
            // makes this call return an invalid key instead of blocking.
            bool gotLock = Monitor.TryEnter(obj, 1);
            HardwareKeyInfo keyInfo = new HardwareKeyInfo();
            if (gotLock)
            {
                try
                {
                    TurboVUiDongle tDongle = DetectDongle.LoadDongle();
                    if (null != tDongle)
                    {
                        // The date is read before ReadSerialNumber may overwrite it, so
                        // lastAccessed holds the previously stored time.
                        DateTime? accessTime = tDongle.ReadDate();
                        uint? serial = tDongle.ReadSerialNumber(ShouldUpdateDate);
                        if (serial.HasValue)
                        {
                            keyInfo.lastAccessed = accessTime;
                            keyInfo.SerialNumber = serial.Value;
                            keyInfo.validKey = true;
                        }
                        else
                        {
                            keyInfo.validKey = false;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(obj);
                }
            }
            return keyInfo;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (timer != null)
            {
                lock (this)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }
        #endregion
    }
}
