/*
 * An alert kind enum and a check callback that answers through an out bool.
 */
using TurboVUi;

namespace SelvoRix
{
	public enum ALERT_TYPE
	{
		CALL_ALERT, EMERGENCY
	}

    /// <summary>
    /// C# requires every handler to assign transmit before it returns.
    /// </summary>
    public delegate void TransmitCheckCallbackDel(out bool transmit);
}
