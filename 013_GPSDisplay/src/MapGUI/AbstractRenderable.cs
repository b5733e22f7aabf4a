/*
 * Common base for objects drawn on a map control. It holds the map, a z-order that is 0 unless
 * given, and a visibility flag that starts true, and it turns each subclass's screen bounds into a
 * point hit test.
 */
using System;
using System.Drawing;
using System.Linq;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// An abstract class for the Renderable interface
    /// </summary>
    public abstract class AbstractRenderable : IRenderable, IDisposable
    {
        public abstract Rectangle InvadateBounds { get; }

        public abstract void Render(Graphics g);

        public abstract void Dispose();

        public AbstractRenderable(GMap.NET.WindowsForms.GMapControl map) : this(map, 0) { }
        public AbstractRenderable(GMap.NET.WindowsForms.GMapControl map, int zorder)
        {
            // Subclasses rely on Map for projection, so a null map is rejected here.
            if (map == null)
            {
                throw new ArgumentNullException("Map cannot be null");
            }
            Map = map;
            ZOrder = zorder;
            IsVisible = true;
        }

        public GMap.NET.WindowsForms.GMapControl Map { get; set; }
        public virtual int ZOrder { get; set; }

        public virtual bool IsVisible { get; set; }

        /// <summary>
        /// A hidden renderable reports no hit, whatever its bounds.
        /// </summary>
        public virtual bool Contains(int x, int y)
        {
            if (IsVisible)
            {
                return InvadateBounds.Contains(x, y);
            }
            return false;
        }
    }
}
