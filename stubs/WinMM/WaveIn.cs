// Stand-in for the WinMM wave-in wrapper (the sound devices of Windows, not here): no wave-in
// device is found.
using System.Collections.Generic;

namespace WinMM
{
    /// <summary>
    /// The wave-in (recording) devices of the machine.
    /// </summary>
    public static class WaveIn
    {
        public static IEnumerable<WaveInDeviceCaps> Devices
        {
            get { return new WaveInDeviceCaps[0]; }
        }
    }

    /// <summary>
    /// What a wave-in device tells of itself.
    /// </summary>
    public class WaveInDeviceCaps
    {
        public string Name { get; set; }
    }
}
