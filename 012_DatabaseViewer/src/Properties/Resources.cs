/*
 * Exposes each bitmap in the embedded resource set as a static property whose name is the resource
 * key.
 */
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DatabaseViewer.Properties
{
    /// <summary>
    /// The images of the Archive Viewer, each read by its property's name from
    /// DatabaseViewer.Properties.Resources.resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Created once for the class and shared by every property.
        /// </summary>
        private static readonly ResourceManager manager = new ResourceManager("DatabaseViewer.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so arrow asks for the resource
        /// named arrow. A name the resource set lacks gives null.
        /// </summary>
        private static Bitmap Get([CallerMemberName] string name = null)
        {
            return (Bitmap)manager.GetObject(name);
        }

        internal static Bitmap arrow => Get();
        internal static Bitmap btnAlert => Get();
        internal static Bitmap btnGPS => Get();
        internal static Bitmap btnNotesOnly => Get();
        internal static Bitmap btnSmallTimeIntervalSelector => Get();
        internal static Bitmap btnTimeIntervalSelector => Get();
        internal static Bitmap emerg2 => Get();
        internal static Bitmap exit => Get();
        internal static Bitmap export => Get();
        internal static Bitmap left_arrow => Get();
        internal static Bitmap magnifying => Get();
        internal static Bitmap open => Get();
        internal static Bitmap sound => Get();
        internal static Bitmap text_msg => Get();
    }
}
