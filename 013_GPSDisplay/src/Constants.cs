/*
 * Shared map defaults and a helper that turns a pixel rectangle on the map control into
 * latitude/longitude bounds.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System.Drawing;

namespace GPSDisplay
{
    public static class Constants
    {
        public static readonly PointF CENTER_OF_USA = new PointF(39.50f, -98.35f);
        public const double CENTER_OF_USA_ZOOM = 4;
        public const double kmInOneMile = 1.609344; 
        /// <summary>
        /// Half a mile in kilometres, about 0.8047 km.
        /// </summary>
        public const double COMBINE_DISTANCE_THRESHOLD = 0.5 * kmInOneMile;
        
        public static RectLatLng LocalToGlobal(GMapControl map, Rectangle localRect)
        {
            int minX = localRect.X;
            // Screen y grows downward, so the rectangle's top pixel edge maps to the northern
            // latitude.
            int maxY = localRect.Y;
            int maxX = localRect.Right;
            int minY = localRect.Bottom;

            PointLatLng topleft = map.FromLocalToLatLng(minX, maxY);
            PointLatLng botright = map.FromLocalToLatLng(maxX, minY);

            // Argument order is left longitude, top latitude, right longitude, bottom latitude.
            return RectLatLng.FromLTRB(topleft.Lng, topleft.Lat, botright.Lng, botright.Lat);
        }

    }
}
