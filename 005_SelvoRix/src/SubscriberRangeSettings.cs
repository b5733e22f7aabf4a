using System.Drawing;

namespace SelvoRix
{
    /// <summary>
    /// A range of subscriber ids (both ends included) licensed for GPS, and how the map draws
    /// them.
    /// </summary>
    public class SubscriberRangeSettings
    {
        public ulong min;
        public ulong max;
        public UserDisplayVehicleType VehicleType;
        public bool ShowBearingArrow;
        public string ImageFileName = "";
        public Color UnderlayColor = Color.Transparent;
        public Color HighlightColor = Color.Transparent;
        public float ResizePercent = 1;

        public SubscriberRangeSettings()
        {
        }

        public SubscriberRangeSettings(ulong min, ulong max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
