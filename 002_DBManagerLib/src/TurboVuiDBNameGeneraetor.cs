using System;

namespace DBManagerLib
{
    public class TurboVuiDBNameGeneraetor : IDBFileNameGenerator
    {
        private const string baseName = "TurboVui";
        private readonly int version;
        private readonly string extension;
        public TurboVuiDBNameGeneraetor(int version, string extension)
        {
            this.version = version;
            this.extension = extension;
        }

        private string DBName
        {
            get
            {
                return baseName + "v" + version;
            }
        }
        /// <summary>
        /// Gives the base name, "v" and the version, then "_d" with a two-digit day, "m" with a
        /// two-digit month, "y" with a four-digit year, and finally a dot and the extension.
        /// </summary>
        public string GetDBNameFor(DateTime time)
        {
            string year = string.Format("{0:yyyy}", time);
            string month = string.Format("{0:MM}", time);
            string day = string.Format("{0:dd}", time);
            return DBName + "_d" + day + "m" + month + "y" + year + "." + extension;
        }
    }
}
