/*
 * Reads, checks, stores and creates encrypted license data kept in License.key beside the
 * application's executable. Every path uses the key from GetEncKey. Reading goes through
 * SoftwareLicenseFileReader and creation through SoftwareLicenseSerializer. SetSoftwareLicense
 * decrypts and deserializes the bytes itself to check them before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Security;
using Shared;
using TurboVUi;


/// <summary>
/// Class to manage loading, creating, and reading information from software license
/// </summary>
namespace SelvoRix 
{
    public class DispatchLicenseManager
    {
        private static readonly string LICENSE_KEY_FILE;

        static DispatchLicenseManager() {
            // The path is fixed once, at type initialization, from Application.StartupPath.
            LICENSE_KEY_FILE = Path.Combine(Application.StartupPath, "License.key");
        }

        public static SoftwareLicenseFile GetSoftwareLicenseParameters()
        {
            SoftwareLicenseFileReader reader = new SoftwareLicenseFileReader();
            SoftwareLicenseFile parameters = null;
            // Any failure here, such as a missing or unreadable file, is swallowed, so callers get
            // null instead of an exception.
            try
            {
                parameters = reader.Read(LICENSE_KEY_FILE, GetEncKey());
            }
            catch { }
            return parameters;
        }

        public static SoftwareLicenseFile ReadSoftwareLicense(byte[] encData)
        {
            SoftwareLicenseFileReader reader = new SoftwareLicenseFileReader();
            // Unlike GetSoftwareLicenseParameters, any exception from Read reaches the caller.
            return reader.Read(encData, GetEncKey());
        }

        public static void SetSoftwareLicense(byte[] encData)
        {
            Dictionary<string, string> parameters;
            // The cast requires the decrypted payload to deserialize to a Dictionary<string,
            // string>; any other type throws InvalidCastException.
            parameters = (Dictionary<string, string>)DataUtil.Deserialize(DataUtil.Decrypt(encData, GetEncKey()));
            if (parameters.ContainsKey(SoftwareLicenseConstants.SERIAL_NUMBER))
            {
                // The conversion acts as a format check: a non-numeric or out-of-range serial
                // throws before anything is written.
                Int32 serialNum = Convert.ToInt32(parameters[SoftwareLicenseConstants.SERIAL_NUMBER]);
                // The encrypted bytes are saved as received, overwriting any existing license
                // file.
                File.WriteAllBytes(LICENSE_KEY_FILE, encData);
            }
            else
                throw new SoftwareLicenseDoesNotMatchHardwareKeyException();
        }

        public static byte[] CreateNewSoftwareLicense(SoftwareLicenseFile licenseFile)
        {
            SoftwareLicenseSerializer serializer = new SoftwareLicenseSerializer();
            return serializer.Serialize(licenseFile, GetEncKey());
        }

        /// <summary>
        /// Shared encryption key used with license files
        /// </summary>
        private static string GetEncKey()
        {
            string s = "";
            int iNum = 13;
            for (int i = 0; i < 8; i++)
            {
                // The key is computed, not stored: eight characters, each taken from a running
                // total reduced modulo 256.
                iNum += (int)(2 + (i * 3) + 5 * Math.Pow(i, 2) + 11 * Math.Sin(i / 4) + 7 * Math.Cos(i / 3));
                s += ((char)(iNum % 256)).ToString();
            }
            return s;
        }

    }

    public class NoHardwareKeyFoundException : System.Exception
    {
    }

    /// <summary>
    /// Thrown by SetSoftwareLicense when the decrypted data has no serial number entry.
    /// </summary>
    public class SoftwareLicenseDoesNotMatchHardwareKeyException : System.Exception
    {
    }


}
