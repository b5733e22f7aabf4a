/*
 * Zipcode collection contract: load records from a provider and list up to MaxRecords zipcodes for
 * a city and state.
 */
using GeoAddressStore.MongoDbObjects;
using System.Collections.Generic;

namespace GeoAddressStore.Zipcodes
{
    public interface IZipcodeLookupEngine : IMongoLookup
    {
        List<string> zipCodesForCityState(string city, string state, int MaxRecords);
        void LoadZipcodesFromZipcodeProvider(IZipcodeProvider ZipcodeProvider);
    }
}
