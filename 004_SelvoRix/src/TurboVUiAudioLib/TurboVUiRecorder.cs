using System;
using System.Threading;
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
    /// The microphone of a call: from Start to Stop it hands on a tenth of a second of audio at a
    /// time (mono, 16 bits at 11025 samples a second). The sound devices of Windows are not here:
    /// the wave-in stand-in finds no device, so the audio is silence.
    /// </summary>
    public class TurboVUiRecorder : IDisposable
    {
        private const int CHUNK_MS = 100;
        private Timer timer;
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
                timer = new Timer(_ => OnRecordData?.Invoke(new byte[11025 * 2 * CHUNK_MS / 1000]), null, CHUNK_MS, CHUNK_MS);
            }
            OnRecorderStateChange?.Invoke(state, aid);
        }

        public void Stop()
        {
            lock (this)
            {
                if (timer == null)
                {
                    return;
                }
                timer.Dispose();
                timer = null;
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
