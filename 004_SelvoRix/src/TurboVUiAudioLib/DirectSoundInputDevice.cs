using System;

namespace TurboVUiAudioLib
{
    /// <summary>
    /// A microphone as DirectSound knows it, which a recorder names as its device.
    /// </summary>
    public class DirectSoundInputDevice
    {
        public DirectSoundInputDevice(Guid directSoundId)
        {
            Device = new CaptureDevice { DirectSoundId = directSoundId };
        }

        public CaptureDevice Device { get; private set; }

        public class CaptureDevice
        {
            public Guid DirectSoundId { get; set; }
        }
    }
}
