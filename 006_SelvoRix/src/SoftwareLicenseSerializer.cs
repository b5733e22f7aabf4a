/*
 * Converts a SoftwareLicenseFile into an encrypted blob. Each field is written as a string under
 * the key name the reader looks up, then the dictionary is serialized and encrypted with the given
 * key.
 */
using System.Collections.Generic;

using TurboVUi;
using LicenseManager;

namespace SelvoRix
{
    public class SoftwareLicenseSerializer
    {
        public byte[] Serialize(SoftwareLicenseFile licenseFile, string encodeKey)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            // Leaving out the entry makes the reader treat the license as non-expiring.
            if (licenseFile.ExpirationDate != null)
            {
                dict["EXPIRATION_DATE"] = licenseFile.ExpirationDate.ToString();
            }

            dict["SERIAL_NUMBER"] = licenseFile.SerialNumber.ToString();
            dict["PROVUI_GPS"] = (licenseFile.ProVUiGPS).ToString();
            dict["NOTES"] = (licenseFile.Notes);
            dict["TELEMETRY"] = (licenseFile.Telemetry).ToString();
            dict["TEXT_MESSAGING"] = (licenseFile.TextMessaging).ToString();
            dict["VOICE"] = licenseFile.Voice.ToString();
            dict["GPS_SUBSCRIBERS"] = licenseFile.GPSSubscribers.ToString();
            dict["REVERSE_GEOCODING"] = licenseFile.ReverseGeocoding.ToString();
            dict["CALLBOX"] = licenseFile.CallboxSubscribers.ToString();
            dict["GATEWAY_CONNECTIONS"] = licenseFile.MaxGatewayConnections.ToString();
            // Stored as the underlying integer, so Version8 becomes "8" and LessThan7 becomes
            // "-1", which the reader casts back.
            dict["VERSION"] = ((int)licenseFile.VersionNumber).ToString();

            byte[] serializedData = TurboVUi.DataUtil.Serialize(dict);

            return TurboVUi.DataUtil.Encrypt(serializedData, encodeKey);
        }
    }
}
