namespace SelvoRix
{
    /// <summary>
    /// The GPS part of the dispatch settings file.
    /// </summary>
    public class GPSFileSettings
    {
        /// <summary>
        /// Drops the defaults that the constructor puts in, so that a loaded file does not keep
        /// them; none are put in yet.
        /// </summary>
        public void ClearDefaults()
        {
        }

        /// <summary>
        /// Brings values read from an older file up to date; there are none to convert yet.
        /// </summary>
        public void UpdateOldData()
        {
        }
    }
}
