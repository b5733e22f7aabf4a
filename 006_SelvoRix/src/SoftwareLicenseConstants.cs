/*
 * Key names for license parameter dictionaries; SetSoftwareLicense looks up SERIAL_NUMBER.
 * VERSION_NUMBER and CALLBOX_SUBSCRIBERS hold values that differ from their names.
 */
namespace SelvoRix
{
    public class SoftwareLicenseConstants
    {
        public const string SERIAL_NUMBER = "SERIAL_NUMBER";
        public const string EXPIRATION_DATE = "EXPIRATION_DATE";
        public const string GATEWAY_CONNECTIONS = "GATEWAY_CONNECTIONS";
        public const string GPS_SUBSCRIBERS = "GPS_SUBSCRIBERS";
        public const string REVERSE_GEOCODING = "REVERSE_GEOCODING";
        public const string PROVUI_GPS = "PROVUI_GPS";
        public const string TELEMETRY = "TELEMETRY";
        public const string VOICE = "VOICE";
        public const string TEXT_MESSAGING = "TEXT_MESSAGING";
        public const string NOTES = "NOTES";
        public const string VERSION_NUMBER = "VERSION";
        public const string CALLBOX_SUBSCRIBERS = "CALLBOX";

        /// <summary>
        /// A serial number of zero marks a serial that has not been assigned.
        /// </summary>
        public const uint UNASSIGNED_SERIAL_NUMBER = 0;
    }


}
