/*
 * Limits the base provider to users that the GPS license manager reports as licensed, rejecting
 * null users before the license is checked.
 */
using DispatchCore.UserManager;
using TurboVUi;

namespace SelvoRix
{
    public class LicensedGPSUserProvider : AbstractUserProvider
    {
        GPSLicenseManager gpsLicenseManager;

        public LicensedGPSUserProvider(GPSLicenseManager gpsLicenseManager, DispatchSubscriberList dispatchSubscriberList) : base(dispatchSubscriberList)
        {
            this.gpsLicenseManager = gpsLicenseManager;
        }

        protected override bool ShouldProvideUser(User user)
        {
            return user != null && gpsLicenseManager.IsUserLicensed(user);
        }
    }
}
