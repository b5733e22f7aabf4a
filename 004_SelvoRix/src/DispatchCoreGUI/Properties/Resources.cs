using System.Drawing;
using System.Resources;

namespace DispatchCoreGUI.Properties
{
    /// <summary>
    /// The images of 004's controls (Resources.resx beside this file).
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resources = new ResourceManager("DispatchCoreGUI.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap play => (Bitmap)resources.GetObject("play");
        internal static Bitmap stop => (Bitmap)resources.GetObject("stop");
        internal static Bitmap volume_mute => (Bitmap)resources.GetObject("volume_mute");
        internal static Bitmap volume_low => (Bitmap)resources.GetObject("volume_low");
        internal static Bitmap volume_mid => (Bitmap)resources.GetObject("volume_mid");
        internal static Bitmap volume_high => (Bitmap)resources.GetObject("volume_high");
        internal static Bitmap checker_tile => (Bitmap)resources.GetObject("checker_tile");
    }
}
