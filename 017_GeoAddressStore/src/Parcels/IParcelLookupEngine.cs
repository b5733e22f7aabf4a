/*
 * Geospatial collection contract extended with bulk loading from a parcel provider.
 */
using GeoAddressStore.MongoDbObjects;

namespace GeoAddressStore.Parcels
{
	public interface IParcelLookupEngine : IGeoSpatialMongoLookup
	{
		void LoadParcelsFromParcelProvider(IParcelProvider ParcelProvider);

	}
}
