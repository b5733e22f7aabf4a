/*
 * Immutable holder of licensed feature limits and flags: the reader builds one from decrypted
 * key/value pairs, and the serializer turns one back into such pairs. Values can only be set
 * through the constructors.
 */
using System;
using TurboVUi;
using LicenseManager;

namespace SelvoRix
{
    public class SoftwareLicenseFile
    {
        public LicenseVersionNumber VersionNumber { get; private set; }

        public bool HasSerialNumber => SerialNumber == 0;

        public uint GPSSubscribers { get; private set; }
        public bool ReverseGeocoding { get; private set; }
        public uint MaxGatewayConnections { get; private set; }
        public uint SerialNumber { get; private set; }
        public bool Voice { get; private set; }
        public bool ProVUiGPS { get; private set; }
        /// <summary>
        /// Null means the license does not expire; the reader produces null when no date is stored,
        /// and the serializer then writes no date entry.
        /// </summary>
        public DateTime? ExpirationDate { get; private set; }
        public bool Telemetry { get; private set; }
        public bool TextMessaging { get; private set; }
        public string Notes { get; private set; }
        public uint CallboxSubscribers { get; private set; }

        public SoftwareLicenseFile() : this(0) { }

        /// <summary>
        /// Produces an empty license: all counts are zero, all features are off, there is no
        /// expiration, notes are empty, and the version is LessThan7.
        /// </summary>
        public SoftwareLicenseFile(uint serialNumber) : this(serialNumber, 0, false, 0, false, false, false, false, 0, null, "", LicenseVersionNumber.LessThan7 ) { }

        /// <summary>
        /// Several bool parameters sit next to each other, so swapping two of them still compiles;
        /// callers must follow this exact order, with provuiGPS before textMessaging.
        /// </summary>
        public SoftwareLicenseFile(uint serialNumber, uint gpsSubscribrs, bool reverseGeocoding, uint maxConnections, bool voice, bool provuiGPS, bool textMessaging, bool telemetry, uint callboxes, DateTime? expiration, string notes, LicenseVersionNumber versionNumber)
        {
            SerialNumber = serialNumber;
            GPSSubscribers = gpsSubscribrs;
            ReverseGeocoding = reverseGeocoding;
            MaxGatewayConnections = maxConnections;
            Voice = voice;
            ProVUiGPS = provuiGPS;
            TextMessaging = textMessaging;
            Telemetry = telemetry;
            CallboxSubscribers = callboxes;
            ExpirationDate = expiration;
            Notes = notes;
            VersionNumber = versionNumber;
        }
    }
}
