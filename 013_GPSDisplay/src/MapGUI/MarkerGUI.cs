/*
 * Marker drawn as an ImageWrapper's bitmap, with its top-left corner at the projected position
 * plus RenderOffset. The marker's Width and Height, which bounds and hit testing use, are copied
 * from the wrapper each time Image is set.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// A GUI point on the map drawn with a bitmap.
    /// Does not utelize the GMap.net marker methods because those are slow
    /// as all get out.
    /// </summary>
    public class MarkerGUI : AbstractMarkerGUI
    {
        ImageWrapper image;
        
        /// <summary>
        /// This wrapper has no image, so the marker's size is 0×0.
        /// </summary>
        public MarkerGUI(GMap.NET.WindowsForms.GMapControl map) : this(map, new ImageWrapper(null)) { }
        public MarkerGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image) : this(map, image, 0, 0)
        {
        }
        public MarkerGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, PointLatLng topLeft) : this(map, image, topLeft.Lat, topLeft.Lng)
        {
        }
        public MarkerGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, double lat1, double lon1) : base(map)
        {
            this.Image = image;
            // This first assignment moves the default position into LastPosition and stamps
            // PositionSetTime.
            this.Position = new PointLatLng(lat1, lon1);
        }

        public ImageWrapper Image
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
                // A null wrapper gives a 0×0 marker, and its bounds contain no point.
                if (image != null)
                {
                    this.Width = image.Width;
                    this.Height = image.Height;
                }
                else
                {
                    this.Width = 0;
                    this.Height = 0;
                }
            }
        }
        /// <summary>
        /// Drops the reference only; neither the wrapper nor its bitmap is disposed here.
        /// </summary>
        public override void Dispose()
        {
            image = null;
        }
        public override void Render(System.Drawing.Graphics g)
        {
            if (image != null && IsVisible)
            {
                var l = this.LocalPosition;
                l.Offset(RenderOffset.X, RenderOffset.Y);
                Render(g, l.X, l.Y, Image.Width, Image.Height);
            }
        }
        public virtual void Render(System.Drawing.Graphics g, long x, long y, long width, long height)
        {
            if (Image != null && IsVisible)
            {
                // The target size is written into the wrapper and left there, unlike in ImageGUI,
                // which restores it.
                Image.Width = (int)width;
                Image.Height = (int)height;

                Image.Render(g, x, y);
            }
        }

    }
}
