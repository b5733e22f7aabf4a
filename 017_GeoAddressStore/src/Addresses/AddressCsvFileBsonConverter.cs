using System;
using System.Collections.Generic;
using System.IO;
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson;

namespace GeoAddressStore.Addresses
{
    /// <summary>
    /// Turns an address CSV stream into BSON documents: the first line is a header, the others are
    /// read by AddressLocation.FromCsv, and lines it finds invalid are skipped. Each document holds
    /// the address fields and a GeoJSON point under the column the engine names.
    /// </summary>
    public class AddressCsvFileBsonConverter : IAddressProvider
    {
        private readonly Stream _csvStream;
        private readonly string _csvFileName;
        private List<AddressLocation> _addresses;

        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;

        public AddressCsvFileBsonConverter(Stream csvStream, string csvFileName)
        {
            _csvStream = csvStream;
            _csvFileName = csvFileName;
        }

        /// <summary>
        /// Lazily yields documents. The stream is read once, on the first enumeration; progress is
        /// reported about every tenth of the records and at the last.
        /// </summary>
        public IEnumerable<BsonDocument> AddressRecordsAsBsonDocuments(string geoSpatialColumnName)
        {
            if (_addresses == null)
                _addresses = ReadAddresses();
            int step = Math.Max(1, _addresses.Count / 10);
            for (int i = 0; i < _addresses.Count; i++)
            {
                AddressLocation address = _addresses[i];
                yield return new BsonDocument
                {
                    { geoSpatialColumnName, new GeoCoordinate(address.Longitude, address.Latitude).AsCustomBsonDocument() },
                    { "StreetNumber", address.StreetNumber },
                    { "StreetName", address.StreetName },
                    { "Unit", address.Unit },
                    { "City", address.City },
                    { "State", address.State },
                    { "PostCode", address.PostCode }
                };
                if ((i + 1) % step == 0 || i + 1 == _addresses.Count)
                    StatusUpdate?.Invoke(this, new StatusUpdateEventArgs { PercentComplete = (i + 1) / (float)_addresses.Count, Message = $"Loading Address Records: {_csvFileName}" });
            }
        }

        private List<AddressLocation> ReadAddresses()
        {
            var addresses = new List<AddressLocation>();
            using (var reader = new StreamReader(_csvStream))
            {
                reader.ReadLine();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    AddressLocation address = AddressLocation.FromCsv(line);
                    if (address.IsValid)
                        addresses.Add(address);
                }
            }
            return addresses;
        }
    }
}
