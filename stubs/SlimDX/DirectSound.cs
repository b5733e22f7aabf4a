// Stand-in for SlimDX DirectSound (the sound devices of Windows, not here): sound buffers play
// silently while their play position moves on in time.
using System;
using System.Diagnostics;
using SlimDX.Multimedia;

namespace SlimDX.DirectSound
{
    /// <summary>
    /// A sound device. A new one names the default device (an empty driver GUID).
    /// </summary>
    public class DeviceInformation
    {
        public Guid DriverGuid { get; }
    }

    /// <summary>
    /// A sound device opened for playing. No device is here: whatever it plays is silent.
    /// </summary>
    public class DirectSound
    {
        public DirectSound(Guid device)
        {
        }
    }

    /// <summary>
    /// The format and size in bytes of a sound buffer.
    /// </summary>
    public class SoundBufferDescription
    {
        public WaveFormat Format { get; set; }
        public int SizeInBytes { get; set; }
    }

    public enum PlayFlags
    {
        None = 0
    }

    public enum LockFlags
    {
        None = 0
    }

    /// <summary>
    /// A sound buffer that plays once through. While it plays, its play position moves on at the
    /// format's bytes per second; played to its end, it stops there.
    /// </summary>
    public class SecondarySoundBuffer
    {
        private readonly byte[] memory;
        private readonly int bytesPerSecond;
        private readonly Stopwatch clock = new Stopwatch();
        /// <summary>
        /// The play position when the clock last started.
        /// </summary>
        private int start;

        public SecondarySoundBuffer(DirectSound device, SoundBufferDescription description)
        {
            memory = new byte[description.SizeInBytes];
            bytesPerSecond = description.Format.AverageBytesPerSecond;
        }

        /// <summary>
        /// Attenuation in hundredths of a decibel, from 0 (full volume) down to -10000 (silence).
        /// </summary>
        public int Volume { get; set; }

        /// <summary>
        /// The byte that plays now.
        /// </summary>
        public int CurrentPlayPosition
        {
            get
            {
                lock (clock)
                {
                    return Position();
                }
            }
            set
            {
                lock (clock)
                {
                    start = Math.Max(0, Math.Min(value, memory.Length));
                    if (clock.IsRunning)
                        clock.Restart();
                }
            }
        }

        public void Write(byte[] data, int bufferOffset, LockFlags flags)
        {
            Array.Copy(data, 0, memory, bufferOffset, data.Length);
        }

        public void Play(int priority, PlayFlags flags)
        {
            lock (clock)
            {
                clock.Start();
            }
        }

        public void Stop()
        {
            lock (clock)
            {
                start = Position();
                clock.Reset();
            }
        }

        private int Position()
        {
            int position = (int)Math.Min(memory.Length, start + (long)(clock.Elapsed.TotalSeconds * bytesPerSecond));
            if (position == memory.Length)
            {
                start = position;
                clock.Reset();
            }
            return position;
        }
    }
}

namespace SlimDX.DirectSound
{
    /// <summary>
    /// A sound capture device. None is here: what it captures is silence.
    /// </summary>
    public class DirectSoundCapture : IDisposable
    {
        public DirectSoundCapture(Guid device)
        {
        }

        public void Dispose()
        {
        }
    }

    public class CaptureBufferDescription
    {
        public WaveFormat Format { get; set; }
        public int BufferBytes { get; set; }
    }

    /// <summary>
    /// A looping capture buffer: once started its capture position moves on at the format's bytes
    /// per second, and what it holds is silence.
    /// </summary>
    public class CaptureBuffer : IDisposable
    {
        private readonly int size;
        private readonly int bytesPerSecond;
        private readonly Stopwatch clock = new Stopwatch();

        public CaptureBuffer(DirectSoundCapture capture, CaptureBufferDescription description)
        {
            size = description.BufferBytes;
            bytesPerSecond = description.Format.AverageBytesPerSecond;
        }

        public int CurrentCapturePosition
        {
            get { return (int)((long)(clock.Elapsed.TotalSeconds * bytesPerSecond) % size); }
        }

        public void Start(bool looping)
        {
            clock.Start();
        }

        public void Stop()
        {
            clock.Stop();
        }

        public byte[] Read(int offset, int count)
        {
            return new byte[count];
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
