/*
 * Base for point markers anchored at one latitude/longitude. It keeps the current and previous
 * positions with the times each was set, an optional bearing, and a pixel size that subclasses
 * fill in. Screen bounds are projected from the position on every read, so hit testing and sorting
 * in the renderable base follow panning and zooming.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    public abstract class AbstractMarkerGUI : AbstractRenderable, IDisposable
    {
        PointLatLng position;

        public DateTime LastPositionSetTime { get; private set; } = DateTime.MinValue;

        public DateTime PositionSetTime { get; private set; } = DateTime.MinValue;
        public PointLatLng LastPosition { get; private set; } = PointLatLng.Zero;

        Point renderOffset;

        public bool UseBearing = false;

        /// <summary>
        /// In degrees
        /// </summary>
        public float BearingAngle = 90;

        public AbstractMarkerGUI(GMap.NET.WindowsForms.GMapControl map) : base(map)
        {

        }

        public Point RenderOffset
        {
            get
            {
                return renderOffset;
            }

            set
            {
                renderOffset = value;
            }
        }
        /// <summary>
        /// True only when bearing is in use and the angle modulo 360 exceeds 180. For example, 270
        /// gives true, 450 reduces to 90 and gives false, and -90 stays -90 and gives false.
        /// </summary>
        public bool IsFlipped
        {
            get
            {
                if (UseBearing && BearingAngle % 360f > 180)
                {
                    return true;
                }
                return false;
            }
        }
        public PointLatLng Position
        {
            get
            {
                return position;
            }
            // Each set, even with an unchanged value, first moves the old value and its timestamp
            // into LastPosition and LastPositionSetTime, so the pair always describes the two
            // latest assignments.
            set
            {
                LastPosition = position;
                LastPositionSetTime = PositionSetTime;

                PositionSetTime = DateTime.Now;
                position = value;
            }
        }
        public GMap.NET.GPoint LocalPosition
        {
            get
            {
                return this.Map.FromLatLngToLocal(position);
            }
        }

        public int Width { get; protected set; }
        public int Height { get; protected set; }

        public override Rectangle InvadateBounds
        {
            get
            {
                return LocalBounds();
            }
        }
        /// <summary>
        /// The projected position is the top-left corner, extended by Width and Height and then
        /// moved by RenderOffset. For example, a point at (100,50) with size 20×30 and offset
        /// (-10,-30) gives a 20×30 rectangle at (90,20).
        /// </summary>
        protected Rectangle LocalBounds()
        {
            GMap.NET.GPoint up = Map.FromLatLngToLocal(position);
            GMap.NET.GPoint low = new GMap.NET.GPoint(up.X + Width, up.Y + Height);

            Rectangle r = Rectangle.FromLTRB((int)up.X, (int)up.Y, (int)low.X, (int)low.Y);
            r.Offset(RenderOffset);
            return r;
        }
    }
}
