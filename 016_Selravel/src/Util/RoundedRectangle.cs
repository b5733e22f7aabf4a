using System;
using System.Drawing.Drawing2D;

namespace Selravel.Util
{
    /// <summary>
    /// The outline of a rectangle whose chosen corners are rounded.
    /// </summary>
    public static class RoundedRectangle
    {
        [Flags]
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        /// <summary>
        /// The outline runs clockwise from the top-left. A rounded corner is a quarter circle of
        /// the radius, held to half the shorter side; a square corner is the corner point itself.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, float radius, RectangleCorners corners)
        {
            float d = Math.Max(0, Math.Min(radius * 2, Math.Min(width, height)));
            float right = x + width;
            float bottom = y + height;

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            if (d > 0 && (corners & RectangleCorners.TopLeft) != 0)
                path.AddArc(x, y, d, d, 180, 90);
            else
                path.AddLine(x, y, x, y);
            if (d > 0 && (corners & RectangleCorners.TopRight) != 0)
                path.AddArc(right - d, y, d, d, 270, 90);
            else
                path.AddLine(right, y, right, y);
            if (d > 0 && (corners & RectangleCorners.BottomRight) != 0)
                path.AddArc(right - d, bottom - d, d, d, 0, 90);
            else
                path.AddLine(right, bottom, right, bottom);
            if (d > 0 && (corners & RectangleCorners.BottomLeft) != 0)
                path.AddArc(x, bottom - d, d, d, 90, 90);
            else
                path.AddLine(x, bottom, x, bottom);
            path.CloseFigure();
            return path;
        }
    }
}
