/*
 * Three analog ID modes: keep it unknown, or use the gateway or channel name.
 */
namespace SelvoRix
{
	public enum AnalogIdMode
	{
		KeepAsUnknown,
		UseGatewayName,
		UseChannelName,
	}
}
