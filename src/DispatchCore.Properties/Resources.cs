/*
 * Hands out embedded images by property name through one shared ResourceManager. Each property's
 * getter passes its own name to Get through CallerMemberName. Get looks that name up and casts the
 * result to Bitmap. Nothing is cached in this class, so every property read does a fresh lookup.
 */
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DispatchCore.Properties
{
    /// <summary>
    /// The images of the console's icon set (CommonImages), each read by its property's name from
    /// DispatchCore.Properties.Resources.resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded .resources file's name without its extension. If
        /// it does not, GetObject throws MissingManifestResourceException on every lookup.
        /// </summary>
        private static readonly ResourceManager manager = new ResourceManager("DispatchCore.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The name defaults to the calling member's name, so a property's name must equal its
        /// resource key exactly, case included; renaming a property changes the key it looks up. A
        /// missing key makes GetObject return null, so the property gives null. An entry that is
        /// not a Bitmap makes the cast throw InvalidCastException.
        /// </summary>
        private static Bitmap Get([CallerMemberName] string name = null)
        {
            return (Bitmap)manager.GetObject(name);
        }

        /// <summary>
        /// Every property below depends on the caller-name default. Passing an explicit argument to
        /// Get would fetch a different resource.
        /// </summary>
        internal static Bitmap BankerBox => Get();
        internal static Bitmap BarGraphArrowUp => Get();
        internal static Bitmap Exclamation => Get();
        internal static Bitmap FoldedMapWithPlacemarker => Get();
        internal static Bitmap Pbutton => Get();
        /// <summary>
        /// Names with underscores or digits, such as big_visibility_icon or map_bubble2, are looked
        /// up exactly as written.
        /// </summary>
        internal static Bitmap big_visibility_icon => Get();
        internal static Bitmap black_dot2 => Get();
        internal static Bitmap bullet_black_grad => Get();
        internal static Bitmap call_alert => Get();
        internal static Bitmap cellPhoneActive => Get();
        internal static Bitmap cellPhoneInactive => Get();
        internal static Bitmap cellphoneorpcuser => Get();
        internal static Bitmap cellphoneuser => Get();
        internal static Bitmap computer => Get();
        internal static Bitmap emerg2 => Get();
        internal static Bitmap empty => Get();
        internal static Bitmap eye_transparent_gradient_2 => Get();
        internal static Bitmap geofencecondition => Get();
        internal static Bitmap globe => Get();
        internal static Bitmap gps_eye_dot => Get();
        internal static Bitmap gps_invisible => Get();
        internal static Bitmap gps_locate_fail => Get();
        internal static Bitmap gps_locate_success => Get();
        internal static Bitmap gps_locating => Get();
        internal static Bitmap green_dot2 => Get();
        internal static Bitmap keyboardkey => Get();
        internal static Bitmap lock1 => Get();
        internal static Bitmap mail => Get();
        internal static Bitmap map_bubble => Get();
        internal static Bitmap map_bubble2 => Get();
        internal static Bitmap map_bubble3 => Get();
        internal static Bitmap map_bubble4 => Get();
        internal static Bitmap map_bubble6 => Get();
        internal static Bitmap map_bubble_green => Get();
        internal static Bitmap map_bubble_purple => Get();
        internal static Bitmap map_bubble_red => Get();
        internal static Bitmap map_bubble_yellow => Get();
        internal static Bitmap microphone_black128 => Get();
        internal static Bitmap mobile => Get();
        internal static Bitmap notes => Get();
        internal static Bitmap pcuser => Get();
        internal static Bitmap question => Get();
        internal static Bitmap radio_group2 => Get();
        internal static Bitmap radio_user_available => Get();
        internal static Bitmap radio_user_unavailable => Get();
        internal static Bitmap rss2 => Get();
        internal static Bitmap sample_marker_16x16 => Get();
        internal static Bitmap speech_bubble2 => Get();
        internal static Bitmap spritebox => Get();
        internal static Bitmap telemetry => Get();
        internal static Bitmap telemetrytrigger => Get();
        internal static Bitmap telemetrytriggers => Get();
        internal static Bitmap trigger => Get();
        internal static Bitmap warning_48 => Get();
    }
}
