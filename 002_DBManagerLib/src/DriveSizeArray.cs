/*
 * Keeps the latest 100 free-space samples of a drive in a fixed ring array. The array is loaded
 * from a DriveSizeFile, saved back to it oldest first, and averaged to show how fast free space
 * shrinks.
 */
using System;
using System.Linq;

using FileLogLib;

namespace DBManagerLib
{
    /// <summary>
    /// A lifo array of limited size that stores DriveSizeData.
    /// </summary>
    public class DriveSizeArray
    {
        public const int DRIVE_SIZE_MAX_DATA = 100;

        /// <summary>
        /// Ring storage: writeIndex is the next slot to write and, once the array is full, also the
        /// oldest entry.
        /// </summary>
        private readonly DriveSizeData[] array;
        private int writeIndex;
        private DriveSizeFile driveFile;

        public DriveSizeArray(DriveSizeFile file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("DriveSizeFile cannot be null.");
            }

            array = new DriveSizeData[DRIVE_SIZE_MAX_DATA];
            driveFile = file;

            // Loads at most 100 stored entries, in file order, skipping nulls; if the file holds
            // more, only its first 100 are used.
            int minCount = Math.Min(array.Length, file.sizeData.Length);
            for (int i = 0; i < minCount; ++i)
            {
                if (file.sizeData[i] != null)
                    add(file.sizeData[i]);
            }
        }

        public void Save()
        {
            if (driveFile != null)
            {
                // The ring array is saved starting at the oldest slot, so its order on disk is
                // time order.
                driveFile.sizeData = array.Skip(writeIndex).Concat(array.Take(writeIndex)).ToArray();
                driveFile.SaveSettings();
            }
            else
                throw new ArgumentNullException("Cannot save null data.");
        }

        /// <summary>
        /// The slot just before writeIndex, wrapping from 0 to the last slot. It is null when
        /// nothing has been added.
        /// </summary>
        public DriveSizeData LastDriveData
        {
            get
            {
                int index = writeIndex - 1;
                if (index < 0)
                    index = array.Length - 1;

                return array[index];
            }
        }

        /// <summary>
        /// After 100 adds the index wraps to 0 and overwrites the oldest sample.
        /// </summary>
        public void add(DriveSizeData data)
        {
            array[writeIndex] = data;
            ++writeIndex;
            writeIndex %= array.Length;
        }

        /// <summary>
        /// Averages only the negative deltas, that is the samples where free space fell, and stops
        /// at the first empty slot. For example, deltas of -10, +5 and -30 give (-10 - 30) / 2 =
        /// -20. It returns 0 when no sample shows a drop.
        /// </summary>
        public double ChangeInFreeSpace
        {
            get
            {
                double avg = 0;
                int count = 0;
                for (int i = 0; i < array.Length; ++i)
                {
                    DriveSizeData data = array[i];

                    if (data == null)
                        break;

                    if (data.deltaFreeSpace < 0)
                    {
                        avg += data.deltaFreeSpace;
                        ++count;
                    }
                }

                if (count > 0)
                    avg = avg / count;

                return avg;
            }
        }
    }
}
