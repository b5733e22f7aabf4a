// Stand-in for the KEYLOK dongle SDK (a device, not here): no dongle is ever present.
using System;

/// <summary>
/// The KEYLOK dongle. None is plugged in here, so IsPresent is always false and nothing else is
/// reached.
/// </summary>
public static class keylok
{
    public static void Reset()
    {
    }

    public static bool IsPresent()
    {
        return false;
    }

    public static void AuthorizeRead()
    {
        throw new InvalidOperationException("No KEYLOK dongle is present.");
    }

    public static void AuthorizeWrite()
    {
        throw new InvalidOperationException("No KEYLOK dongle is present.");
    }

    public static int ReadSerialNo()
    {
        throw new InvalidOperationException("No KEYLOK dongle is present.");
    }

    public static ushort ReadRegister(int register)
    {
        throw new InvalidOperationException("No KEYLOK dongle is present.");
    }

    public static void WriteRegister(int register, ushort data)
    {
        throw new InvalidOperationException("No KEYLOK dongle is present.");
    }
}
