// Stand-in for MapPoint, the mapping program reached through COM (not on this machine): its map
// places points and converts them to screen pixels, but holds no streets or addresses, so every
// search finds nothing.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MapPoint
{
    public enum GeoMapRegion
    {
        geoMapNorthAmerica = 1,
        geoMapEurope = 2,
    }

    public enum GeoCountry
    {
        geoCountryDefault = 0,
    }

    [ComVisible(true)]
    [ProgId("MapPoint.Application")]
    public class Application
    {
        public bool Visible { get; set; }

        public bool UserControl { get; set; }

        public Map ActiveMap { get; } = new Map();

        public void Quit()
        {
        }
    }

    public class Map
    {
        /// <summary>
        /// Pixels of the map window per degree, at the one zoom level this map has.
        /// </summary>
        const double PixelsPerDegree = 10000;

        public bool Saved { get; set; }

        /// <summary>
        /// The centre of the map window.
        /// </summary>
        public Location Location { get; set; } = new Location(0, 0);

        public Location GetLocation(double latitude, double longitude, double altitude)
        {
            return new Location(latitude, longitude);
        }

        public int LocationToX(Location location)
        {
            return (int)Math.Round((location.Longitude - Location.Longitude) * PixelsPerDegree);
        }

        public int LocationToY(Location location)
        {
            return (int)Math.Round((Location.Latitude - location.Latitude) * PixelsPerDegree);
        }

        /// <summary>
        /// The objects drawn at a pixel of the map window: none, as the map has no streets.
        /// </summary>
        public FindResults ObjectsFromPoint(int x, int y)
        {
            return new FindResults();
        }

        public FindResults FindAddressResults(string street, string city, string otherCity, string region, string postalCode, object country)
        {
            return new FindResults();
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        /// <summary>
        /// The street address at this location, null where there is none.
        /// </summary>
        public StreetAddress StreetAddress { get; }

        /// <summary>
        /// The places within a distance of this location: none, as the map has no streets.
        /// </summary>
        public FindResults FindNearby(double distance)
        {
            return new FindResults();
        }
    }

    public class StreetAddress
    {
        public string Street { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string PostalCode { get; set; }

        public GeoCountry Country { get; set; }
    }

    public class FindResults : IEnumerable
    {
        readonly ArrayList results = new ArrayList();

        public IEnumerator GetEnumerator()
        {
            return results.GetEnumerator();
        }
    }
}
