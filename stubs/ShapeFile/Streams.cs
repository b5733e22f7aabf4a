// Stand-in for NetTopologySuite.IO.ShapeFile's stream providers (IStreamProvider,
// ShapefileStreamProviderRegistry): where a ShapeDataReader gets the files of a shapefile.
using System;
using System.IO;

namespace NetTopologySuite.IO.Streams
{
    /// <summary>
    /// One file of a shapefile set, e.g. its .shp ("SHAPESTREAM") or .dbf ("DATASTREAM").
    /// </summary>
    public interface IStreamProvider
    {
        string Kind { get; }

        /// <summary>
        /// The file's data from its start. The reader opens it once per read of the shapefile.
        /// </summary>
        Stream OpenRead();
    }

    /// <summary>
    /// The files of one shapefile. The reader needs the shape and data streams; the index,
    /// encoding, projection and spatial index streams are taken but not read, since records are
    /// read in order and the DBF header names its encoding.
    /// </summary>
    public class ShapefileStreamProviderRegistry
    {
        public IStreamProvider ShapeStream { get; }
        public IStreamProvider DataStream { get; }

        /// <summary>
        /// A validate flag that is set makes a missing stream, or one of another kind, an error.
        /// </summary>
        public ShapefileStreamProviderRegistry(IStreamProvider shapeStream, IStreamProvider dataStream, IStreamProvider indexStream,
            bool validateShapeProvider, bool validateDataProvider, bool validateIndexProvider,
            IStreamProvider dataEncodingStream, IStreamProvider projectionStream, IStreamProvider spatialIndexStream, IStreamProvider spatialIndexIndexStream)
        {
            ShapeStream = Checked(shapeStream, validateShapeProvider, "SHAPESTREAM");
            DataStream = Checked(dataStream, validateDataProvider, "DATASTREAM");
            Checked(indexStream, validateIndexProvider, "INDEXSTREAM");
        }

        private static IStreamProvider Checked(IStreamProvider provider, bool validate, string kind)
        {
            if (validate && provider?.Kind != kind)
                throw new ArgumentException($"The shapefile registry needs a {kind} provider.");
            return provider;
        }
    }
}
