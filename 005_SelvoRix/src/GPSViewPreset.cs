namespace SelvoRix
{
    /// <summary>
    /// A named view of the map: a centre and a zoom level.
    /// </summary>
    public class GPSViewPreset : ViewItem
    {
        public string presetName = "";
        public double lat;
        public double lng;
        public double zoom;

        public GPSViewPreset()
        {
        }

        public GPSViewPreset(string name, double lat, double lng, double zoom)
        {
            this.presetName = name;
            this.lat = lat;
            this.lng = lng;
            this.zoom = zoom;
        }

        public GPSViewPreset(GPSViewPreset copy)
            : this(copy.presetName, copy.lat, copy.lng, copy.zoom)
        {
        }

        /// <summary>
        /// A preset always brings its zoom level.
        /// </summary>
        public bool UseZoom
        {
            get { return true; }
        }

        public double Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        public double Lat
        {
            get { return lat; }
            set { lat = value; }
        }

        public double Lng
        {
            get { return lng; }
            set { lng = value; }
        }

        public string ViewName
        {
            get { return presetName; }
            set { presetName = value; }
        }

        /// <summary>
        /// The preset's name, as the view preset buttons and their menus show it.
        /// </summary>
        public override string ToString()
        {
            return presetName;
        }
    }
}
