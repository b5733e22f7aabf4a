// Stand-in for GMap.NET: the coordinate types, route, enums and event delegates of the GMap.NET namespace.
using System;
using System.Collections.Generic;

namespace GMap.NET
{
    /// <summary>
    /// A geographic point in degrees.
    /// </summary>
    public struct PointLatLng
    {
        public static readonly PointLatLng Zero = new PointLatLng();

        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }

        /// <summary>
        /// True at 0,0.
        /// </summary>
        public bool IsZero => Lat == 0 && Lng == 0;

        /// <summary>
        /// Moves the point the way a screen offset moves: Lng grows by pos.Lng and Lat shrinks by
        /// pos.Lat (screen y grows downward, latitude upward).
        /// </summary>
        public void Offset(PointLatLng pos)
        {
            Lat -= pos.Lat;
            Lng += pos.Lng;
        }

        public override bool Equals(object obj)
        {
            return obj is PointLatLng other && this == other;
        }

        public override int GetHashCode()
        {
            return Lat.GetHashCode() ^ Lng.GetHashCode();
        }

        public static bool operator ==(PointLatLng a, PointLatLng b)
        {
            return a.Lat == b.Lat && a.Lng == b.Lng;
        }

        public static bool operator !=(PointLatLng a, PointLatLng b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// A rectangle in degrees, given by its top-left corner (Lat is the top, Lng the left), its
    /// width in longitude and its height in latitude (downward from the top).
    /// </summary>
    public struct RectLatLng
    {
        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            Lat = lat;
            Lng = lng;
            WidthLng = widthLng;
            HeightLat = heightLat;
        }

        public static RectLatLng FromLTRB(double leftLng, double topLat, double rightLng, double bottomLat)
        {
            return new RectLatLng(topLat, leftLng, rightLng - leftLng, topLat - bottomLat);
        }

        public double Lat { get; set; }
        public double Lng { get; set; }
        public double WidthLng { get; set; }
        public double HeightLat { get; set; }

        public double Left => Lng;
        public double Top => Lat;
        public double Right => Lng + WidthLng;
        public double Bottom => Lat - HeightLat;

        public PointLatLng LocationTopLeft => new PointLatLng(Top, Left);
        public PointLatLng LocationRightBottom => new PointLatLng(Bottom, Right);
        public PointLatLng LocationMiddle => new PointLatLng(Lat - HeightLat / 2, Lng + WidthLng / 2);

        /// <summary>
        /// True when the rectangle covers no area.
        /// </summary>
        public bool IsEmpty => WidthLng <= 0 || HeightLat <= 0;

        /// <summary>
        /// Grows the rectangle by lat degrees above and below and by lng degrees left and right.
        /// </summary>
        public void Inflate(double lat, double lng)
        {
            Lat += lat;
            Lng -= lng;
            WidthLng += 2 * lng;
            HeightLat += 2 * lat;
        }

        /// <summary>
        /// True when the point lies inside or on the edge.
        /// </summary>
        public bool Contains(double lat, double lng)
        {
            return lng >= Left && lng <= Right && lat <= Top && lat >= Bottom;
        }
    }

    /// <summary>
    /// A point in pixels (map pixels or control pixels).
    /// </summary>
    public struct GPoint
    {
        public static readonly GPoint Empty = new GPoint();

        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; set; }
        public long Y { get; set; }

        public void Offset(long dx, long dy)
        {
            X += dx;
            Y += dy;
        }
    }

    /// <summary>
    /// A route: the points from start to end. The name is not kept (nothing reads it).
    /// </summary>
    public class MapRoute
    {
        public MapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
        }

        public List<PointLatLng> Points { get; }
    }

    /// <summary>
    /// Where map tiles may come from.
    /// </summary>
    public enum AccessMode
    {
        ServerAndCache,
        CacheOnly,
    }

    /// <summary>
    /// How the mouse wheel zooms.
    /// </summary>
    public enum MouseWheelZoomType
    {
        /// <summary>Zooms on the point under the mouse and centres the map on it.</summary>
        MousePositionAndCenter,
    }

    public delegate void PositionChanged(PointLatLng point);
    public delegate void MapZoomChanged();
    public delegate void MapDrag();
}
