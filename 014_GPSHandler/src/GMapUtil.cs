using System;
using GMap.NET;
using GMap.NET.MapProviders;

namespace GPSHandler
{
    /// <summary>
    /// Class used to distribute utility functions
    /// </summary>
    public static class GMapUtil
    {
        /// <summary>
        /// Finds the point within a GMap that is <paramref name="kmDistance"/> from <paramref name="point"/> along the
        /// bearing <paramref name="bearingRadsFromNorth"/>
        /// 
        /// The Earth is spherical in this case
        /// </summary>
        /// <param name="point">Starting point latitude and longitude</param>
        /// <param name="kmDistance">Number of kilometers from <paramref name="point"/>, sqrt(0.5748^2 * 2) should give 0.8134 indicating a distance of .8134 km</param>
        /// <param name="bearingRadsFromNorth">Bearing from north in Radians</param>
        /// <returns>New point along the bearing</returns>
        public static PointLatLng GetPointFromBearing(PointLatLng point, double kmDistance, double bearingRadsFromNorth)
        {
            return GetPointFromBearing(point.Lat, point.Lng, kmDistance, bearingRadsFromNorth);
        }

        /// <summary>
        /// Finds the point within a GMap that is <paramref name="kmDistance"/> from (<paramref name="lat"/>, <paramref name="lon"/>) along the
        /// bearing <paramref name="bearingRadsFromNorth"/>
        /// 
        /// The Earth is spherical in this case
        /// </summary>
        /// <param name="lat">Starting point latitude</param>
        /// <param name="lon">Starting point longitude</param>
        /// <param name="kmDistance">Number of kilometers from (<paramref name="lat"/>, <paramref name="lon"/>), sqrt(0.5748^2 * 2) should give 0.8134 indicating a distance of .8134 km</param>
        /// <param name="bearingRadsFromNorth">Bearing from north in Radians</param>
        /// <returns>New point along the bearing</returns>
        public static PointLatLng GetPointFromBearing(double lat, double lon, double kmDistance, double bearingRadsFromNorth)
        {
            double phi1 = lat * (Math.PI / 180.0);
            double lambda1 = lon * (Math.PI / 180.0);

            // Uses the Google projection's semi-major axis in kilometres as the sphere radius.
            // This ties distances to that provider's ellipsoid.
            double radius = (((GoogleMapProvider) (GoogleMapProvider.Instance)).Projection.Axis / 1000.0);

            // Angular distance in radians. For example, about 6.378 km over a radius of about 6378
            // km gives 0.001.
            double dOverR = kmDistance / radius;

            // Latitude is not clamped. A distance that crosses a pole still comes back within ±90
            // because Asin stays within ±π/2.
            double phi2 = Math.Asin((Math.Sin(phi1) * Math.Cos(dOverR)) 
                + (Math.Cos(phi1) * Math.Sin(dOverR) * Math.Cos(bearingRadsFromNorth)));

            double negativePiToPiRadians = lambda1 + Math.Atan2((Math.Sin(bearingRadsFromNorth) * Math.Sin(dOverR) * Math.Cos(phi1)), (Math.Cos(dOverR) - (Math.Sin(phi1) * Math.Sin(phi2))));

            // Normalizes the longitude into [-π, π). Adding 3π keeps the operand of % positive for
            // any input above -3π, because C# % keeps the sign of the dividend.
            double lambda2 = ((negativePiToPiRadians + (3 * Math.PI)) % (2 * Math.PI)) - Math.PI;

            //Convert everything back to degrees
            double newLat = phi2 * (180.0 / Math.PI);
            double newLon = lambda2 * (180.0 / Math.PI);

            PointLatLng newPoint = new PointLatLng(newLat, newLon);


            return newPoint;
        }
    }
}
