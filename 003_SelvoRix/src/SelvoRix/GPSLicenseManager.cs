using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Which subscribers GPS may track: the ids of the licensed ranges of the GPS settings, taken
    /// in the order of the ranges, up to the number of GPS subscribers that the licence allows.
    /// </summary>
    public class GPSLicenseManager
    {
        private readonly ulong maxSubscribers;
        private readonly GPSFileSettings settings;

        public GPSLicenseManager(DispatchLicenseSettings license, GPSFileSettings settings)
        {
            maxSubscribers = (ulong)System.Math.Max(0, license.MaxGPSLicensedSubscribers);
            this.settings = settings;
        }

        public bool AnySubscribersLicensed
        {
            get { return maxSubscribers > 0 && settings.LicenseSubscribers.Length > 0; }
        }

        /// <summary>
        /// For example, with ranges 100-149 and 200-299 and a licence of 60 subscribers, 100 to 149
        /// and 200 to 209 are licensed.
        /// </summary>
        public bool IsUserLicensed(User user)
        {
            ulong before = 0;
            // The ranges that the settings hold now, as the settings dialog's Apply leaves them.
            foreach (SubscriberRangeSettings range in settings.LicenseSubscribers)
            {
                if (user.id >= 0 && (ulong)user.id >= range.min && (ulong)user.id <= range.max)
                {
                    return before + ((ulong)user.id - range.min) < maxSubscribers;
                }
                before += range.max - range.min + 1;
            }
            return false;
        }
    }
}
