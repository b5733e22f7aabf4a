using System;
using System.Collections.Generic;

namespace SelvoRix
{
    /// <summary>
    /// How a map shows positions: its distance unit, its map type and the types it offers, and its
    /// view presets. A new one has the defaults of the GPS settings.
    /// </summary>
    public class GPSMapSettings
    {
        public DistanceUnit DistanceUnit = DistanceUnit.Mile;
        public MapType SelectedMapType = MapType.Google_Map;
        public List<MapType> MapTypes = new List<MapType>((MapType[])Enum.GetValues(typeof(MapType)));
        public List<GPSViewPreset> ViewPresets = new List<GPSViewPreset>();
    }
}
