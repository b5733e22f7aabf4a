// Stand-in for NetTopologySuite.IO.ShapeFile's extended reader (ShapeDataReader, IShapefileFeature):
// reads the records of a shapefile through the served NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections.Generic;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.ShapeFile.Extended.Entities;
using NetTopologySuite.IO.Streams;

namespace NetTopologySuite.IO.ShapeFile.Extended.Entities
{
    /// <summary>
    /// One shapefile record: its shape and its DBF attributes.
    /// </summary>
    public interface IShapefileFeature
    {
        Geometry Geometry { get; }
        IAttributesTable Attributes { get; }
    }
}

namespace NetTopologySuite.IO.ShapeFile.Extended
{
    /// <summary>
    /// Reads a shapefile from its files (a .shp path with its .dbf beside it) or from a stream
    /// registry. Each enumeration of ReadByMBRFilter reads the shapefile again from the start, so
    /// the records can be enumerated more than once; nothing stays open between reads.
    /// </summary>
    public class ShapeDataReader : IDisposable
    {
        private readonly Func<ShapefileReaderOptions, ShapefileReader> _open;

        public ShapeDataReader(string shapeFilePath)
            : this(options => Shapefile.OpenRead(shapeFilePath, options))
        {
        }

        public ShapeDataReader(ShapefileStreamProviderRegistry streamProviderRegistry)
            : this(options => Shapefile.OpenRead(streamProviderRegistry.ShapeStream.OpenRead(), streamProviderRegistry.DataStream.OpenRead(), options))
        {
        }

        private ShapeDataReader(Func<ShapefileReaderOptions, ShapefileReader> open)
        {
            _open = open;
            using (ShapefileReader reader = open(new ShapefileReaderOptions()))
                ShapefileBounds = reader.BoundingBox;
        }

        /// <summary>
        /// The bounding box of all shapes, from the .shp header.
        /// </summary>
        public Envelope ShapefileBounds { get; }

        /// <summary>
        /// The records whose bounding box meets the envelope, in file order; with
        /// testGeometriesActuallyInsideEnvelope, only those whose shape itself meets it.
        /// </summary>
        public IEnumerable<IShapefileFeature> ReadByMBRFilter(Envelope envelope, bool testGeometriesActuallyInsideEnvelope = false)
        {
            var options = new ShapefileReaderOptions
            {
                MbrFilter = envelope,
                MbrFilterOption = testGeometriesActuallyInsideEnvelope ? MbrFilterOption.FilterByGeometry : MbrFilterOption.FilterByExtent
            };
            using (ShapefileReader reader = _open(options))
            {
                while (reader.Read(out bool deleted, out Feature feature))
                {
                    if (!deleted)
                        yield return new Record { Geometry = feature.Geometry, Attributes = feature.Attributes };
                }
            }
        }

        public void Dispose()
        {
        }

        private class Record : IShapefileFeature
        {
            public Geometry Geometry { get; set; }
            public IAttributesTable Attributes { get; set; }
        }
    }
}
