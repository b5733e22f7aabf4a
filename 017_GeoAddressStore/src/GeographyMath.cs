/*
 * Computes the great-circle distance between two latitude/longitude points given in degrees, using
 * the haversine formula on a sphere of radius EarthRadiusKm.
 */
using System;

namespace GeoAddressStore
{
    public class GeographyMath
    {
        public const double EarthRadiusKm = 6378.137;

        public static double StraightDistanceKm(
                          double p1Lat, double p1Lng,
                          double p2Lat, double p2Lng)
        {
            double radLat1 = (p1Lat * Math.PI / 180);
            double radLng1 = (p1Lng * Math.PI / 180);
            double radLat2 = (p2Lat * Math.PI / 180);
            double deltaLngRad = (p2Lng * Math.PI / 180) - radLng1;
            double a = Math.Pow(Math.Sin((radLat2 - radLat1) / 2), 2.0) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(deltaLngRad / 2), 2.0);
            // c is the central angle in radians. For example, points one degree of latitude apart
            // on one meridian give c ≈ 0.017453, which is about 111.32 km.
            double c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
            return EarthRadiusKm * c;
        }
    }
}
