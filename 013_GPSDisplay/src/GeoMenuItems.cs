/*
 * Builds the map's context-menu items and keeps the parcel and address overlays in step with the
 * visible map area. A pan or zoom on the map only sets a flag. A 500 ms timer picks that flag up
 * on a worker thread, asks the geocoder for parcels and addresses inside the view area, and
 * refills the two renderable groups. It then raises OnDataUpdated. The renderables keep latitude
 * and longitude and turn them into screen pixels each time they are asked, so they follow the
 * map's current position and zoom.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GPSHandler;
using GPSDisplay.MapGUI;
using DispatchCore;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using TurboVUi;
using GMap.NET;

namespace GPSDisplay
{
    /// <summary>
    /// The item's icon comes from the marker's image, and Marker holds the marker itself for
    /// whoever handles the item.
    /// </summary>
    public class PlacemarkerMenuItem : ToolStripMenuItem 
    {
        public LabeledMarkerGUI Marker { get; private set; }
        public PlacemarkerMenuItem(LabeledMarkerGUI gui, string name)
            :base(name, gui.Image.Image)
        {
            Marker = gui;
        }
    }

    public class GeocodeMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Built from the lat and lng constructor arguments, in that order.
        /// </summary>
        public PointLatLng ClickedPoint { get; set; }
        public string AddressInfo { get; private set; }
        
        public GeocodeMenuItem(string text, string addressInfo, double  lat, double lng)
            :base(text)
        {
            ClickedPoint = new PointLatLng(lat, lng);
            AddressInfo = addressInfo;
        }
    }
  
    public class UserMenuItem : ToolStripMenuItem
    {
        public User User { get; private set; }
        /// <summary>
        /// The menu text is the user's ToString().
        /// </summary>
        public UserMenuItem(User  user)
            : base(user.ToString())
        {
            User = user;
        }
    }

    /// <summary>
    /// Ordering uses Distance alone, so a sort puts the nearest user first; equal distances compare
    /// as 0 and their relative order is not fixed.
    /// </summary>
    class UserDistance : IComparable<UserDistance>
    {
        public User User { get; private set; }
        public double Distance{get;private set;}
        public UserDistance(User user, double distance)
        {
            User = user;
            Distance = distance;
        }

        


        #region IComparable<UserDistance> Members

        public int CompareTo(UserDistance other)
        {
            return Distance.CompareTo(other.Distance);
        }

        #endregion
    }

    /// <summary>
    /// Refreshes the parcel and address groups in the background after the map moves, and only
    /// while the zoom and count rules in ShouldRender allow drawing.
    /// </summary>
    class ParcelAndAddressUpdater
    {
        /// <summary>
        /// Besides driving the polling, the timer is the lock object that guards isUpdating.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer();
        bool needsDataUpdate = false;
        bool isUpdating = false;
        GMap.NET.WindowsForms.GMapControl map;
        public IGPSControl GPSController { get; set; }
        public IDispatchControl DispatchController { get; set; }
        public event Action OnDataUpdated;

        RenderableGroup<IRenderable> parcelGroup;
        RenderableGroup<IRenderable> addressGroup;
        public ParcelAndAddressUpdater(GMap.NET.WindowsForms.GMapControl map, RenderableGroup<IRenderable> parcelGroup, RenderableGroup<IRenderable> addressGroup)
        {
            if (map == null)
                throw new ArgumentNullException("map");

            if (parcelGroup == null)
                throw new ArgumentNullException("parcelGroup");

            if (addressGroup == null)
                throw new ArgumentNullException("addressGroup");

            this.map = map;
            this.parcelGroup = parcelGroup;
            this.addressGroup = addressGroup;

            // Any pan or zoom only marks the data stale; several events between two ticks collapse
            // into one database query.
            map.OnPositionChanged += Map_OnPositionChanged;
            map.OnMapZoomChanged += Map_OnMapZoomChanged;

            timer.Interval = 500;
            timer.Start();
            timer.Elapsed += Timer_Elapsed;


        }

        private void Map_OnMapZoomChanged()
        {
            needsDataUpdate = true;
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Map_OnPositionChanged(GMap.NET.PointLatLng point)
        {
            needsDataUpdate = true; 
        }

       
        /// <summary>
        /// Runs on a thread-pool thread and may overlap a previous tick. The lock lets only one
        /// tick run an update, and ownsUpdate makes sure a tick that backed out never clears the
        /// flag of an update still running.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            bool ownsUpdate = false;
            try
            {
                var gps = GPSController;
                

                if (gps == null)
                    return;

                lock (timer)
                {
                    if (isUpdating)
                        return;
                    isUpdating = true;
                    ownsUpdate = true;
                }

                if (needsDataUpdate)
                {
                    // Cleared before the query, so a pan during a slow query marks the data stale
                    // again and a later tick repeats the update. If the query throws, the catch
                    // swallows it and nothing retries until the map moves again.
                    needsDataUpdate = false;
                    UpdateDataFromDB(gps);
                    // Raised on the timer thread, not the UI thread.
                    if (OnDataUpdated != null)
                        OnDataUpdated();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
            finally
            {
                if (ownsUpdate)
                    isUpdating = false;
            }
        }

        


        /// <summary>
        /// Both queries use MaxRender as their count argument. The groups are cleared in every
        /// case, so when ShouldRender refuses, the previous shapes disappear instead of staying on
        /// screen.
        /// </summary>
        private void UpdateDataFromDB(IGPSControl gpsController)
        {
            var viewArea = map.ViewArea;
            var settings = gpsController.Settings.ReverseGeocoding;
            var parcels = gpsController.Geocoder.GetParcelsInRect(viewArea, settings.RenderParcel.MaxRender).ToArray();
            var addresses = gpsController.Geocoder.GetAddressesInRect(viewArea, settings.RenderAddress.MaxRender).ToArray();

            lock (parcelGroup)
                parcelGroup.Clear();

            lock (addressGroup)
                addressGroup.Clear();
            
            if (ShouldRender(parcels.Count(), addresses.Count(), settings))
            {
                lock (parcelGroup)
                {
                    foreach (var parcel in parcels)
                        parcelGroup.Add(new ParcelRenderable(map, parcel));
                }
                lock (addressGroup)
                {
                    foreach (var address in addresses)
                        addressGroup.Add(new AddressRenderable(map, address));
                }
            }

        }
        /// <summary>
        /// A missing controller counts as not demo, but a controller without a license counts as
        /// demo.
        /// </summary>
        bool IsDemo()
        {
            var con = DispatchController;

            if (con == null)
                return false;

            var lic = con.GetLicense();
            if (lic == null)
                return true;

            return lic.IsDemo;
        }
        /// <summary>
        /// Example: with RenderZoomLevel 16, zoom 15 returns false. With HideIfMaxReached set and
        /// MaxRender 500, a result of 500 parcels, which equals the limit handed to the query,
        /// hides everything. Demo mode skips this count check.
        /// </summary>
        bool ShouldRender(int parcelCount, int addressCount, SelvoRix.ReverseGeocodingSettings settings)
        {
            if (map.Zoom < settings.RenderZoomLevel)
                return false;

            if (settings.HideIfMaxReached && !IsDemo())
            {
                if (parcelCount >= settings.RenderParcel.MaxRender)
                    return false;

                if (addressCount >= settings.RenderAddress.MaxRender)
                    return false;
            }

            return true;


        }
    }


    class ParcelRenderable : IRenderable, IDisposable
    {
        GMap.NET.WindowsForms.GMapControl map;
        GeoPolygon poly;
        public System.Drawing.Pen Pen { get; set; } = Pens.Transparent;
         
        public ParcelRenderable(GMap.NET.WindowsForms.GMapControl map, GeoPolygon poly)
        {
            this.map = map;
            this.poly = poly;
        }
        #region IRenderable Members

        public int ZOrder
        {
            get { return 0; }
        }

        /// <summary>
        /// The union of a 1×1 rectangle per projected vertex. For vertices (10,20) and (30,5) the
        /// result is x 10, y 5, width 21, height 16. A polygon without points yields
        /// Rectangle.Empty.
        /// </summary>
        public Rectangle InvadateBounds
        {
            get
            {
                Rectangle? inv = null;
                foreach (var point in poly.Points)
                {
                    // Pixel coordinates are truncated to int here and in Render.
                    var lp = map.FromLatLngToLocal(new GMap.NET.PointLatLng(point.Lat, point.Lon));
                    if (inv.HasValue)
                        inv = Rectangle.Union(inv.Value, new Rectangle((int)lp.X, (int)lp.Y, 1, 1));
                    else
                        inv = new Rectangle((int)lp.X, (int)lp.Y, 1, 1);
                }
                if (inv.HasValue)
                    return inv.Value;

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Returns false for every point, so parcels never take part in hit-testing.
        /// </summary>
        public bool Contains(int x, int y)
        {
            return false;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Vertices are projected at draw time, and DrawPolygon joins the last point back to the
        /// first.
        /// </summary>
        public void Render(Graphics g)
        {
            var points = poly.Points.Select(p =>
            {
                var lp = map.FromLatLngToLocal(new GMap.NET.PointLatLng(p.Lat, p.Lon));
                return new Point((int)lp.X, (int)lp.Y);
            }).ToArray();
            g.DrawPolygon(Pen, points);
        }

        #endregion
    }
    class AddressRenderable : IRenderable, IDisposable
    {
        GMap.NET.WindowsForms.GMapControl map;
        GeoLocation point;
        public System.Drawing.Brush Brush { get; set; } = Brushes.Transparent;

        public AddressRenderable(GMap.NET.WindowsForms.GMapControl map, GeoLocation point)
        {
            this.map = map;
            this.point = point;
        }

        #region IRenderable Members

        public int ZOrder
        {
            get { return 0; }
        }

        public Rectangle InvadateBounds
        {
            get
            {
                var lp = map.FromLatLngToLocal(new GMap.NET.PointLatLng(point.Lat, point.Lon));
                // A 20×20 box centred on the point, so it covers the 10-pixel dot drawn by Render.
                // A point at (100,50) gives (90,40,20,20).
                return new Rectangle((int)lp.X - 10, (int)lp.Y - 10, 20, 20);
            }
        }

        public bool Contains(int x, int y)
        {
            return false;
        }

        public void Dispose()
        {

        }

        public void Render(Graphics g)
        {
            var lp = map.FromLatLngToLocal(new GMap.NET.PointLatLng(point.Lat, point.Lon));
            // Uses the float overload, so unlike the bounds the dot's centre is not truncated to
            // whole pixels.
            g.FillEllipse(Brush, lp.X - 5, lp.Y - 5, 10, 10);
        }

        #endregion
    }
}
