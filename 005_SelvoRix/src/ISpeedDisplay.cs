namespace SelvoRix
{
    /// <summary>
    /// Something that shows speeds, in the units of its converter.
    /// </summary>
    public interface ISpeedDisplay
    {
        IDistanceConvert SpeedConverter { get; set; }
    }
}
