using System.Diagnostics;
using System.IO;

namespace Shared
{
    /// <summary>
    /// Shows files to the user in the system's file browser.
    /// </summary>
    public static class Explorer
    {
        /// <summary>
        /// Opens the folder that holds the file.
        /// </summary>
        public static void ShowFile(string path)
        {
            Process.Start(Path.GetDirectoryName(Path.GetFullPath(path)));
        }
    }
}
