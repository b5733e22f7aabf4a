using System.Drawing;

namespace SelvoRix
{
    /// <summary>
    /// How the parcels and addresses of the reverse geocoder's database are drawn on the map.
    /// </summary>
    public class ReverseGeocodingSettings
    {
        public ReverseGeocodingRenderSettings RenderParcel = new ReverseGeocodingRenderSettings { MaxRender = 500, SatelliteMapColor = Color.Yellow, RoadMapColor = Color.DarkOrange };
        public ReverseGeocodingRenderSettings RenderAddress = new ReverseGeocodingRenderSettings { MaxRender = 500 };

        /// <summary>
        /// Below this zoom level nothing is drawn.
        /// </summary>
        public double RenderZoomLevel = 17;

        /// <summary>
        /// A query that reaches MaxRender may have been cut short; it is then not drawn at all.
        /// </summary>
        public bool HideIfMaxReached = true;

        /// <summary>
        /// The geocoder that finds street addresses.
        /// </summary>
        public ReverseGeocoderType SelectedReverseGeocoderType = ReverseGeocoderType.MAPPOINT;
    }

    public class ReverseGeocodingRenderSettings
    {
        /// <summary>
        /// The most items one query of the map's view returns.
        /// </summary>
        public int MaxRender;
        public Color SatelliteMapColor;
        public Color RoadMapColor;
    }
}
