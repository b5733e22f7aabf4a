/*
 * Serves the settings editor's images from the SettingsEditor.Properties.Resources resource set;
 * each property fetches the entry that bears its own name.
 */
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace SettingsEditor.Properties
{
    /// <summary>
    /// The settings dialog's images, each read by its property's name from
    /// SettingsEditor.Properties.Resources.resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// One manager serves every property.
        /// </summary>
        private static readonly ResourceManager manager = new ResourceManager("SettingsEditor.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// CallerMemberName makes the compiler pass the calling property's name, so exit looks up
        /// the entry exit. A missing entry gives null, and an entry that is not a Bitmap makes the
        /// cast throw.
        /// </summary>
        private static Bitmap Get([CallerMemberName] string name = null)
        {
            return (Bitmap)manager.GetObject(name);
        }

        internal static Bitmap exit => Get();
        internal static Bitmap home => Get();
        internal static Bitmap image_missing => Get();
        internal static Bitmap rss => Get();
        internal static Bitmap small_map => Get();
        internal static Bitmap small_x => Get();
        internal static Bitmap user => Get();
        internal static Bitmap zoom_in => Get();
        internal static Bitmap zoom_in_small => Get();
        internal static Bitmap zoom_out => Get();
        internal static Bitmap zoom_out_small => Get();
    }
}
