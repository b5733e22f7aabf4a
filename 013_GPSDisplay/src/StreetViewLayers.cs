/*
 * String codes for two map layers, named Traffic and StreetView.
 */
using System;

namespace GPSDisplay
{
    public class StreetViewLayers
    {
        public const String Traffic = "t";
        public const String StreetView = "c";
    }
}
