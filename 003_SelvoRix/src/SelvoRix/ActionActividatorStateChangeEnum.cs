/*
 * A one-value state-change enum and the delegate that receives it.
 */
namespace SelvoRix
{
	public enum ActionActivatorStateChangeEnum
	{
		Enabled,
	}

	public delegate void OnActionActivatorStateChangeDel(ActionActivatorStateChangeEnum stateChange);
}
