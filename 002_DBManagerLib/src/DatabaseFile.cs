namespace DBManagerLib
{
    // Convenience struct to pass back database paths and their size to a calling client
    public class DatabaseFile
    {
        /// <summary>
        /// Size is in whatever unit the caller supplied; nothing here converts it.
        /// </summary>
        public long Size { get; set; }
        public string Path { get; set; }

        public DatabaseFile(string path, long size)
        {
            Path = path;
            Size = size;
        }
    }
}
