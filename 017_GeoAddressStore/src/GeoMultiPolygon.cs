/*
 * Groups several GeoPolygon shapes into one geographic entity. Bounds and centers are folded from
 * each polygon's exterior bounds. Containment, interior-point and distance queries build an NTS
 * MultiPolygon from the polygons on every call. Coordinates go to NTS with longitude as X and
 * latitude as Y, and come back through the GeoCoordinate constructor in that same order. Distances
 * are found by locating the nearest points in planar degree space and converting that pair to
 * kilometres with GeographyMath.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAddressStore
{
    public class GeoMultiPolygon : IGeographicSpatialEntity
    {
        /// <summary>
        /// Shared with the caller: the list constructor stores the given list itself and Polygons
        /// hands out this same instance, so edits made outside change this shape.
        /// </summary>
        private List<GeoPolygon> _polygons;

        /// <summary>
        /// Geographic Polygon objects that have GeoCoordinate objects array collections.
        /// </summary>
        public List<GeoPolygon> Polygons
        {
            get
            {
                return _polygons;
            }
        }
        public GeoMultiPolygon()
        {
            _polygons = new List<GeoPolygon>();
        }



        public GeoMultiPolygon(List<GeoPolygon> polygons)
        {
            // A null list becomes an empty one, so the bound properties throw their own exception
            // instead of hitting a null reference.
            if (polygons == null)
                _polygons = new List<GeoPolygon>();
            else
                _polygons = polygons;
        }
        /// <summary>
        /// Returns true or false if all the Polygons are valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // An empty collection counts as invalid. The loop checks every polygon without
                // stopping early, and any single invalid polygon makes the result false.
                bool returnVal = false;
                if (Polygons != null && Polygons.Count > 0)
                {
                    returnVal = true;
                    foreach (GeoPolygon p in Polygons)
                        if (!p.IsValid)
                            returnVal = false;
                }
                return returnVal;
            }
        }
        #region IGeographicSpatialEntity implementation

        public double LongitudeMax
        {
            get
            {
                if (_polygons.Count > 0)
                {
                    // Each polygon's bound comes from its exterior ring only, so holes never widen
                    // it. The double.MinValue start is replaced by the first polygon's value.
                    double max = double.MinValue;
                    foreach (GeoPolygon poly in _polygons)
                    {
                        double polyMax = poly.LongitudeMax;
                        if (polyMax > max)
                            max = polyMax;
                    }
                    return max;
                }
                else
                    throw new Exception("Cannot calculate the maximum longitude with 0 polygons.");
            }
        }
        public double LongitudeMin
        {
            get
            {
                if (_polygons.Count > 0)
                {
                    // Mirrors LongitudeMax: starting from double.MaxValue means the first
                    // polygon's minimum always replaces it.
                    double min = double.MaxValue;
                    foreach (GeoPolygon poly in _polygons)
                    {
                        double polyMinLong = poly.LongitudeMin;
                        if (polyMinLong < min)
                            min = polyMinLong;
                    }
                    return min;
                }
                else
                    throw new Exception("Cannot calculate the minimum longitude with 0 polygons.");
            }

        }
        public double LatitudeMax
        {
            get
            {
                if (_polygons.Count > 0)
                {
                    double max = double.MinValue;
                    foreach (GeoPolygon poly in _polygons)
                    {
                        double polyMax = poly.LatitudeMax;
                        if (polyMax > max)
                            max = polyMax;
                    }
                    return max;
                }
                else
                    throw new Exception("Cannot calculate the maximum latitude with 0 polygons.");
            }
        }
        public double LatitudeMin
        {

            get
            {
                if (_polygons.Count > 0)
                {
                    double min = double.MaxValue;
                    foreach (GeoPolygon poly in _polygons)
                    {
                        double polyMinLat = poly.LatitudeMin;
                        if (polyMinLat < min)
                            min = polyMinLat;
                    }
                    return min;
                }
                else
                    throw new Exception("Cannot calculate the minimum latitude with 0 polygons.");
            }
        }

        public double LongitudeCenter
        {
            // This is the midpoint of the combined bounding box, not an area centroid. Polygons
            // spanning longitudes 10–20 and 30–40 give 25, which lies in neither polygon.
            get { return (this.LongitudeMax + this.LongitudeMin) / 2; }
        }

        public double LatitudeCenter
        {
            get { return (this.LatitudeMax + this.LatitudeMin) / 2; }
        }

        public GeoCoordinate InteriorCoordinate
        {
            get
            {
                // NTS InteriorPoint is placed inside the geometry, whereas Centroid can fall
                // outside it.
                var point = this.AsNTSMultiPolygon().InteriorPoint;
                return new GeoCoordinate(point.X, point.Y);
            }
        }

        public GeoCoordinate Centroid
        {
            get { return new GeoCoordinate(this.LongitudeCenter, this.LatitudeCenter); }
        }
        #endregion
        /// <summary>
        /// Return an assortment of NTS Polygon(s) that correspond to each internal Polygon object in this MultiPolygon. 
        /// </summary>
        /// <returns></returns>
        public Polygon[] AsNTSPolygonArray()
        {
            List<Polygon> ntsPolys = new List<Polygon>();
            foreach (GeoPolygon poly in _polygons)
            {
                ntsPolys.Add(poly.AsNTSPolygon());
            }
            return ntsPolys.ToArray();
        }
        /// <summary>
        /// Return a collective NTS MultiPolygon object from all the Polygon objects in this list comprising a MultiPolygon Spatial Entity type.
        /// </summary>
        /// <returns></returns>
        public MultiPolygon AsNTSMultiPolygon()
        {
            // Rebuilt from the current polygon list on each call, so later changes to Polygons
            // show up in the next query.
            var polys = this.AsNTSPolygonArray();
            return new MultiPolygon(polys);
        }

        /// <summary>
        /// Check if this multipolygon contains a particular point.
        /// </summary>
        /// <param name="geoCoordinate"></param>
        /// <returns></returns>
        public bool Contains(GeoCoordinate geoCoordinate)
        {
            return this.AsNTSMultiPolygon().Contains(geoCoordinate.AsNTSPoint());
        }
        /// <summary>
        /// Calculate the number of kilometers to the nearest exterior edge of the multipolygon.
        /// </summary>
        /// <param name="geoCoordinate"></param>
        /// <returns></returns>
        public double DistanceToKm(GeoCoordinate geoCoordinate)
        {
            // DistanceOp treats raw degrees as planar X/Y, so the nearest points are chosen by
            // degree distance, and only that pair is then measured in kilometres. For a point
            // inside the shape, both nearest points coincide and the result is 0.
            DistanceOp distOp = new DistanceOp(this.AsNTSMultiPolygon(), geoCoordinate.AsNTSPoint());
            var nearPoints = distOp.NearestPoints();
            // Any count other than two returns double.MaxValue as a no-distance result. Otherwise
            // Y is passed before X because StraightDistanceKm takes latitude before longitude.
            if (nearPoints.Count() == 2)
                return GeographyMath.StraightDistanceKm(nearPoints[0].Y, nearPoints[0].X, nearPoints[1].Y, nearPoints[1].X);
            else
                return double.MaxValue;
        }
        /// <summary>
        /// Convert this MultiPolygon to NTS Spatial Envelope.
        /// </summary>
        /// <returns></returns>
        public Envelope NTSEnvelope()
        {
            // NTS Envelope takes the X pair, then the Y pair, and orders each pair itself, so
            // passing the maximum first still gives a correct box. This throws when there are no
            // polygons.
            return new Envelope(this.LongitudeMax, this.LongitudeMin, this.LatitudeMax, this.LatitudeMin);
        }
    }
}
