using System;
using System.Threading;
using SlimDX.DirectSound;
using SlimDX.Multimedia;

namespace SlimDirectSoundAudio
{
    /// <summary>
    /// Records from a DirectSound capture device into a looping buffer of the given length, and
    /// hands on what was captured the given number of times per turn of the buffer.
    /// </summary>
    public class DSRecorder : IDisposable
    {
        private readonly Guid deviceId;
        private readonly WaveFormat format;
        private readonly TimeSpan notifyPeriod;
        private readonly int bufferBytes;
        private readonly ThreadPoolNotificationManager notifications;
        private DirectSoundCapture capture;
        private CaptureBuffer buffer;
        private IDisposable notification;
        private int readPosition;

        public event Action<byte[]> OnRecordData;

        public DSRecorder(Guid deviceId, WaveFormat format, int notifyCount, TimeSpan bufferLength, ThreadPoolNotificationManager notifications)
        {
            this.deviceId = deviceId;
            this.format = format;
            this.notifications = notifications;
            // Whole blocks of samples.
            bufferBytes = (int)(bufferLength.TotalSeconds * format.AverageBytesPerSecond) / format.BlockAlignment * format.BlockAlignment;
            notifyPeriod = TimeSpan.FromTicks(bufferLength.Ticks / notifyCount);
        }

        public void Start()
        {
            lock (this)
            {
                capture = new DirectSoundCapture(deviceId);
                buffer = new CaptureBuffer(capture, new CaptureBufferDescription { Format = format, BufferBytes = bufferBytes });
                buffer.Start(true);
                readPosition = 0;
                notification = notifications.Notify(notifyPeriod, ReadCaptured);
            }
        }

        /// <summary>
        /// What was captured since the last read, across the end of the buffer when it turned.
        /// </summary>
        private void ReadCaptured()
        {
            byte[] data;
            lock (this)
            {
                if (buffer == null)
                {
                    return;
                }
                int position = buffer.CurrentCapturePosition;
                int count = (position - readPosition + bufferBytes) % bufferBytes;
                if (count == 0)
                {
                    return;
                }
                data = readPosition + count <= bufferBytes ? buffer.Read(readPosition, count)
                    : Concat(buffer.Read(readPosition, bufferBytes - readPosition), buffer.Read(0, position));
                readPosition = position;
            }
            OnRecordData?.Invoke(data);
        }

        private static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] both = new byte[first.Length + second.Length];
            first.CopyTo(both, 0);
            second.CopyTo(both, first.Length);
            return both;
        }

        public void Dispose()
        {
            lock (this)
            {
                notification?.Dispose();
                notification = null;
                buffer?.Dispose();
                buffer = null;
                capture?.Dispose();
                capture = null;
            }
        }
    }

    /// <summary>
    /// Calls back on the thread pool at a period, for the recorders that share it.
    /// </summary>
    public class ThreadPoolNotificationManager
    {
        public static readonly ThreadPoolNotificationManager Instance = new ThreadPoolNotificationManager();

        /// <summary>
        /// Calls back every period until the result is disposed.
        /// </summary>
        public IDisposable Notify(TimeSpan period, Action callback)
        {
            return new Timer(state => callback(), null, period, period);
        }
    }
}
