/*
 * Adds longitude and latitude extremes, centers, a centroid and an interior coordinate to the
 * validity contract.
 */
using GeoAddressStore.MongoDbObjects;
using NetTopologySuite.Geometries;

namespace GeoAddressStore
{
	public interface IGeographicSpatialEntity : IGeographicEntity
	{
		double LongitudeMax { get; }
		double LongitudeMin { get; }
		double LatitudeMax { get; }
		double LatitudeMin { get; }
		double LongitudeCenter { get; }
		double LatitudeCenter { get; }
		GeoCoordinate Centroid { get; }
		GeoCoordinate InteriorCoordinate { get; }

	}

}
