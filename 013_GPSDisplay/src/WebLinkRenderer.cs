using System.Drawing;
using System.Globalization;
using GPSHandler;
using TurboVUi;

namespace GPSDisplay
{
    /// <summary>
    /// The networks that a subscriber's positions come over: the radio alone, or the radio and
    /// data.
    /// </summary>
    public enum Source
    {
        RF,
        Both
    }

    /// <summary>
    /// What the icons of a GPS status row stand for: the networks, a map link to the position,
    /// and the status.
    /// </summary>
    public static class WebLinkRenderer
    {
        public static string GetCommInfo(Source source, User user)
        {
            return user.ToDisplayString() + (source == Source.RF ? ": radio" : ": radio and data");
        }

        public static string GetLinkInfo(SubscriberLocation location, User user)
        {
            return "https://maps.google.com/?q=" + location.Lat.ToString(CultureInfo.InvariantCulture) + "," + location.Lng.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetLinkInfo(SubscriberGPSStatusEventArgs status, string text)
        {
            return status.User.ToDisplayString() + ": " + text;
        }
    }

    public static class Renderer
    {
        /// <summary>
        /// The icon of the set for the link. The icon sets are missing art: each icon is blank.
        /// </summary>
        public static Image IconRender(string link, string iconSet)
        {
            return new Bitmap(16, 16);
        }
    }
}
