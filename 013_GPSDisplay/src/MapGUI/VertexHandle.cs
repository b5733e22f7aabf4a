using GMap.NET.WindowsForms;
using GMap.NET;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Represents a square vertex handle drawn on the map.
    /// </summary>
    public class VertexHandle : MarkerGUI
    {
        Size size;

        /// <summary>
        /// Constructs a new vertex handle with the specified point.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="p"></param>
        public VertexHandle(GMapControl map, PointLatLng p)
            : this(map, p.Lat, p.Lng)
        {
            
        }

        /// <summary>
        /// Constructs a new vertex handle with the specified lat and lng points.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="lat"></param>
        /// <param name="lng"></param>
        public VertexHandle(GMapControl map, double lat, double lng)
            : base(map, (ImageWrapper)null, lat, lng)
        {
            // Width, Height and size start in step, but the Size setter changes only size and the
            // offset.
            this.size = new Size(10, 10);
            Width = 10;
            Height = 10;
            RenderOffset = new Point(-5, -5);
        }

        /// <summary>
        /// Gets or sets the size of this vertex handle.
        /// </summary>
        public Size Size
        {
            get
            {
                return size;
            }
            set
            {
                this.size = value;
                // Keeps the handle centred on its point; a 10x10 handle uses an offset of (-5,
                // -5).
                RenderOffset = new Point(-size.Width / 2, -size.Height / 2);
            }
        }

        public override Rectangle InvadateBounds
        {
            get
            {
                GPoint point = Map.FromLatLngToLocal(Position);
                Rectangle result = new Rectangle((int)point.X, (int)point.Y, Size.Width, Size.Height);
                result.Offset(RenderOffset);
                return result;
            }
        }

        public override void Render(Graphics g)
        {
            this.Render(g, 0, 0, Width, Height);
        }

        /// <summary>
        /// The passed position and size are ignored; the square is always drawn at the handle's own
        /// map bounds.
        /// </summary>
        public override void Render(Graphics g, long x, long y, long w, long h)
        {
            g.FillRectangle(Brushes.White, InvadateBounds);
            g.DrawRectangle(Pens.Black, InvadateBounds);
        }
    }
}
