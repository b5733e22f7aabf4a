namespace SelvoRix
{
    /// <summary>
    /// The row height of a history table.
    /// </summary>
    public enum TableDisplaySize
    {
        SMALL,
        LARGE
    }
}
