using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
namespace GeoAddressStore
{
    /// <summary>
    /// A list of Geographic Coordinates can be used for representing a Geographic Polygon (Boundary).
    /// </summary>
    public class GeoCoordinates : List<GeoCoordinate>, IGeographicSpatialEntity
    {
        public GeoCoordinates() : base() { }
        public GeoCoordinates(List<GeoCoordinate> coordinateList)
        {
            base.AddRange(coordinateList);
        }
        #region IGeographicSpatialEntity implementation
        /// <summary>
        /// Centre of the bounding box, not the area centroid; for a ring crossing the ±180 meridian
        /// it can fall far outside the shape.
        /// </summary>
        public GeoCoordinate Centroid { get { return new GeoCoordinate(this.LongitudeCenter, this.LatitudeCenter); } }

        public double LatitudeCenter
        {
            get
            {

                // Throws when the list is empty, because LatitudeMax and LatitudeMin throw.
                return (this.LatitudeMax + this.LatitudeMin) / 2;

            }
        }

        public double LatitudeMax
        {
            get
            {
                if (Count > 0)
                {
                    // Linear scan each time it is read; callers that read both bounds walk the
                    // list twice.
                    return this.Select(geoCoord => geoCoord.Latitude).Max();
                }
                else
                    throw new Exception("Cannot calculate maximum latitude with 0 geographical coordinates.");
            }
        }

        public double LatitudeMin
        {

            get
            {
                if (Count > 0)
                {
                    return this.Select(geoCoord => geoCoord.Latitude).Min();
                }
                else
                    throw new Exception("Cannot calculate the minimum latitude with 0 geographical coordinates.");
            }
        }

        public double LongitudeCenter
        {
            get
            {
                return (this.LongitudeMax + this.LongitudeMin) / 2;
            }
        }

        public double LongitudeMax
        {
            get
            {
                if (Count > 0)
                {
                    return this.Select(geoCoord => geoCoord.Longitude).Max();
                }
                else
                    throw new Exception("Cannot calculate the maximum longitude with 0 geographical coordinates.");
            }
        }

        public double LongitudeMin
        {

            get
            {
                if (Count > 0)
                {
                    return this.Select(geoCoord => geoCoord.Longitude).Min();
                }
                else
                    throw new Exception("Cannot calculate the minimum latitude with 0 geographical coordinates.");
            }
        }
        public GeoCoordinate InteriorCoordinate
        {
            get
            {
                // An NTS LinearRing throws when the coordinates are not closed or too few, so this
                // needs a valid ring. For a bare ring the interior point lies on the line work.
                var point = this.AsNTSLinearRing().InteriorPoint;
                return new GeoCoordinate(point.X, point.Y);
            }
        }
        #endregion
        /// <summary>
        /// Return true or false if the Coordinates meet basic validity rules for a geo-spatial polygon: If they have at least 3 coordinates, the Latitude/Longitude values are valid, and if the ordering of points creates a loop.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Short-circuits in this order, so an empty list stops at HasDimension before
                // IsLoop or coordinate checks run.
                return this.HasDimension && this.IsLoop && this.AllCoordinatesAreValid;
            }

        }
        /// <summary>
        /// Check if the first and last, coordinate of this set, are identical, indicating they could form a polygon.
        /// </summary>
        public bool IsLoop
        {
            get
            {
                if (this.Count > 0)
                {
                    // Uses GeoCoordinate.Equals, so the closing point must repeat the first one
                    // exactly, bit for bit.
                    return this[0].Equals(this[this.Count() - 1]);
                }
                else
                    return false;
            }

        }
        /// <summary>
        /// Return true or false if all the internal geo coordinates are valid.
        /// </summary>
        public bool AllCoordinatesAreValid
        {
            get
            {
                bool returnVal = true;
                foreach (GeoCoordinate coord in this)
                {
                    if (!coord.IsValid)
                    {
                        returnVal = false;
                        break;
                    }
                }
                return returnVal;
            }
        }
        /// <summary>
        /// Return true or false if the count of points for this coordinate set is more than 2, meaning it has a traceable 2 dimensional space.
        /// </summary>
        public bool HasDimension
        {
            get
            {
                // Three points pass, including a closed ring of only three points. For example, A,
                // B, A has two distinct points; NTS rejects rings with fewer than four points.
                return this.Count > 2;
            }
        }
        /// <summary>
        /// Convert a GeoCoordinates List implementation to an Array implementation required for NTS library mathematics.
        /// </summary>
        /// <returns></returns>
        public Coordinate[] AsNTSCoordinateArray()
        {
            List<Coordinate> returnCoordinates = new List<Coordinate>();
            foreach (GeoCoordinate coord in this)
            {
                returnCoordinates.Add(coord.AsNTSCoordinate());
            }
            return returnCoordinates.ToArray();
        }
        /// <summary>
        /// Convert a GeoCoordinates List implementation to an linear ring implementation required for NTS library mathematics.
        /// </summary>
        /// <returns></returns>
        public LinearRing AsNTSLinearRing()
        {
            return new LinearRing(this.AsNTSCoordinateArray());
        }
    }
}
