namespace Shared
{
    /// <summary>
    /// The names under which the programs keep their data.
    /// </summary>
    public class BrandingOptions
    {
        /// <summary>
        /// The vendor folder in the application data folders.
        /// </summary>
        public string AppDataDir = "BraroRio";
    }
}
