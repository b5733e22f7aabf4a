/*
 * Samples a drive's available free space on a timer (every 30 minutes by default). Each reading is
 * stored with its change since the previous reading in a DriveSizeArray, which is saved after
 * every sample. The average drop per sample gives a daily rate and a projected count of days until
 * the drive is full. Ticks where the drive cannot be read are added up, so the next stored
 * sample's elapsed minutes cover the gap.
 */
using System;
using System.Timers;
using System.IO;

namespace DBManagerLib
{
    public class DriveSizeMonitor : IDisposable
    {
        public static readonly TimeSpan DEFAULT_CHECK_FREQUENCY = TimeSpan.FromMinutes(30);
        private string driveName;
        private DriveInfo driveInfo;
        private readonly DriveSizeArray sizeData;
        private SafeTimer timer;

        public DriveSizeMonitor(string driveName, string filepath)
            : this(driveName, filepath, DEFAULT_CHECK_FREQUENCY)
        {
        }

        /// <summary>
        /// Time since the last stored sample, excluding the current tick; it grows by one interval
        /// for each failed tick.
        /// </summary>
        private TimeSpan elapsedAccumulator;
        public DriveSizeMonitor(string driveName, string driveSizePath, TimeSpan checkSizeFrequency)
        {
            if (string.IsNullOrEmpty(driveSizePath))
                throw new ArgumentNullException("Drive file cannot be null.");

            if (string.IsNullOrEmpty(driveName))
                throw new ArgumentNullException("Drive name cannot be null or empty.");

            elapsedAccumulator = TimeSpan.Zero;
            this.driveName = driveName;
            this.driveInfo = new DriveInfo(driveName);

            // Samples already saved at driveSizePath are loaded, so deltas continue from the last
            // reading before a restart.
            DriveSizeFile file = new DriveSizeFile();
            file.SetFilename(driveSizePath);
            file.LoadSettings();

            sizeData = new DriveSizeArray(file);

            timer = new SafeTimer(checkSizeFrequency.TotalMilliseconds);
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Start();
        }

        public double DaysUntilFull
        {
            get
            {
                // The daily rate is zero or negative, so Abs gives a positive count. For example,
                // 100 GB free and a loss of 5 GB per day give 20 days. With no recorded drop the
                // rate is 0, and the result is infinity.
                return Math.Abs(driveInfo.AvailableFreeSpace / ChangeInFreeSpacePerDay);
            }
        }

        public long OccupiedSpace
        {
            get
            {
                return driveInfo.TotalSize - driveInfo.AvailableFreeSpace;
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            checkSize();
        }

        public void Save()
        {
            sizeData.Save();
        }

        private bool TryInitDrive()
        {
            if (driveInfo == null)
            {
                try
                {
                    driveInfo = new DriveInfo(driveName);
                    return true;
                }
                catch
                {
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the size of the drive associated with this monitor and records the information.
        /// </summary>
        public void checkSize()
        {
            if (TryInitDrive())
            {
                long? diskSize = null;

                try
                {
                    diskSize = driveInfo.AvailableFreeSpace;
                }
                catch (Exception)
                {
                    // Dropping the DriveInfo makes TryInitDrive build a new one on the next tick.
                    driveInfo = null;
                }



                if (diskSize != null)
                {
                    // It is possible for the file to become corrupt. So make sure first entry isnt null. 

                    long deltaFreeSpace = 0;
                    DriveSizeData lastValue = sizeData.LastDriveData;

                    if (lastValue != null)
                    {
                        // Negative when space was used since the previous sample; only such deltas
                        // count toward ChangeInFreeSpace.
                        deltaFreeSpace = diskSize.Value - lastValue.availableFreeSpace;
                    }

                    // Two failed 30-minute ticks followed by a successful one give an elapsed time
                    // of 60 + 30 = 90 minutes.
                    DriveSizeData driveData = new DriveSizeData(diskSize.Value, (elapsedAccumulator + timer.Interval).TotalMinutes, deltaFreeSpace);
                    sizeData.add(driveData);
                    sizeData.Save();

                    this.elapsedAccumulator = TimeSpan.Zero;
                }
                else
                {
                    this.elapsedAccumulator += timer.Interval;
                }
            }
            else
            {
                this.elapsedAccumulator += timer.Interval;
            }
        }

        /// <summary>
        /// Averaged changes in free space of all data within sizeData.
        /// </summary>
        public double ChangeInFreeSpacePerDay
        {
            // This divides by the timer interval, not by elapsedMin. For example, an average of
            // -1,000,000 bytes per 30-minute sample over 30/1440 days gives -48,000,000 bytes per
            // day.
            get
            {
                // The average loss per sample is divided by the interval in days.
                return sizeData.ChangeInFreeSpace / this.timer.Interval.TotalDays;
            }
        }

        /// <summary>
        /// Only stops sampling. Data is already saved after each sample, so nothing more is written
        /// here.
        /// </summary>
        public void Dispose()
        {
            this.timer.Stop();
        }
    }
}
