// Stand-in for SlimDX's wave files (SlimDX.Multimedia): reads a RIFF wave file's format and
// samples.
using System.IO;
using System.Text;

namespace SlimDX.Multimedia
{
    /// <summary>
    /// The samples of a wave file (its data chunk), read whole when it is opened.
    /// </summary>
    public class WaveStream : MemoryStream
    {
        public WaveStream(string path)
            : base(ReadWaveFile(path, out WaveFormat format), false)
        {
            Format = format;
        }

        public WaveFormat Format { get; }

        private static byte[] ReadWaveFile(string path, out WaveFormat format)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                string riff = ReadId(reader);
                reader.ReadInt32();
                if (riff != "RIFF" || ReadId(reader) != "WAVE")
                    throw new InvalidDataException("Not a wave file: " + path);
                format = null;
                // Chunks follow one another, each padded to an even size; the format comes first.
                while (true)
                {
                    string id = ReadId(reader);
                    int size = reader.ReadInt32();
                    if (id == "data" && format != null)
                        return reader.ReadBytes(size);
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        format = new WaveFormat
                        {
                            FormatTag = (WaveFormatTag)reader.ReadInt16(),
                            Channels = reader.ReadInt16(),
                            SamplesPerSecond = reader.ReadInt32(),
                            AverageBytesPerSecond = reader.ReadInt32(),
                            BlockAlignment = reader.ReadInt16(),
                            BitsPerSample = reader.ReadInt16()
                        };
                    }
                    reader.BaseStream.Seek(next, SeekOrigin.Begin);
                }
            }
        }

        private static string ReadId(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }
    }

    /// <summary>
    /// The format of a wave file's samples.
    /// </summary>
    public class WaveFormat
    {
        public WaveFormatTag FormatTag { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSecond { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlignment { get; set; }
        public short BitsPerSample { get; set; }
    }

    public enum WaveFormatTag : short
    {
        Pcm = 1
    }
}
