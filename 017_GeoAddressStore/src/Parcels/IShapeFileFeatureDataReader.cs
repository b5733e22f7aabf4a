/*
 * Reads the features of the shapefile at a given path as an enumerable sequence.
 */
using NetTopologySuite.IO.ShapeFile.Extended.Entities;
using System.Collections.Generic;

namespace GeoAddressStore.Parcels
{
	public interface IShapeFileFeatureDataReader
	{
		IEnumerable<IShapefileFeature> ReadShapeFileFeatures(string shapeFilePath);
	
	}
}
