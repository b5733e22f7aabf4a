/*
 * Narrows the base provider to users flagged isMototrboRadio and not flagged isMDC.
 */
using DispatchCore.UserManager;
using TurboVUi;

namespace SelvoRix
{
    public class DigitalPrivateAndGroupProvider : AbstractUserProvider
    {
        public DigitalPrivateAndGroupProvider(DispatchSubscriberList subscriberList) : base(subscriberList)
        {
        }

        protected override bool ShouldProvideUser(User user)
        {
            // Both flags count, so an MDC user is rejected even when isMototrboRadio is set.
            return !user.isMDC && user.isMototrboRadio;
        }
    }
}
