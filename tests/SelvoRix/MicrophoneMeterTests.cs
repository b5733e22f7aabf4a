using System;
using System.Reflection;
using TurboVUi;
using TurboVUiAudioLib;
using Xunit;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The microphone meter (nothing in the console places it) over the capture stand-in.
    /// </summary>
    public class MicrophoneMeterTests
    {
        private static object Field(MiniVUMeter2 meter, string name)
        {
            return typeof(MiniVUMeter2).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meter);
        }

        [Fact]
        public void TheMeterCapturesTheMicrophoneOfARecorderWhileItRecords()
        {
            using (MiniVUMeter2 meter = new MiniVUMeter2())
            using (TurboVUiRecorder microphone = new TurboVUiRecorder(new DirectSoundInputDevice(Guid.Empty)))
            {
                meter.MonitorRecorder(microphone);
                microphone.Start(new AudioID());
                // The capture hands on what it took (silence here) in turns of its buffer.
                Assert.True(FormThread.Until(() => (bool)Field(meter, "hasSeenData"), TimeSpan.FromSeconds(10)));
                microphone.Stop();
                Assert.Null(Field(meter, "waveInRecorder"));
            }
        }
    }
}
