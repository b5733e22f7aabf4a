/*
 * Draws an image stretched over a latitude/longitude rectangle on the map, optionally with a name
 * label in a rounded box just above it. The two corners are stored geographically and projected to
 * pixels on every read, so bounds and drawing follow pan and zoom. The image lives in an
 * ImageWrapper whose size is overwritten while drawing and then restored. The label font is scaled
 * by how much the image is stretched. Dispose releases the wrapper unless it holds the shared
 * missing-image placeholder.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GPSDisplay.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Provides the image area of the scenario drawn on the map
    /// </summary>
    public class ImageGUI : AbstractRenderable, IDisposable
    {
        /// <summary>
        /// Shared placeholder loaded from the project resources. Dispose in this class skips any
        /// wrapper that holds it, so the placeholder stays usable by every instance.
        /// </summary>
        public static readonly System.Drawing.Image MISSING_IMAGE =
             Properties.Resources.image_missing; 
             
        public string Name { get; set; }

        private PointLatLng topLeft;
        private PointLatLng bottomRight;


        private Font NameFont;
        private Brush NameBrush;
        private Pen fontBorderPen;

        /// <summary>
        /// Limits for the label font size in points: the normal size applies at scale 1, and
        /// results are clamped between the min and the max.
        /// </summary>
        private int maxFontSize = 30;
        private int normalFontSize = 20;
        private int minFontSize = 1;

        /// <summary>
        /// Space added around the measured label text before the rounded box is drawn. Its bottom
        /// value also lifts the text anchor.
        /// </summary>
        private Padding padding = new Padding(5);

        public ImageGUI(GMap.NET.WindowsForms.GMapControl map) : this(map, null) { }
        public ImageGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image) : this(map, image, 0, 0)
        {

        }
        public ImageGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, PointLatLng topLeft) : this(map, image, topLeft.Lat, topLeft.Lng)
        {

        }
        public ImageGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, PointLatLng topLeft, PointLatLng bottomRight) : this(map, image, topLeft.Lat, topLeft.Lng, bottomRight.Lat, bottomRight.Lng, "")
        {

        }
        /// <summary>
        /// With only one corner given, the other is placed 5 degrees further in latitude and
        /// longitude. LocalRect sorts the projected corners, so it does not matter which one ends
        /// up on top.
        /// </summary>
        public ImageGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, double lat1, double lon1) : this(map, image, lat1, lon1, lat1 + 5.0, lon1 + 5.0, "")
        {

        }
        public ImageGUI(GMap.NET.WindowsForms.GMapControl map, ImageWrapper image, double lat1, double lon1, double lat2, double lon2, string name) : base(map)
        {
            this.Image = image;

            this.topLeft = new PointLatLng(lat1, lon1);
            this.bottomRight = new PointLatLng(lat2, lon2);

            this.Name = name;

            NameBrush = new SolidBrush(Color.Black);
            NameFont = new Font(FontFamily.GenericSansSerif, normalFontSize, FontStyle.Regular);
            fontBorderPen = new Pen(Color.Black, 2);
        }
        public PointLatLng Position
        {
            get
            {
                return topLeft;
            }
            set
            {
                topLeft = value;
            }
        }

        public System.Drawing.Point RenderOffset { get; set; }

        ImageWrapper image;
        public ImageWrapper Image
        {
            get
            {
                return image;
            }

            set
            {
                // Throws when the calling thread has no SynchronizationContext, as on a plain
                // worker thread. Dispose assigns through this setter, so it has the same
                // requirement.
                if (SynchronizationContext.Current == null)
                {
                    throw new Exception("Only call on GUI thread.");
                }
                image = value;
            }
        }
        /// <summary>
        /// The size of the image in UI/screen (pixel) coordinates if it was drawn on the map 
        /// presently.
        /// 
        /// Used to find multiple/heirarchical images.
        /// </summary>
        public override System.Drawing.Rectangle InvadateBounds
        {
            get
            {
                return LocalRect(topLeft, bottomRight);
            }
        }
        public virtual GMap.NET.RectLatLng GlobalBounds
        {
            get
            {
                // RectLatLng.FromLTRB takes longitudes for left and right and latitudes for top
                // and bottom, so the fields are unpacked crosswise here and packed back crosswise
                // in the setter.
                return RectLatLng.FromLTRB(topLeft.Lng, topLeft.Lat, bottomRight.Lng, bottomRight.Lat);
            }
            set
            {
                this.topLeft = new PointLatLng(value.Top, value.Left);
                this.bottomRight = new PointLatLng(value.Bottom, value.Right);
            }
        }

        public override void Dispose()
        {
            if (Image != null)
            {
                // The image is compared with the shared placeholder so that the resource image is
                // not disposed along with this overlay.
                if (Image.Image != MISSING_IMAGE)
                {
                    Image.Dispose();
                }
                Image = null;
            }
        }
        /// <summary>
        /// Projects both corners and takes the min and max on each axis, so the rectangle never has
        /// negative size, whichever corner comes first. For example, projected points (300,40) and
        /// (100,200) give a 200×160 rectangle at (100,40). The int casts truncate fractions.
        /// </summary>
        public System.Drawing.Rectangle LocalRect(double lat1, double lon1, double lat2, double lon2)
        {
            var p1 = Map.FromLatLngToLocal(new PointLatLng(lat1, lon1));
            var p2 = Map.FromLatLngToLocal(new PointLatLng(lat2, lon2));

            int left = (int)Math.Min(p1.X, p2.X);
            int right = (int)Math.Max(p1.X, p2.X);

            int top = (int)Math.Min(p1.Y, p2.Y);
            int bottom = (int)Math.Max(p1.Y, p2.Y);

            return new System.Drawing.Rectangle(left, top, right - left, bottom - top);

        }
        public System.Drawing.Rectangle LocalRect(PointLatLng p1, PointLatLng p2)
        {
            return LocalRect(p1.Lat, p1.Lng, p2.Lat, p2.Lng);
        }
        /// <summary>
        /// Draws the image overlay.
        /// </summary>
        /// <param name="g"></param>
        public override void Render(Graphics g)
        {
            if (IsVisible)
            {
                var r = LocalRect(topLeft, bottomRight);
                // RenderOffset shifts only the drawn image, in pixels; InvadateBounds stays
                // unshifted.
                r.Offset(RenderOffset);
                Render(g, r.X, r.Y, r.Width, r.Height);
            }
        }

        //Get the center of the rectangle to place the text
        private Point GetLocationOfBottomCenterOfText(int x, int y, int height)
        {
            // Gives the bottom-center anchor of the label: x is kept and y is raised by the bottom
            // padding plus 3 pixels. For example, (150,80) becomes (150,72).
            return new Point(x, y - padding.Bottom - 3);
        }
        private Rectangle CalculateNameBounds(Graphics g, String s, Font font, int x, int y, int height)
        {
            // Measures the text as it will be drawn, centered horizontally and sitting above the
            // anchor. The box is then grown by the padding so the rounded background clears the
            // text.
            var bounds = GraphicsUtil.GetAccurateTextBounds(
                g,
                s,
                font,
                this.GetLocationOfBottomCenterOfText(x, y, height),
                TextHorizontalAlign.Center,
                TextVerticalAlign.Above
                );
            Rectangle rect = new Rectangle((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height);
            return GraphicsUtil.ExpandRectangleByPadding(rect, this.padding);
        }

        public void Render(Graphics g, int x, int y, int width, int height)
        {
            if (Image != null && IsVisible)
            {
                //We need to scale the images when we render them
                int orgWidth = image.Width;
                int orgHeight = image.Height;

                // The wrapper takes the target rectangle's size only for this draw. It is then
                // restored, so its own Width and Height are the same afterwards.
                image.Width = width;
                image.Height = height;

                image.Render(g, x, y);

                //Restore width
                image.Width = orgWidth;
                image.Height = orgHeight;

                if (Name != null && Name.Trim() != "")
                {
                    // Scale is the drawn width over the wrapper's own width. For example, 200 over
                    // 400 gives 0.5 and a 10-point font, while 1000 over 400 gives 2.5, which
                    // would be 50 points and is clamped to 30. A zero drawn width keeps scale at
                    // 1.
                    double scale = 1;
                    if (width != 0)
                    {
                        scale = (double)width / (double)orgWidth; ;
                    }

                    var centerX = x + width / 2;
                    // The label anchor is at the rectangle's horizontal center and at its top edge
                    // plus RenderOffset.Y.
                    var textY = y + RenderOffset.Y;

                    int fontSize = (int)(Math.Min(maxFontSize, Math.Max(minFontSize, normalFontSize * scale)));
                    // The previous label font is disposed before its replacement is created, so
                    // only one label font exists at a time.
                    NameFont.Dispose();
                    NameFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Regular);

                    var path = GraphicsUtil.ConstructRoundRectangle(CalculateNameBounds(g, Name, NameFont, centerX, textY, height), 1000);

                    // The white rounded box is filled and outlined before the text is drawn, so
                    // the name appears on top of it.
                    g.FillPath(Brushes.White, path);

                    g.DrawPath(fontBorderPen, path);
                    path.Dispose();

                    var test = g.AccurateMeasureString(Name, NameFont);

                    g.DrawAccurateText(Name, NameFont, NameBrush, this.GetLocationOfBottomCenterOfText(centerX, textY, height), TextHorizontalAlign.Center, TextVerticalAlign.Above);
                }
            }
        }
    }
}
