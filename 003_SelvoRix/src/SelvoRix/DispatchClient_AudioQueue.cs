/*
 * Small enums for radio check responses, stream buffer state, queue priority and age, emergency
 * state and transmit mode, plus a public text-message acknowledgement enum and a delegate that
 * carries byte-array buffer data.
 */
using TurboVUi;

namespace SelvoRix
{
    internal enum CHECK_RADIO_RESPONSE
    {
        WAITING,
        SUCCESS,
        FAIL
    }

    internal enum AudioStreamBufferState
    {
        Data, End
    }

    public enum DispatchTextMessageAck
    {
        Unknown,
        Success,
        Fail
    }

    /// <summary>
    /// Highest is given 0, so it is also the default value of any field of this type.
    /// </summary>
    internal enum QueueItemPriority
    {
        Highest = 0, Lowest = 1
    }

    /// <summary>
    /// Newest is given 0, so it is also the default value of any field of this type.
    /// </summary>
    internal enum QueueItemTime
    {
        Newest = 0, Oldest = 1
    }

    internal enum CLIENT_EMERGENCY_STATE
    {
        WAITING_TO_START,
        EMERG_ENABLED,
        DISABLED,
    }    

    internal enum RadioTransmitMode
    {
        Direct, Buffered
    }

    public delegate void OnAudioStreamBufferDataDel(byte[] data);
}
