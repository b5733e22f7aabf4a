/*
 * A source of dispatch subscriber statuses, with events for single and batch status changes and
 * removals, lookups for every status or one user's, and a group order given as strings.
 */
using TurboVUi;

namespace SelvoRix
{
	public interface IUserProvider
	{
		event DispatchCore.UserManager.OnDispatchSubscriberStatusChangeDel OnStatusChange;

		event DispatchCore.UserManager.OnDispatchSubscribersStatusesChangeDel OnStatusesChange;

		event DispatchCore.UserManager.OnDispatchSubscriberStatusRemoveDel OnStatusRemove;

		event DispatchCore.UserManager.OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;

		DispatchCore.UserManager.DispatchSubscriberStatus[] GetAllUserStatus();

		DispatchCore.UserManager.DispatchSubscriberStatus GetUserStatus(User user);

		string[] GetGroupOrder();
	}
}
