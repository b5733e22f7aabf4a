/*
 * A success-or-error result, passed with the stream and audio ID to the finish delegate.
 */
namespace SelvoRix
{
	public enum ClientAudioStreamFinishEnum
	{
		Success,
		Error
	}

	public delegate void OnClientAudioStreamFinishDel(ClientAudioStream audioStream, TurboVUi.AudioID aid, ClientAudioStreamFinishEnum finishResult);
}
