/*
 * Reads shapefile features from streams of archive entries instead of from files. The constructor
 * sorts each entry by file extension into one stream provider per shapefile component, then builds
 * a provider registry from them. ReadShapeFileFeatures opens a ShapeDataReader on that registry
 * and returns every feature inside the file's own bounds. The entries therefore have to be
 * supplied at construction, before any read. Dispose releases the reader and drops the providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.IO;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.ShapeFile;
using NetTopologySuite.IO.ShapeFile.Extended;
using NetTopologySuite.IO.ShapeFile.Extended.Entities;
using NetTopologySuite.IO.Streams;
using System.IO;
using GeoAddressStore.Archive;

namespace GeoAddressStore.Parcels
{
    ///
    /// Another specialisation of ShapeFileDataReader for extracting Shapefile features using a stream provider instead of file access -
    /// useful for importing ESRI GDB conjugate files in a ZIP file
    /// 
    public class ShapeFeatureStreamDataReader : IShapeFileFeatureDataReader
    {

        #region private members
        /// <summary>
        /// Created only in ReadShapeFileFeatures, so it stays null until the first read.
        /// </summary>
        private ShapeDataReader _shapeDataReader;
       
        /// <summary>
        /// Built once in the constructor from whichever component providers were found; components
        /// with no matching entry are passed in as null.
        /// </summary>
        private ShapefileStreamProviderRegistry _streamProviderRegistry;
        /// <summary>
        /// One provider per shapefile component, filled by extension in the constructor; if two
        /// entries share an extension, the later entry replaces the earlier one.
        /// </summary>
        private IStreamProvider _shapeStream;
        private IStreamProvider _dataStream;
        private IStreamProvider _indexStream;
        private IStreamProvider _dataEncodingStream;
        private IStreamProvider _projectionStream;
        private IStreamProvider _spatialIndexStream;
        private IStreamProvider _spatialIndexIndexStream;

        #endregion

        #region constructors
        /// <summary>
        /// Extensions are matched without regard to case, e.g. parcels.shp and PARCELS.SHP both map
        /// to the shape stream; entries with any other extension are ignored.
        /// </summary>
        public ShapeFeatureStreamDataReader(List<ZipfileStreamItem> shapeFileStreamList)
        {

            // create streams for shapefiles that may be contained in the list
            foreach (ZipfileStreamItem streamItem in shapeFileStreamList)
            { 
                    // An exception for one entry, such as a null file name failing at ToUpper, is
                    // caught here so the remaining entries are still sorted.
                    try
                    {
                    switch (Path.GetExtension(streamItem.FileName).ToUpper())
                    {
                        case ".SHP":
                            _shapeStream = new ZipFileStreamProvider("SHAPESTREAM", streamItem.FileStream, true);
                            break;
                        case ".DBF":
                            _dataStream = new ZipFileStreamProvider("DATASTREAM", streamItem.FileStream, true);
                            break;
                        case ".SHX":
                            _indexStream = new ZipFileStreamProvider("INDEXSTREAM", streamItem.FileStream, true);
                            break;
                        case ".CPG":
                            _dataEncodingStream = new ZipFileStreamProvider("DATAENCODINGSTREAM", streamItem.FileStream, true);
                            break;
                        case ".PRJ":
                            _projectionStream = new ZipFileStreamProvider("PROJECTIONSTREAM", streamItem.FileStream, true);
                            break;
                        case ".SBN":
                            _spatialIndexStream = new ZipFileStreamProvider("SPATIALINDEXSTREAM", streamItem.FileStream, true);
                            break;
                        case ".SBX":
                            _spatialIndexIndexStream = new ZipFileStreamProvider("SPATIALINDEXINDEXSTREAM", streamItem.FileStream, true);
                            break;
                            // Other extensions not used

                    }
                    }
                    catch (Exception ex)
                    {
                    string tmp = ex.Message;
                    }                
            }

            // Create a FileReader using only the above streams
            _streamProviderRegistry = new ShapefileStreamProviderRegistry(_shapeStream, _dataStream, _indexStream, false, false, false, _dataEncodingStream, _projectionStream, _spatialIndexStream, _spatialIndexIndexStream);

        }

        #endregion
        #region  public methods Not from the base class
        /// <summary>
        /// The shapeFilePath argument is not used; the data comes from the registry built in the
        /// constructor.
        /// </summary>
        public IEnumerable<IShapefileFeature> ReadShapeFileFeatures(string shapeFilePath)
        {
            // create a ShapeDataReader using the preconfigured registry and avoid using filepath or Uri (obselete)
            _shapeDataReader = new ShapeDataReader(_streamProviderRegistry);
            Envelope envelope = _shapeDataReader.ShapefileBounds;

            // The envelope is the whole file's bounds, so every feature passes; false skips the
            // exact geometry-inside-envelope test and keeps only the bounding-box check.
            return _shapeDataReader.ReadByMBRFilter( envelope, false);

        }


        /// <summary>
        /// Only the reader is disposed; the registry and stream providers are set to null rather
        /// than disposed.
        /// </summary>
        public void Dispose()
        {

            // Base class cleanup
            if (_shapeDataReader != null)
                _shapeDataReader.Dispose();

            // Memory cleanup
            _streamProviderRegistry = null;
            _shapeStream = null;
            _dataStream = null;
            _indexStream = null;
            _dataEncodingStream = null;
            _projectionStream = null;
            _spatialIndexStream = null;
            _spatialIndexIndexStream = null;
        }
        #endregion

    }
}
