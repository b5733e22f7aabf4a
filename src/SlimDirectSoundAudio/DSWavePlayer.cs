using System;
using SlimDX.DirectSound;
using SlimDX.Multimedia;

namespace SlimDirectSoundAudio
{
    /// <summary>
    /// Plays a recording on a DirectSound device from any point of it, and tells how far it has
    /// got.
    /// </summary>
    public class DSWavePlayer
    {
        private readonly SecondarySoundBuffer buffer;
        private readonly WaveFormat format;
        private readonly int length;

        /// <summary>
        /// Loads the whole recording into a sound buffer of the device, and closes the stream.
        /// </summary>
        public DSWavePlayer(DeviceInformation device, WaveStream stream)
        {
            using (stream)
            {
                format = stream.Format;
                byte[] data = new byte[stream.Length];
                length = stream.Read(data, 0, data.Length);
                buffer = new SecondarySoundBuffer(new DirectSound(device.DriverGuid),
                    new SoundBufferDescription { Format = format, SizeInBytes = length });
                buffer.Write(data, 0, LockFlags.None);
            }
        }

        /// <summary>
        /// From 0 (silent) to 1 (full volume).
        /// </summary>
        public float Volume
        {
            set
            {
                // DirectSound attenuates in hundredths of a decibel, down to -10000 (silence).
                buffer.Volume = value > 0f ? Math.Max(-10000, (int)(2000 * Math.Log10(Math.Min(value, 1f)))) : -10000;
            }
        }

        /// <summary>
        /// Plays from a point given as a share of the recording (0 to 1).
        /// </summary>
        public void Play(float position)
        {
            int offset = (int)(Math.Max(0f, Math.Min(position, 1f)) * length);
            buffer.CurrentPlayPosition = offset - offset % format.BlockAlignment;
            buffer.Play(0, PlayFlags.None);
        }

        public void Stop()
        {
            buffer.Stop();
        }

        /// <summary>
        /// How far playback has got, as a share of the recording: 1 once it has played to the end.
        /// </summary>
        public float CurrentPositionInPercent()
        {
            return length > 0 ? (float)buffer.CurrentPlayPosition / length : 1f;
        }

        public TimeSpan GetPositionTime()
        {
            return TimeSpan.FromSeconds((double)buffer.CurrentPlayPosition / format.AverageBytesPerSecond);
        }
    }
}
