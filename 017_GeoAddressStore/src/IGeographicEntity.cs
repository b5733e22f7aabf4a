/*
 * Contract for geographic records that expose a read-only validity flag.
 */
using GeoAddressStore.Addresses;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.ShapeFile.Extended.Entities;
using NetTopologySuite.Utilities;

namespace GeoAddressStore
{
	public interface IGeographicEntity
	{
		bool IsValid { get; }
	}

}
