/*
 * Holds licensed options and limits fixed at construction, except VoiceOption, which has a public
 * setter. GPS counts as enabled through either GPS or Callbox subscribers, and IsEqualTo compares
 * the options while ignoring the license ID and expiration date.
 */
using System;
using Shared;

namespace SelvoRix
{
    public class DispatchLicenseSettings
    {
        public string LicenseId { get; private set; }
        public bool IsDemo { get; private set; }
        public int MaxConnections { get; private set; }
        public bool TelemetryOption { get; private set; }
        public int MaxGPSLicensedSubscribers { get; private set; }
        
        /// <summary>
        /// True, if we have a licensed option for GPS or if we have Callbox subscribers.
        /// </summary>
        public bool GPSOption
        {
            get
            {
                // Example: 0 GPS subscribers and 2 Callbox subscribers still gives true; only both
                // at 0 or below gives false.
                bool enabled = MaxGPSLicensedSubscribers > 0 || CallboxSubscribers > 0;
                return enabled;
            }
        }
        public bool ReverseGeocoding { get; private set; }
        public bool VoiceOption { get; set; }
        /// <summary>
        /// Null when no expiration was given.
        /// </summary>
        public DateTime? ExpirationDate { get; private set; }
        public bool TextOption { get; private set; }

        /// <summary>
        /// 0 or more.  The number of Callbox subscribers to allow.
        /// </summary>
        public int CallboxSubscribers { get; private set; }

        public DispatchLicenseSettings(string licenseId, bool isDemo, int maxConnections, bool telemetry, int gpsLicensedSubscribers, bool reverseGeocoding, bool voiceOption, bool textOption, int callboxSubscriers, DateTime? expirationDate)
        {
            // A demo license always reports the fixed ID "DemoLicense", whatever ID was passed in.
            if (isDemo)
                LicenseId = "DemoLicense";
            else
                LicenseId = licenseId;
            ExpirationDate = expirationDate;
            IsDemo = isDemo;
            MaxConnections = maxConnections;
            TelemetryOption = telemetry;
            MaxGPSLicensedSubscribers = gpsLicensedSubscribers;
            VoiceOption = voiceOption;
            TextOption = textOption;
            ReverseGeocoding = reverseGeocoding;
            CallboxSubscribers = callboxSubscriers;
        }

        /// <summary>
        /// Two settings that differ only in ID or expiry compare equal, so this detects a change in
        /// licensed features. Passing null throws NullReferenceException.
        /// </summary>
        public bool IsEqualTo(DispatchLicenseSettings copy)
        {
            // skip licenseid and expiration
            return copy.IsDemo == IsDemo &&
                copy.MaxConnections == MaxConnections &&
                copy.TelemetryOption == TelemetryOption &&
                copy.MaxGPSLicensedSubscribers == MaxGPSLicensedSubscribers &&
                copy.VoiceOption == VoiceOption &&
                copy.TextOption == TextOption &&
                copy.ReverseGeocoding == ReverseGeocoding &&
                copy.CallboxSubscribers == CallboxSubscribers;
        }

    }
}
