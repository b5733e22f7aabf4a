/*
 * Supplies the base provider with a filter that accepts every user in the subscriber list except
 * null.
 */
using DispatchCore.UserManager;
using TurboVUi;

namespace SelvoRix
{
    public class AllUsersProvider : AbstractUserProvider
    {
        public AllUsersProvider(DispatchSubscriberList dispatchSubscriberList) : base(dispatchSubscriberList)
        {

        }

        protected override bool ShouldProvideUser(User user)
        {
            return user != null;
        }
    }
}
