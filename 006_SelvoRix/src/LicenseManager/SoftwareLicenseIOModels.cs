/*
 * License data types: an enum of license format versions, a struct describing a hardware key's
 * validity, serial number and last access time, and an interface for reading and writing numbered
 * dongle registers.
 */
using System;
using System.Security.Cryptography;

namespace LicenseManager
{
    public enum LicenseVersionNumber
    {
        /// <summary>
        /// Matches the reader's fallback of -1 when the VERSION entry is missing or not an integer.
        /// </summary>
        LessThan7 = -1,
        Version7 = 7,
        Version8 = 8,
        Version9 = 9,
    }
}

namespace SelvoRix
{
    public struct HardwareKeyInfo
    {
        public bool validKey;
        public uint SerialNumber;
        public DateTime? lastAccessed;
    }

    public interface IDongle
    {
        uint? ReadSerialNumber();
        void WriteRange(int register, UInt16[] data);
        void Write(int register, UInt16 data);
        ushort? Read(int register);
        UInt16[] ReadRange(int register, int length);
    }
}
