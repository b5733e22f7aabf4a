using System.IO;
using NetTopologySuite.IO.Streams;

namespace GeoAddressStore.Archive
{
    /// <summary>
    /// A shapefile reader's stream provider over one archive file. An archive file's stream reads
    /// only once and forward; with copyToMemory its bytes are kept at the first OpenRead, and every
    /// OpenRead then gives a fresh stream over them, so the shapefile can be read more than once.
    /// </summary>
    public class ZipFileStreamProvider : IStreamProvider
    {
        private readonly Stream _stream;
        private readonly bool _copyToMemory;
        private byte[] _bytes;

        public ZipFileStreamProvider(string kind, Stream stream, bool copyToMemory)
        {
            Kind = kind;
            _stream = stream;
            _copyToMemory = copyToMemory;
        }

        public string Kind { get; }

        public Stream OpenRead()
        {
            if (!_copyToMemory)
                return _stream;
            if (_bytes == null)
            {
                var copy = new MemoryStream();
                _stream.CopyTo(copy);
                _bytes = copy.ToArray();
            }
            return new MemoryStream(_bytes, false);
        }
    }
}
