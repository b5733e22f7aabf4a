/*
 * Plain data holder for a folder, a file name, a timestamp string and a long count, settable
 * through public properties.
 */
using System.ComponentModel.Design;

namespace GeoAddressStore.MongoDbObjects
{
    public class AddressSettingsFile
    {
        public string TimeStamp { get; set; }
        public string Folder { get; set; }
        public string FileName { get; set; }
        public long Count { get; set; }
        public AddressSettingsFile() { }
    }
}
