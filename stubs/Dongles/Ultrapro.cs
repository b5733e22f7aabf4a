// Stand-in for the UltraPro dongle SDK (a device, not here): every call fails as with no dongle.
using System;

/// <summary>
/// The UltraPro dongle. None is plugged in here, so every call answers with a failure status.
/// </summary>
public class Ultrapro : IDisposable
{
    /// <summary>
    /// The status of a call that found no dongle; 0 would mean success.
    /// </summary>
    private const ushort NO_DONGLE = 3;

    public ushort SFNTsntlInitialize()
    {
        return NO_DONGLE;
    }

    public ushort SFNTsntlSetContactServer(string server)
    {
        return NO_DONGLE;
    }

    public ushort SFNTsntlGetLicense(ushort developerId, ushort designId, ushort licenseId)
    {
        return NO_DONGLE;
    }

    public ushort SFNTsntlReadValue(int address, out uint data)
    {
        data = 0;
        return NO_DONGLE;
    }

    public void Dispose()
    {
    }
}
