/*
 * Immutable address value built from MapPoint results, with the country already reduced to a plain
 * name.
 */
namespace MapPointInterface
{
    public class StreetAddress
    {
        public string City { get; private set; }
        public string Region { get; private set; }
        public string PostalCode { get; private set; }
        public string Street { get; private set; }
        public string Country { get; private set; }
        public StreetAddress(string city, string region, string postalCode, string street, string country)
        {
            this.City = city;
            this.Region = region;
            this.PostalCode = postalCode;
            this.Street = street;
            this.Country = country;
        }
        /// <summary>
        /// Street first, then city, region, postal code and country, e.g. "Main St, Springfield, IL
        /// 62701 UnitedStates".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2} {3} {4}", Street, City, Region, PostalCode, Country);
        }
    }
}
