namespace GPSDisplay
{
    /// <summary>
    /// The ZOrder of each group of the map's renderables. The map draws the groups from the lowest
    /// depth up, so each lies on top of those below it: users on top, image overlays at the bottom.
    /// </summary>
    public static class RenderDepth
    {
        public const int imageGroup = 0;
        public const int parcelGroup = 1;
        public const int addressGroup = 2;
        public const int fenceGroup = 3;
        public const int routeGroup = 4;
        public const int routeHistoryGroup = 5;
        public const int placemarkerGroup = 6;
        public const int userGroup = 7;
    }
}
