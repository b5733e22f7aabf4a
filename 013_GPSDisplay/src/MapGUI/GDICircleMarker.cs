/*
 * Marker drawn as a filled circle with a darker outline that fills its bounds. It is light green
 * unless Color is changed.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System.Drawing;
using System.Windows.Forms;

namespace GPSDisplay.MapGUI
{


    public class GDICircleMarker : AbstractMarkerGUI
    {
        private Color color;
        public GDICircleMarker(GMap.NET.WindowsForms.GMapControl map) : base(map)
        {
            Color = System.Drawing.Color.LightGreen;
        }
        public Color Color
        {
            get
            {
                return color;
            }

            // Setting the color rebuilds the brush and a 2-pixel pen from a darkened shade, so the
            // fill and the outline always match.
            set
            {
                color = value;

                this.Brush = new SolidBrush(value);
                Pen = new Pen(ControlPaint.Dark(value), 2);
            }
        }

        public Pen Pen { get; set; }
        public Brush Brush { get; set; }
        public override void Render(System.Drawing.Graphics g)
        {
            var r = this.InvadateBounds;
            int x = r.X;
            int y = r.Y;
            int w = r.Width;
            int h = r.Height;
            if (IsVisible)
            {
                // The ellipse is inset by half the pen width and shrunk by the full width, so the
                // stroke, which is centered on the path, stays inside the bounds. For example,
                // 20×20 bounds at (0,0) with the 2-pixel pen give an 18×18 ellipse at (1,1).
                float penOffset = Pen.Width / 2;
                float dotSizeOffset = Pen.Width;
                g.FillEllipse(Brush, x + penOffset, y + penOffset, w - dotSizeOffset, h - dotSizeOffset);
                g.DrawEllipse(Pen, x + penOffset, y + penOffset, w - dotSizeOffset, h - dotSizeOffset);
            }
        }

        public override void Dispose()
        {
        }
    }
}
