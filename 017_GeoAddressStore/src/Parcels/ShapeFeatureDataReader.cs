/*
 * Reads every feature of a shapefile on disk through NetTopologySuite's ShapeDataReader. It
 * filters by the file's own bounding box, so no feature is excluded. The reader is kept in a field
 * so Dispose can release it after the features have been consumed.
 */
using System.Collections.Generic;
using NetTopologySuite.IO;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.ShapeFile;
using NetTopologySuite.IO.ShapeFile.Extended;
using NetTopologySuite.IO.ShapeFile.Extended.Entities;

namespace GeoAddressStore.Parcels
{
    ///
    /// Base ShapeFileDataReader implementation using the NTS.IO extension ShapeDataReader
    /// 
    public class ShapeFeatureDataReader: IShapeFileFeatureDataReader
    {

        #region private members
        /// <summary>
        /// Null until ReadShapeFileFeatures runs; each call replaces it with a new reader.
        /// </summary>
        private ShapeDataReader _shapeDataReader;
        #endregion

        #region public methods
        public IEnumerable<IShapefileFeature> ReadShapeFileFeatures(string shapeFilePath)
        {
            // create instance of ShapeDataReader and hook into methods
            _shapeDataReader = new ShapeDataReader(shapeFilePath);
            // The header bounds enclose every shape in the file, so filtering by them keeps all
            // features.
            Envelope envelope = _shapeDataReader.ShapefileBounds;

            return _shapeDataReader.ReadByMBRFilter(envelope);

         }

        /// <summary>
        /// Does nothing if no file was ever read, since the reader is only created in
        /// ReadShapeFileFeatures.
        /// </summary>
        public void Dispose()
        {
            if (_shapeDataReader != null)
                _shapeDataReader.Dispose();
        }


        #endregion
    }
}
