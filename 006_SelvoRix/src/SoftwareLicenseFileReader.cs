/*
 * Turns an encrypted license blob back into a SoftwareLicenseFile. The bytes are decrypted with
 * the key and deserialized into a string dictionary, and each field is parsed from it. A missing
 * or unparsable entry falls back to a default value, while a payload that cannot be deserialized
 * yields null.
 */
using LicenseManager;
using System;
using System.Collections.Generic;
using System.IO;


namespace SelvoRix
{
    public class SoftwareLicenseFileReader
    {
        public SoftwareLicenseFile Read(string filepath, string encryptionKey)
        {
            // A missing file returns null without attempting any decryption.
            if (File.Exists(filepath))
            {
                byte[] encData = System.IO.File.ReadAllBytes(filepath);
                return Read(encData, encryptionKey);
            }
            return null;
        }

        public SoftwareLicenseFile Read(byte[] encData, string encryptionKey)
        {
            byte[] data = TurboVUi.DataUtil.Decrypt(encData, encryptionKey);

            Dictionary<string, string> dict = null;

            // Any deserialization failure, including a failed cast when the payload is not a
            // Dictionary<string, string>, is swallowed and leaves dict null, so the method returns
            // null.
            try
            {
                dict = (Dictionary<string, string>)TurboVUi.DataUtil.Deserialize(data);
            }
            catch (Exception) { }

            if (dict != null)
            {
                uint serialNumber = parseUInt(dict, "SERIAL_NUMBER", 0);
                uint gpsSubscribers = parseUInt(dict, "GPS_SUBSCRIBERS", 0);
                bool reverseGeocoding = parseBool(dict, "REVERSE_GEOCODING", false);
                uint gatewayConnections = parseUInt(dict, "GATEWAY_CONNECTIONS", 0);
                bool voice = parseBool(dict, "VOICE", false);
                bool textMessaging = parseBool(dict, "TEXT_MESSAGING", false);
                bool telemetry = parseBool(dict, "TELEMETRY", false);
                bool provuiGPS = parseBool(dict, "PROVUI_GPS", false);
                uint callboxes = parseUInt(dict, "CALLBOX", 0);
                string notes = parseString(dict, "NOTES", "");
                // DateTime.MaxValue acts as the "absent" sentinel; a stored date equal to MaxValue
                // is also turned into null below.
                DateTime? expiration = parseDateTime(dict, "EXPIRATION_DATE", DateTime.MaxValue);

                // The cast does not check that the value is a defined member, so "10" produces
                // enum value 10, while a missing entry gives -1 (LessThan7).
                var licenseVersion = (LicenseVersionNumber)parseInt(dict, "VERSION", -1);


                if (expiration == DateTime.MaxValue)
                {
                    expiration = null;
                }

                return new SoftwareLicenseFile(
                           serialNumber,
                           gpsSubscribers,
                           reverseGeocoding,
                           gatewayConnections,
                           voice,
                           provuiGPS,
                           textMessaging,
                           telemetry,
                           callboxes,
                           expiration,
                           notes, 
                           licenseVersion);
            }
            return null;
        }

        private DateTime parseDateTime(Dictionary<string, string> dict, string key, DateTime defaultValue)
        {
            if (dict.ContainsKey(key))
            {
                string value = dict[key];
                try
                {
                    // DateTime.Parse uses the current culture, and the serializer writes dates
                    // with the current culture too, so a date only reads back correctly when both
                    // sides use compatible cultures.
                    return DateTime.Parse(value);
                }
                catch { }
            }
            return defaultValue;
        }

        private string parseString(Dictionary<string, string> dict, string key, string defaultValue)
        {
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }
            return defaultValue;
        }

        private bool parseBool(Dictionary<string, string> dict, string key, bool defaultValue)
        {
            if (dict.ContainsKey(key))
            {
                try
                {
                    // bool.Parse ignores case, so it accepts the "True" and "False" that
                    // bool.ToString writes; any other text falls back to the default.
                    return bool.Parse(dict[key]);
                }
                catch { }
            }
            return defaultValue;
        }

        private int parseInt(Dictionary<string, string> dict, string key, int defaultValue)
        {
            if (dict.ContainsKey(key))
            {
                string value = dict[key];
                try
                {
                    return int.Parse(value);
                }
                catch { }
            }
            return defaultValue;
        }

        private uint parseUInt(Dictionary<string, string> dict, string key, uint defaultValue)
        {
            if (dict.ContainsKey(key))
            {
                string value = dict[key];
                try
                {
                    // Negative or overly large values throw and fall back to the default; for
                    // example, "-5" gives 0.
                    return uint.Parse(value);
                }
                catch { }
            }
            return defaultValue;
        }
    }
}
