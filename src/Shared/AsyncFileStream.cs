using System.IO;

namespace Shared
{
    /// <summary>
    /// A file stream that its writers share: each write and the close run whole, one at a time.
    /// </summary>
    public class AsyncFileStream
    {
        private readonly Stream stream;

        public AsyncFileStream(Stream stream)
        {
            this.stream = stream;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            lock (stream)
            {
                stream.Write(buffer, offset, count);
            }
        }

        public void Close()
        {
            lock (stream)
            {
                stream.Close();
            }
        }
    }
}
