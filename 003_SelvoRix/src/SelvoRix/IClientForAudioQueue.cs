/*
 * The client surface an audio queue relies on: connection checks, transmit state and direction,
 * plus calls to request a transmit, send data and end it.
 */
using TurboVUi;

namespace SelvoRix
{
	public interface IClientForAudioQueue
	{
		bool IsConnected();
		bool IsRadioConnected { get; }
		SENDAUDIOSTATE sendAudioState { get; }
		CALL_DIRECTION CallDirection { get; }

		TransmitResponse TransmitRequest(AUDIO_DIRECTION dir, User user, AudioID aid, OnTransmitStatusChangeDel onTransmitStatusChange);

		void TransmitData(byte[] data, bool audioFromMicrophone);

		void EndTransmit();
	}
}
