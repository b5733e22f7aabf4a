/*
 * A fence shaped as a polygon. The constructor puts a new PointDoubleData for each vertex into its
 * own array. HitTest hands that array and the point to IntersectorUtil.PolygonContains.
 */
using System;
using SelvoRix;

namespace GPSHandler
{
    public class PolygonGeoFence : IGeoFence
    {
        private string name;
        private PointDoubleData[] pointAry;

        public PolygonGeoFence(string name, PointDoubleData[] data)
        {
            if (name == null)
            {
                throw new ArgumentNullException("Name cannot be null.");
            }

            if (data == null)
            {
                throw new ArgumentNullException("Polygon fence data cannot be null.");
            }

            // Because the fence keeps its own array, later changes to the caller's array do not
            // alter the fence.
            pointAry = new PointDoubleData[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                pointAry[i] = new PointDoubleData(data[i]);
            }
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public bool HitTest(double x, double y)
        {
            bool isInPolygon = IntersectorUtil.PolygonContains(pointAry, x, y);

            return isInPolygon;

        }
    }
}
