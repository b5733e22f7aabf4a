/*
 * Stores a UTC date in a key's registers on top of any IDongle. The DateTime's ticks are split
 * into four 16-bit words in registers 0 to 3 and joined again on read. ReadSerialNumber can move
 * that stored date forward to the current time.
 */
using System;
using System.Collections.Generic;

namespace SelvoRix
{
    public class TurboVUiDongle
    {
        private readonly IDongle dongle;
        private const int DateRegister = 0;

        public TurboVUiDongle(IDongle dongle)
        {
            this.dongle = dongle;
        }

        public uint? ReadSerialNumber(bool shouldUpdateDate)
        {
            uint? serial = this.dongle.ReadSerialNumber();
            // The date is written only when the stored one is missing or unreadable, or earlier
            // than now; a stored date later than now is left as it is.
            if (shouldUpdateDate)
            {
                DateTime utcNow = DateTime.UtcNow;
                DateTime? readUtcTime = ReadDate();
                if (!readUtcTime.HasValue || utcNow > readUtcTime)
                {
                    WriteDate(utcNow);
                }
            }
            return serial;
        }

        public void WriteDate(DateTime utc)
        {
            // Local and Unspecified kinds are rejected, so stored ticks always mean UTC.
            if (utc.Kind != DateTimeKind.Utc)
                throw new ArgumentException("DateTime must be in UTC.");

            this.writeLong(DateRegister, utc.Ticks);
        }

        public DateTime? ReadDate()
        {
            long? data = this.readLong(DateRegister);
            if (data.HasValue)
            {
                try
                {
                    // Ticks outside the DateTime range, such as arbitrary bits in registers that
                    // were never written, make the constructor throw; the catch turns that into
                    // null.
                    return new DateTime(data.Value, DateTimeKind.Utc);
                }
                catch
                {
                }
            }
            return null;
        }

        private void writeLong(int startRegister, long value)
        {
            byte[] data = BitConverter.GetBytes(value);
            UInt16[] curDate = new UInt16[4];
            // The eight bytes become words 0 to 3, each built from bytes i and i+1. readLong
            // applies BitConverter in reverse, so a round trip on the same machine restores the
            // value.
            for (int i = 0; i < data.Length; i += 2)
            {
                UInt16 curWord = BitConverter.ToUInt16(data, i);
                int wordIndex = i / 2;
                curDate[wordIndex] = curWord;
            }
            this.dongle.WriteRange(DateRegister, curDate);
        }

        private long? readLong(int startRegister)
        {
            List<byte> data = new List<byte>();
            UInt16[] curDate = this.dongle.ReadRange(DateRegister, 4);
            // A null range, as from a KeyLok3 key that is absent, makes ReadDate return null.
            if (null == curDate)
                return null;

            foreach (UInt16 word in curDate)
            {
                data.AddRange(BitConverter.GetBytes(word));
            }
            return BitConverter.ToInt64(data.ToArray(), 0);
        }
    }

}
