/*
 * Geometry helpers for geofence tests: distance in kilometres through GMapsDistanceMeasurer,
 * circle containment and point-in-polygon by ray casting.
 */
using System.Collections.Generic;
using GMap.NET;
using GMap.NET.WindowsForms;
using SelvoRix;

namespace GPSHandler
{
    public static class IntersectorUtil
    {

        #region SearchTools

        public static double KilometersBetweenLatLng(double lat1, double lon1, double lat2, double lon2)
        {
            return GMapsDistanceMeasurer.Instance.DistanceInKm(lat1, lon1, lat2, lon2);
        }

        public static bool GPSCircleContains(double lat1, double lon1, double circleLat1, double circleLon1, double kmRadius)
        {
            // Inclusive: a point exactly kmRadius away counts as inside.
            return IntersectorUtil.KilometersBetweenLatLng(lat1, lon1, circleLat1, circleLon1) <= kmRadius;
        }

        /// <summary>
        /// Even-odd rule: for each edge from vertex j to i that straddles y, the crossing x is
        /// compared with x and the state flips. Square (0,0),(2,0),(2,2),(0,2) with point (1,1):
        /// only the left edge crosses at x=0 &lt; 1, so true. The straddle test guarantees the
        /// edge's y values differ, so the division never has a zero divisor. Fewer than three
        /// points returns false.
        /// </summary>
        public static bool PolygonContains(List<PointDoubleData> pointAry, double x, double y)
        {
            var count = pointAry.Count;
            if (count < 3)
            {
                return false;
            }

            int j = count - 1;
            bool inPoly = false;
            for (var i = 0; i < count; i++)
            {
                var pointi = pointAry[i];
                var pointj = pointAry[j];
                if ((pointi.y < y && pointj.y >= y || pointj.y < y && pointi.y >= y))
                {
                    if (pointi.x + (y - pointi.y) / (pointj.y - pointi.y) * (pointj.x - pointi.x) < x)
                    {
                        inPoly = !inPoly;
                    }
                }
                j = i;
            }
            return inPoly;
        }

        /// <summary>
        /// Same even-odd test as the list overload, for arrays.
        /// </summary>
        public static bool PolygonContains(PointDoubleData[] pointAry, double x, double y)
        {
            var count = pointAry.Length;
            if (count < 3)
            {
                return false;
            }

            int j = count - 1;
            bool inPoly = false;
            for (var i = 0; i < count; i++)
            {
                var pointi = pointAry[i];
                var pointj = pointAry[j];
                if ((pointi.y < y && pointj.y >= y || pointj.y < y && pointi.y >= y))
                {
                    if (pointi.x + (y - pointi.y) / (pointj.y - pointi.y) * (pointj.x - pointi.x) < x)
                    {
                        inPoly = !inPoly;
                    }
                }
                j = i;
            }
            return inPoly;
        }

        #endregion
    }

}
