/*
 * Two user alert kinds: emergency or call alert.
 */
namespace SelvoRix
{
	public enum UserAlertType
	{
		Emergency,
		CallAlert
	}
}
