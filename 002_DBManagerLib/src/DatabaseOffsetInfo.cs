/*
 * Holds a record count plus the newest and oldest timestamps as strings. Each timestamp splits at
 * its last dot into a UTC DateTime part and a suffix part.
 */
using System;

namespace DBManagerLib
{
    public class DatabaseOffsetInfo
    {
        public int RecordsFound { get; private set; }
        public string MaxTimestamp { get; private set; }
        public string MinTimestamp { get; private set; }
        DateTime? ParseTimesetamp(string timestamp)
        {
            DateTime result;
            // Only the text before the last dot is parsed, and text that does not parse gives
            // null. With no dot, LastIndexOf returns -1 and Substring throws.
            if (DateTime.TryParse(timestamp.Substring(0, timestamp.LastIndexOf('.')), out result))
            {
                // The parsed value is only marked as UTC, not converted.
                result = DateTime.SpecifyKind(result, DateTimeKind.Utc);
                return result;
            }
            return null;
        }

        public DateTime? MaxTimestampUTC
        {
            get
            {
                return ParseTimesetamp(this.MaxTimestamp);
            }
        }
        public DateTime? MinTimestampUTC
        {
            get
            {
                return ParseTimesetamp(this.MinTimestamp);
            }
        }
        public string MaxTimestampAppend
        {
            get
            {
                // Takes everything after the last dot. For "x.y.z", lastDot is 4 and the result is
                // "z". With no dot, lastDot is 0 and the whole string comes back.
                int lastDot = MaxTimestamp.LastIndexOf('.') + 1;
                return MaxTimestamp.Substring(lastDot, MaxTimestamp.Length - lastDot);
            }
        }
        public string MinTimestampAppend
        {
            get
            {
                int lastDot = MinTimestamp.LastIndexOf('.') + 1;
                return MinTimestamp.Substring(lastDot, MinTimestamp.Length - lastDot);
            }
        }

        public DatabaseOffsetInfo(int recordsFound, string maxTimestamp, string minTimestamp)
        {
            RecordsFound = recordsFound;
            MaxTimestamp = maxTimestamp;
            MinTimestamp = minTimestamp;
        }
    }
}
