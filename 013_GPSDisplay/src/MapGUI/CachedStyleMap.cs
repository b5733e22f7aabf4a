using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelvoRix;
using TurboVUi;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// What a user marker's image shows; equal states share one cached image.
    /// </summary>
    public class CachedUserState
    {
        public CachedUserState(UserMarkerState state, bool available, bool stopped, bool emergency, bool fixedLocation, GpsUserDisplayStyle gpsUserDisplayStyle)
        {
            State = state;
            Available = available;
            Stopped = stopped;
            Emergency = emergency;
            FixedLocation = fixedLocation;
            GpsUserDisplayStyle = gpsUserDisplayStyle;
        }

        public UserMarkerState State { get; private set; }
        public bool Available { get; private set; }
        public bool Stopped { get; private set; }
        public bool Emergency { get; private set; }
        public bool FixedLocation { get; private set; }
        public GpsUserDisplayStyle GpsUserDisplayStyle { get; private set; }
        public bool IsFlipped { get; set; }

        public override bool Equals(object obj)
        {
            CachedUserState other = obj as CachedUserState;
            return other != null && other.State == State && other.Available == Available && other.Stopped == Stopped
                && other.Emergency == Emergency && other.FixedLocation == FixedLocation && other.IsFlipped == IsFlipped
                && Equals(other.GpsUserDisplayStyle, GpsUserDisplayStyle);
        }

        public override int GetHashCode()
        {
            return ((int)State << 6) ^ (Available ? 1 : 0) ^ (Stopped ? 2 : 0) ^ (Emergency ? 4 : 0) ^ (FixedLocation ? 8 : 0)
                ^ (IsFlipped ? 16 : 0) ^ (GpsUserDisplayStyle == null ? 0 : GpsUserDisplayStyle.GetHashCode());
        }
    }

    /// <summary>
    /// The image of a user marker in one state: the user's name in a label above the user's icon.
    /// The icon is a circle (a square for a fixed location) filled red in an emergency, grey when
    /// unavailable, orange when stopped and green when moving (steel blue when the state is not
    /// known), and outlined blue when hovered and black when selected.
    /// </summary>
    public class CachedStyle : IDisposable
    {
        private static readonly Font NameFont = new Font("Segoe UI", 9, FontStyle.Bold);
        private readonly CachedUserState state;

        public CachedStyle(CachedUserState state)
        {
            this.state = state;
        }

        public Image Image { get; private set; }

        /// <summary>
        /// The name the image was drawn with.
        /// </summary>
        public string CachedUserName { get; private set; }

        /// <summary>
        /// The name label's bounds in the image.
        /// </summary>
        public Rectangle CachedNameBounds { get; private set; }

        public void CreateImage(string name, Padding padding, int width, int height)
        {
            using (Graphics g = BeginImage(name, padding, width, height, out Rectangle icon))
            {
                using (Brush fill = new SolidBrush(FillColor))
                using (Pen outline = OutlinePen())
                {
                    Color underlay = state == null || state.GpsUserDisplayStyle == null ? Color.Transparent : state.GpsUserDisplayStyle.UnderlayColor;
                    if (underlay.A != 0)
                    {
                        using (Brush brush = new SolidBrush(underlay))
                        {
                            g.FillEllipse(brush, icon);
                        }
                        icon.Inflate(-3, -3);
                    }
                    if (state != null && state.FixedLocation)
                    {
                        g.FillRectangle(fill, icon);
                        g.DrawRectangle(outline, icon);
                    }
                    else
                    {
                        g.FillEllipse(fill, icon);
                        g.DrawEllipse(outline, icon);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a vehicle of the style's type (a bus orange, a taxi gold, a non-commercial taxi
        /// white, or the style's underlay colour) with its front to the right, or to the left when
        /// flipped.
        /// </summary>
        public void CreateCustomImage(string name, Padding padding, int width, int height, GpsUserDisplayStyle style, bool flipped)
        {
            using (Graphics g = BeginImage(name, padding, (int)(width * 1.5 * style.ResizePercent), (int)(height * style.ResizePercent), out Rectangle icon))
            {
                Color body = style.UnderlayColor.A != 0 ? style.UnderlayColor
                    : style.VehicleType == UserDisplayVehicleType.DisplayBus ? Color.Orange
                    : style.VehicleType == UserDisplayVehicleType.DisplayTaxi ? Color.Gold : Color.White;
                if (flipped)
                {
                    g.TranslateTransform(2 * icon.X + icon.Width, 0);
                    g.ScaleTransform(-1, 1);
                }
                int wheel = icon.Height / 3;
                Rectangle hull = new Rectangle(icon.X, icon.Y + icon.Height / 6, icon.Width, icon.Height - icon.Height / 6 - wheel / 2);
                using (Brush fill = new SolidBrush(body))
                using (Pen outline = OutlinePen())
                using (GraphicsPath path = GraphicsUtil.ConstructRoundRectangle(hull, 4))
                {
                    g.FillPath(fill, path);
                    g.DrawPath(outline, path);
                    g.FillRectangle(Brushes.LightSkyBlue, hull.Right - hull.Width / 4, hull.Y + 3, hull.Width / 4 - 3, hull.Height / 3);
                    g.FillEllipse(Brushes.Black, hull.X + wheel / 2, icon.Bottom - wheel, wheel, wheel);
                    g.FillEllipse(Brushes.Black, hull.Right - wheel * 3 / 2, icon.Bottom - wheel, wheel, wheel);
                }
            }
        }

        /// <summary>
        /// Makes the image with the name label drawn at its top, and gives the icon's place below
        /// the label.
        /// </summary>
        private Graphics BeginImage(string name, Padding padding, int width, int height, out Rectangle icon)
        {
            Size text;
            using (Bitmap measure = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(measure))
            {
                text = Size.Ceiling(g.MeasureString(name, NameFont));
            }
            Size label = new Size(text.Width + padding.Horizontal, text.Height + padding.Vertical);
            int imageWidth = Math.Max(width, label.Width) + 4;
            Image?.Dispose();
            Image = new Bitmap(imageWidth, label.Height + height + 4);
            CachedUserName = name;
            CachedNameBounds = new Rectangle((imageWidth - label.Width) / 2, 0, label.Width, label.Height);
            icon = new Rectangle((imageWidth - width) / 2, label.Height + 2, width - 1, height - 1);

            Graphics graphics = Graphics.FromImage(Image);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = GraphicsUtil.ConstructRoundRectangle(new Rectangle(CachedNameBounds.X, 0, label.Width - 1, label.Height - 1), 1000))
            using (Pen outline = OutlinePen())
            {
                graphics.FillPath(Brushes.White, path);
                graphics.DrawPath(outline, path);
            }
            graphics.DrawString(name, NameFont, Brushes.Black, CachedNameBounds.X + padding.Left, padding.Top);
            return graphics;
        }

        private Color FillColor
        {
            get
            {
                if (state == null)
                {
                    return Color.SteelBlue;
                }
                return state.Emergency ? Color.Red : !state.Available ? Color.Gray : state.Stopped ? Color.Orange : Color.LimeGreen;
            }
        }

        private Pen OutlinePen()
        {
            UserMarkerState markerState = state == null ? UserMarkerState.Normal : state.State;
            return markerState == UserMarkerState.Selected ? new Pen(Color.Black, 3)
                : markerState == UserMarkerState.Hovered ? new Pen(Color.RoyalBlue, 3) : new Pen(Color.DimGray, 1);
        }

        public void Dispose()
        {
            Image?.Dispose();
            Image = null;
        }
    }

    /// <summary>
    /// The images of one user marker, one per state it has been drawn in.
    /// </summary>
    public class CachedStyleMap : IDisposable
    {
        private readonly Dictionary<CachedUserState, CachedStyle> styles = new Dictionary<CachedUserState, CachedStyle>();
        private readonly CachedStyle unknownState = new CachedStyle(null);

        /// <summary>
        /// The display styles of radio subscribers, by id.
        /// </summary>
        public static Dictionary<uint, GpsUserDisplayStyle> SubscriberGpsDisplayStyleDictionary { get; } = new Dictionary<uint, GpsUserDisplayStyle>();

        /// <summary>
        /// Puts the display style of each licensed subscriber range in place of the ones before.
        /// A later range wins where ranges overlap.
        /// </summary>
        public static void LoadGpsUserDisplayStyles(SubscriberRangeSettings[] ranges)
        {
            SubscriberGpsDisplayStyleDictionary.Clear();
            foreach (SubscriberRangeSettings range in ranges)
            {
                GpsUserDisplayStyle style = new GpsUserDisplayStyle(range);
                for (ulong id = range.min; id <= range.max && id < 0xFFFFFFFF; id++)
                {
                    SubscriberGpsDisplayStyleDictionary[(uint)id] = style;
                }
            }
        }

        /// <summary>
        /// The display style of the subscriber, or null when it has none.
        /// </summary>
        public static GpsUserDisplayStyle GetGpsUserDisplayStyle(User user)
        {
            return user.id >= 0 && user.id < 0xFFFFFFFF && SubscriberGpsDisplayStyleDictionary.TryGetValue((uint)user.id, out GpsUserDisplayStyle style) ? style : null;
        }

        /// <summary>
        /// The style of the state, made on first use; a null state (one not known) has a style too.
        /// </summary>
        public CachedStyle GetCachedStyleFor(CachedUserState state)
        {
            if (state == null)
            {
                return unknownState;
            }
            if (!styles.TryGetValue(state, out CachedStyle style))
            {
                style = new CachedStyle(state);
                styles.Add(state, style);
            }
            return style;
        }

        public void Dispose()
        {
            unknownState.Dispose();
            foreach (CachedStyle style in styles.Values)
            {
                style.Dispose();
            }
            styles.Clear();
        }
    }
}
