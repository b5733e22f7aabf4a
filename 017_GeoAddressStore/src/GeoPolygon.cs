using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAddressStore
{
    public class GeoPolygon : IGeographicSpatialEntity
    {
        private GeoCoordinates _exteriorGeoCoordinates = new GeoCoordinates();

        /// <summary>
        /// Exterior Geo Coordinates.
        /// </summary>
        public GeoCoordinates ExteriorGeoCoordinates
        {
            get
            {
                return _exteriorGeoCoordinates;
            }
        }
        /// <summary>
        /// Interior Geo Coordinates.
        /// </summary>
        public List<GeoCoordinates> Holes { get; set; } = new List<GeoCoordinates>();

        /// <summary>
        /// Construct a new polygon from a square known by its bounding southern latitude, western longitude, northern latitude, and eastern longitude.
        /// </summary>
        /// <param name="SouthernLatitude"></param>
        /// <param name="WesternLongitude"></param>
        /// <param name="NorthernLatitude"></param>
        /// <param name="EasternLongitude"></param>
        public GeoPolygon(double SouthernLatitude, double WesternLongitude, double NorthernLatitude, double EasternLongitude)
        {
            // Rebuilds the ring already made by the field initializer, so each polygon starts from
            // a fresh list.
            _exteriorGeoCoordinates = new GeoCoordinates();
            // Ring runs SW, NW, NE, SE and back to SW. The fifth point closes the loop, so IsLoop
            // and NTS LinearRing accept it.
            _exteriorGeoCoordinates.Add(new GeoCoordinate(WesternLongitude, SouthernLatitude));
            _exteriorGeoCoordinates.Add(new GeoCoordinate(WesternLongitude, NorthernLatitude));
            _exteriorGeoCoordinates.Add(new GeoCoordinate(EasternLongitude, NorthernLatitude));
            _exteriorGeoCoordinates.Add(new GeoCoordinate(EasternLongitude, SouthernLatitude));
            _exteriorGeoCoordinates.Add(new GeoCoordinate(WesternLongitude, SouthernLatitude));

        }
        /// <summary>
        /// Construct GeoPolygon from a List of GeoCoordinate(s).
        /// </summary>
        /// <param name="geoCoordinateList"></param>
        public GeoPolygon(List<GeoCoordinate> geoCoordinateList)
        {
            if (geoCoordinateList != null)
                _exteriorGeoCoordinates = new GeoCoordinates(geoCoordinateList);
        }
        /// <summary>
        /// Construct a GeoPolygon from dual GeoCoordinates lists; interior and exterior.
        /// </summary>
        /// <param name="exteriorCoordinates"></param>
        /// <param name="holes"></param>
        public GeoPolygon(GeoCoordinates exteriorCoordinates, List<GeoCoordinates> holes)
        {
            if (exteriorCoordinates != null)
                _exteriorGeoCoordinates = new GeoCoordinates(exteriorCoordinates);
            if (holes != null)
                Holes = holes;
        }
        /// <summary>
        /// Unlike the list constructor, this keeps the given GeoCoordinates by reference.
        /// </summary>
        public GeoPolygon(GeoCoordinates geoCoordinates)
        {
            if (geoCoordinates != null)
                _exteriorGeoCoordinates = geoCoordinates;
        }
        /// <summary>
        /// Returns true or false if both the exterior geo coordinates and all interior hole geo coordinates are valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Always true here, since every constructor and the initializer leave a non-null
                // ring.
                if (_exteriorGeoCoordinates != null)
                {
                    bool returnVal = _exteriorGeoCoordinates.IsValid;
                    if (returnVal)
                    {
                        // A null Holes (the setter is public) would throw here.
                        foreach (GeoCoordinates hole in this.Holes)
                        {
                            if (!hole.IsValid)
                            {
                                returnVal = false;
                                break;
                            }
                        }
                    }
                    return returnVal;
                }
                else
                    return false;

            }
        }
        #region IGeographicSpatialEntity implementation

        public GeoCoordinate Centroid
        {
            get { return new GeoCoordinate(this.LongitudeCenter, this.LatitudeCenter); }
        }

        public double LongitudeMax
        {
            get
            {
                // Holes are ignored; bounds come from the exterior ring only and throw when it is
                // empty.
                return this._exteriorGeoCoordinates.LongitudeMax;
            }
        }
        public double LongitudeMin
        {
            get
            {
                return this._exteriorGeoCoordinates.LongitudeMin;
            }
        }
        public double LatitudeMax
        {
            get
            {
                return this._exteriorGeoCoordinates.LatitudeMax;
            }
        }
        public double LatitudeMin
        {

            get
            {
                return this._exteriorGeoCoordinates.LatitudeMin;
            }
        }

        /// <summary>
        /// Returns the commonly known center point between the bounding longitudes of this Geographic Polygon.
        /// </summary>
        public double LongitudeCenter
        {
            get { return (this.LongitudeMax + this.LongitudeMin) / 2; }
        }
        /// <summary>
        /// Returns the commonly known center point between the bounding latitudes of this Geographic Polygon.
        /// </summary>
        public double LatitudeCenter
        {
            get { return (this.LatitudeMax + this.LatitudeMin) / 2; }
        }
        /// <summary>
        /// Returns an internal point to the Geographic Polygon.
        /// </summary>
        public GeoCoordinate InteriorCoordinate
        {
            get
            {
                var point = this.AsNTSPolygon().InteriorPoint;
                return new GeoCoordinate(point.X, point.Y);
            }
        }

        #endregion

        /// <summary>
        /// Return the NTS library structure for just the exterior linear ring, so it can be added to an NTS Polygon.
        /// </summary>
        /// <returns></returns>
        public LinearRing ExteriorAsNTSLinearRing()
        {
            return _exteriorGeoCoordinates.AsNTSLinearRing();
        }
        /// <summary>
        /// Return an array of LinearRings that correspond to each "internal" hole in the Polygon.
        /// </summary>
        /// <returns></returns>
        public LinearRing[] HolesAsNTSLinearRings()
        {
            List<LinearRing> returnRings = new List<LinearRing>();
            foreach (GeoCoordinates hole in this.Holes)
            {
                returnRings.Add(hole.AsNTSLinearRing());
            }
            return returnRings.ToArray();
        }

        /// <summary>
        /// Return an NTS Library Polygon from all the Polygon's internal capabilities.
        /// </summary>
        /// <returns></returns>
        public Polygon AsNTSPolygon()
        {
            // Hole rings are passed to NTS without checking that they lie inside the exterior;
            // only NTS validity rules would catch that.
            return new Polygon(this.ExteriorAsNTSLinearRing(), this.HolesAsNTSLinearRings());
        }
        /// <summary>
        /// Check if this polygon contains a particular point.
        /// </summary>
        /// <param name="geoCoordinate"></param>
        /// <returns></returns>
        public bool Contains(GeoCoordinate geoCoordinate)
        {
            // NTS Contains is false for points on the boundary, so a point exactly on an edge
            // counts as outside.
            return this.AsNTSPolygon().Contains(geoCoordinate.AsNTSPoint());
        }
        /// <summary>
        /// Calculate the number of kilometers to the nearest exterior edge of the polygon.
        /// </summary>
        /// <param name="geoCoordinate"></param>
        /// <returns></returns>
        public double DistanceToKm(GeoCoordinate geoCoordinate)
        {
            // A point inside the polygon gives distance zero, because the nearest point is the
            // point itself. The distance is measured to the nearest edge, which may be a hole edge
            // as well as the exterior.
            DistanceOp distOp = new DistanceOp(this.AsNTSPolygon(), geoCoordinate.AsNTSPoint());
            var nearPoints = distOp.NearestPoints();
            if (nearPoints.Count() == 2)
                return GeographyMath.StraightDistanceKm(nearPoints[0].Y, nearPoints[0].X, nearPoints[1].Y, nearPoints[1].X);
            else
                return double.MaxValue;
        }
    }
}
