using System;
using TurboVUi;

namespace TurboVUiAudioLib
{
    public enum RECORDERSTATE
    {
        STOPPED,
        RECORDING
    }

    public delegate void OnRecorderStateChangeDel(RECORDERSTATE state, AudioID aid);

    public delegate void OnRecordDataDel(byte[] data);

    /// <summary>
    /// The microphone of a call: from Start to Stop it hands on what its capture device records,
    /// a tenth of a second at a time (mono, 16 bits at 11025 samples a second). The sound devices
    /// of Windows are not here: the capture stand-in records silence.
    /// </summary>
    public class TurboVUiRecorder : IDisposable
    {
        private SlimDirectSoundAudio.DSRecorder recorder;
        private AudioID audioId;

        public TurboVUiRecorder(object deviceId)
        {
            DeviceId = deviceId;
        }

        public object DeviceId { get; private set; }

        public RECORDERSTATE state { get; private set; }

        public event OnRecorderStateChangeDel OnRecorderStateChange;

        public event OnRecordDataDel OnRecordData;

        public void Start(AudioID aid)
        {
            lock (this)
            {
                Stop();
                audioId = aid;
                state = RECORDERSTATE.RECORDING;
                SlimDX.Multimedia.WaveFormat format = new SlimDX.Multimedia.WaveFormat
                {
                    FormatTag = SlimDX.Multimedia.WaveFormatTag.Pcm,
                    SamplesPerSecond = 11025,
                    BitsPerSample = 16,
                    Channels = 1,
                    BlockAlignment = 2,
                    AverageBytesPerSecond = 11025 * 2
                };
                Guid device = DeviceId is DirectSoundInputDevice ? ((DirectSoundInputDevice)DeviceId).Device.DirectSoundId : Guid.Empty;
                // A buffer of a second, read ten times a turn.
                recorder = new SlimDirectSoundAudio.DSRecorder(device, format, 10, TimeSpan.FromSeconds(1), SlimDirectSoundAudio.ThreadPoolNotificationManager.Instance);
                recorder.OnRecordData += data => OnRecordData?.Invoke(data);
                recorder.Start();
            }
            OnRecorderStateChange?.Invoke(state, aid);
        }

        public void Stop()
        {
            lock (this)
            {
                if (recorder == null)
                {
                    return;
                }
                recorder.Dispose();
                recorder = null;
                state = RECORDERSTATE.STOPPED;
            }
            OnRecorderStateChange?.Invoke(state, audioId);
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
