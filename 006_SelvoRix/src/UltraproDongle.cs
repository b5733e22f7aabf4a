/*
 * Connects to the key through Ultrapro and reads its serial number from a fixed address.
 * Connecting initializes the library, selects driver mode and requests a license for the developer
 * and design IDs. The connection is opened lazily and tracked in isConnected. A failed read clears
 * that flag, so the next call reconnects, which lets a re-inserted key be found again.
 */
using System;

namespace SelvoRix
{
    public class UltraproDongle : IDongle
    {
        const UInt16 DEVELOPER_ID = 51331;
        const UInt16 WRITE_PASS = 0;
        const UInt16 OVERWRITE_WORD1 = 0;
        const UInt16 OVERWRITE_WORD2 = 0;
        const int START_WRITE_ADDR = 589846;
        const UInt16 DESIGN_ID = 15767;
        const int SERIAL_NUMBER_ADDR = 589840;

        private Ultrapro ultrapro;
        /// <summary>
        /// Set true only when both the initialize status and the license status are 0.
        /// </summary>
        bool isConnected;

        public UltraproDongle()
        {
            isConnected = false;
        }
        private void CloseHardwareKey()
        {
            if (ultrapro != null)
                ultrapro.Dispose();
            ultrapro = null;
            isConnected = false;
        }

        private void ConnectToHardware()
        {
            // An open connection is closed and disposed before a new Ultrapro object replaces it.
            if (isConnected)
                CloseHardwareKey();

            ultrapro = new Ultrapro();
            UInt16 nStatus = ultrapro.SFNTsntlInitialize();
            ultrapro.SFNTsntlSetContactServer("SP_DRIVER_MODE");
            UInt16 lStatus = ultrapro.SFNTsntlGetLicense(DEVELOPER_ID, DESIGN_ID, 0);
            // Both calls must return 0; any other status leaves the key disconnected.
            if (nStatus == 0 && lStatus == 0)
            {
                isConnected = true;
                return;
            }
            isConnected = false;
        }

        public uint? ReadSerialNumber()
        {
            if (!isConnected)
                ConnectToHardware();
            if (isConnected)
            {
                UInt32 data = 0;
                // A nonzero status from the read counts as failure and falls through to null.
                if (ultrapro.SFNTsntlReadValue(SERIAL_NUMBER_ADDR, out data) == 0)
                    return data;
            }

            isConnected = false;
            return null;
        }

        int getShiftedRegister(int register)
        {
            // Registers are offsets from START_WRITE_ADDR; for example, register 2 maps to 589848.
            return (int)(START_WRITE_ADDR + register);
        }

        public void Write(int register, UInt16 data)
        {

        }

        public void WriteRange(int register, UInt16[] data)
        {
            // Each word is forwarded to Write at register + i.
            for (int i = 0; i < data.Length; ++i)
                Write(register + i, data[i]);
        }

        public UInt16? Read(int register)
        {
            return null;
        }

        public UInt16[] ReadRange(int register, int length)
        {
            return null;
        }
    }
}
