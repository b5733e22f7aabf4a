using System;

namespace SelvoRix
{
    /// <summary>
    /// An emergency request of EmergencyQueue for one gateway client: when it was made (or raised)
    /// and how far it has come.
    /// </summary>
    internal class ClientEmergencyState
    {
        public DateTime beginTime;
        public CLIENT_EMERGENCY_STATE state = CLIENT_EMERGENCY_STATE.WAITING_TO_START;
    }
}
