/*
 * Hardware key contract: a nullable serial number plus single and ranged 16-bit register reads and
 * writes.
 */
namespace SelvoRix
{
    public interface IDongle
    {
        uint? ReadSerialNumber();
        void WriteRange(int register, ushort[] data);
        void Write(int register, ushort data);
        ushort? Read(int register);
        ushort[] ReadRange(int register, int length);
    }
}
