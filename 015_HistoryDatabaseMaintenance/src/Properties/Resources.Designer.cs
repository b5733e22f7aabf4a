using System.IO;

namespace HistoryDatabaseMaintenance.Properties
{
    /// <summary>
    /// The program's resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The native SQLite library, taken from the SQLite package when the program is built
        /// (see the project file).
        /// </summary>
        internal static byte[] SQLite_Interop
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("HistoryDatabaseMaintenance.Properties.SQLite.Interop.dll"))
                using (MemoryStream bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
