/*
 * Holds one parcel's boundary multipolygon, identifier and address, each set independently through
 * plain properties with no checks.
 */
using GeoAddressStore.Addresses;

namespace GeoAddressStore.Parcels
{
    ///
    /// Container object for Parcel Locations
    /// 
    public class ParcelLocation
    {
        public ParcelLocation() {}
        public GeoMultiPolygon ParcelMultiPolygon { get; set; }
        public string Parcel_Id { get; set; }
        public AddressLocation parcelAddress { get; set; }
    }
}
