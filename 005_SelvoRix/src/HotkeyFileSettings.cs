namespace SelvoRix
{
    /// <summary>
    /// The keyboard shortcuts of the dispatch settings file.
    /// </summary>
    public class HotkeyFileSettings
    {
    }
}
