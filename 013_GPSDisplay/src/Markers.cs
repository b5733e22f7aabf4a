namespace GPSDisplay
{
    /// <summary>
    /// Represents the type of streetview to display.
    /// </summary>
    public enum StreetViewType
    {
        /// <summary>
        /// These explicit values are fixed numbers, so they must not be renumbered.
        /// </summary>
        HalfMapHalfStreet = 11,
        MostlyStreetView = 12
    }

    /// <summary>
    /// Represents the vertical alignment of a text string in relation
    /// to a preset position.
    /// </summary>
    public enum TextVerticalAlign
    {
        Above,
        Center,
        Below
    }

    /// <summary>
    /// Represents the horizontal alignment of a text string in relation
    /// to a preset position.
    /// </summary>
    public enum TextHorizontalAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Represents the kind of a quick report.
    /// </summary>
    public enum QuickReport
    {
        /// <summary>
        /// Explicit values keep Location at 0 and Stop at 1.
        /// </summary>
        Location = 0,
        Stop = 1
    }
}
