using SelvoRix;

namespace GPSDisplay
{
    /// <summary>
    /// Called when a map type has been selected.
    /// </summary>
    /// <param name="mapType"></param>
    public delegate void MapTypeSelected(MapType mapType);

    /// <summary>
    /// Called when a new presetMarker has been selected.
    /// </summary>
    /// <param name="preset"></param>
    public delegate void PresetSelected(ViewItem preset);

    /// <summary>
    /// Called when a presetMarker is added.
    /// </summary>
    /// <param name="data"></param>
    public delegate void PlacemarkerAdded(PlacemarkerData data);

    /// <summary>
    /// Called when a placemarker has been removed.
    /// </summary>
    /// <param name="data"></param>
    public delegate void PlacemarkerRemoved(PlacemarkerData data);

    /// <summary>
    /// Called when all presetMarkers are cleared.
    /// </summary>
    public delegate void AllPlacemarkerCleared();
}
