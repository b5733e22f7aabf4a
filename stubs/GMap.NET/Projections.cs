// Stand-in for GMap.NET: the Web Mercator projection (256-pixel tiles) and great-circle distance.
using System;

namespace GMap.NET.Projections
{
    /// <summary>
    /// Web Mercator: the whole world at zoom z is a square of 256 * 2^z pixels, x growing east
    /// from longitude -180 and y growing south from latitude 85.05.
    /// </summary>
    public class MercatorProjection
    {
        private const double MaxLatitude = 85.05112878;
        private const int TileSize = 256;

        /// <summary>
        /// The earth's semi-major axis in metres (WGS84).
        /// </summary>
        public double Axis => 6378137;

        /// <summary>
        /// Top-left pixel of a tile.
        /// </summary>
        public GPoint FromTileXYToPixel(GPoint tile)
        {
            return new GPoint(tile.X * TileSize, tile.Y * TileSize);
        }

        public PointLatLng FromPixelToLatLng(GPoint pixel, int zoom)
        {
            return FromPixelToLatLng(pixel.X, pixel.Y, zoom);
        }

        /// <summary>
        /// Great-circle (haversine) distance in kilometres.
        /// </summary>
        public double GetDistance(PointLatLng p1, PointLatLng p2)
        {
            double lat1 = p1.Lat * Math.PI / 180, lat2 = p2.Lat * Math.PI / 180;
            double dLat = lat2 - lat1;
            double dLng = (p2.Lng - p1.Lng) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 2 * Math.Asin(Math.Min(1, Math.Sqrt(a))) * Axis / 1000;
        }

        /// <summary>
        /// Metres on the ground per pixel at the given zoom and latitude.
        /// </summary>
        public double GetGroundResolution(int zoom, double latitude)
        {
            return Math.Cos(Clip(latitude, -MaxLatitude, MaxLatitude) * Math.PI / 180) * 2 * Math.PI * Axis / MapSize(zoom);
        }

        internal static double MapSize(double zoom)
        {
            return TileSize * Math.Pow(2, zoom);
        }

        /// <summary>
        /// Map pixel of a point; zoom may be fractional.
        /// </summary>
        internal static void FromLatLngToPixel(PointLatLng p, double zoom, out double x, out double y)
        {
            double size = MapSize(zoom);
            double sinLat = Math.Sin(Clip(p.Lat, -MaxLatitude, MaxLatitude) * Math.PI / 180);
            x = (Clip(p.Lng, -180, 180) + 180) / 360 * size;
            y = (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * size;
        }

        internal static PointLatLng FromPixelToLatLng(double x, double y, double zoom)
        {
            double size = MapSize(zoom);
            double mx = Clip(x, 0, size) / size - 0.5;
            double my = 0.5 - Clip(y, 0, size) / size;
            return new PointLatLng(90 - 360 * Math.Atan(Math.Exp(-my * 2 * Math.PI)) / Math.PI, 360 * mx);
        }

        private static double Clip(double n, double min, double max)
        {
            return Math.Min(Math.Max(n, min), max);
        }
    }
}
