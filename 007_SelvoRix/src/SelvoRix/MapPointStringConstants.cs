namespace SelvoRix
{
    /// <summary>
    /// The messages of the geocoding errors that the map geocoders raise.
    /// </summary>
    public static class MapPointStringConstants
    {
        public const string ErrorProcessingMapPointAddressToLocation = "Error processing the address to location operation.";
        public const string MapPointIsNotActive = "The geocoder is not active.";
        public const string MapPointLocationToAddressFailed = "The location to address operation failed.";
    }
}
