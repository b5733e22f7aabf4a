using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;

namespace GeoAddressStore
{
    /// <summary>
    /// Simple structure for storing Lat/Long Coordinates as doubles, and calculating distances between them.
    /// </summary>
    public class GeoCoordinate : IGeographicEntity
    {
        private double _latitude;
        private double _longitude;

        public double Latitude
        {
            get { return _latitude; }
        }
        public double Longitude
        {
            get { return _longitude; }
        }

        /// <summary>
        /// Argument order is longitude first, then latitude, matching NTS X/Y order; swapping them
        /// silently transposes the point.
        /// </summary>
        public GeoCoordinate(double longitude, double latitude)
        {
            _latitude = latitude;
            _longitude = longitude;
        }

        //
        // Summary:
        //     Determines whether the specified object is equal to the current object.
        //
        // Parameters:
        //   obj:
        //     The object to compare with the current object.
        //
        // Returns:
        //     true if the specified object is equal to the current object; otherwise, false.
        public override bool Equals(object obj)
        {
            // A null or non-GeoCoordinate argument makes the cast or member access throw, and the
            // catch turns that into false.
            try
            {
                GeoCoordinate geoCoord = (GeoCoordinate)obj;
                // Exact double comparison: coordinates that differ only by rounding are unequal,
                // and a NaN field never equals itself.
                return (geoCoord.Latitude == _latitude && geoCoord.Longitude == _longitude);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Return true or false if the Coordinate is within the valid latitude/longitude ranges.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool returnVal = true;
                // Bounds are exclusive, so the poles (±90) and the ±180 meridian count as invalid.
                if ((_latitude <= -90) || (_latitude >= 90))
                {
                    returnVal = false;
                }
                if ((_longitude <= -180) || (_longitude >= 180))
                {
                    returnVal = false;
                }
                return returnVal;
            }
        }
        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, so equal coordinates share a hash code.
            return new { _latitude, _longitude }.GetHashCode();
        }
        /// <summary>
        /// Calculate the Kilometer distance based on an extra Geographic Coordinate, using the Haversine formula.
        /// </summary>
        /// <param name="otherCoordinate"></param>
        /// <returns></returns>
        public double DistanceToKm(GeoCoordinate otherCoordinate)
        {
            return GeographyMath.StraightDistanceKm(this.Latitude, this.Longitude, otherCoordinate.Latitude, otherCoordinate.Longitude);
        }
        /// <summary>
        /// Convert GeoCoordinate to the Spatial POINT necessary for NTS library mathematics.
        /// </summary>
        /// <returns></returns>
        public NetTopologySuite.Geometries.Point AsNTSPoint()
        {
            // NTS uses X for longitude and Y for latitude.
            return new Point(_longitude,_latitude);
        }
        public NetTopologySuite.Geometries.Coordinate AsNTSCoordinate()
        {
            return new Coordinate(_longitude,_latitude);
        }
    }
}
