namespace SelvoRix
{
    /// <summary>
    /// The compression of recorded audio.
    /// </summary>
    public enum AudioFormatCompression
    {
    }
}
