using System;

namespace DBManagerLib
{
    /// <summary>
    /// Stores data on the drive sizes. Info includes elapsed time (min) since last data input and free space available ( bytes determined by DriveSizeMonitor). 
    /// </summary>
    public class DriveSizeData
    {
        /// <summary>
        /// Bytes free on the drive when the sample was taken.
        /// </summary>
        public Int64 availableFreeSpace;

        public double elapsedMin;
        /// <summary>
        /// Change in free space since the previous sample, in bytes; it is 0 for the first sample.
        /// </summary>
        public Int64 deltaFreeSpace;
        public DriveSizeData()
            : this(0, 0, 0) { }

        public DriveSizeData(Int64 availableSpace, double elapsedMin, long deltaFreeSpace)
        {
            this.elapsedMin = elapsedMin;
            this.availableFreeSpace = availableSpace;
            this.deltaFreeSpace = deltaFreeSpace;
        }
    }
}
