/*
 * A callback that receives record data as a byte array.
 */
namespace SelvoRix
{
	public delegate void OnRecordDataDel(byte[] data);
}
