/*
 * Serializable pair of a radio ID and an IP address string, kept for each telemetry device.
 */
using System;

namespace SelvoRix
{
    [Serializable]
    public class SpriteBoxTelemetrySettings
    {
        public UInt32 radioID;
        public string ip;

        public SpriteBoxTelemetrySettings(UInt32 radioID, string ip)
        {
            this.radioID = radioID;
            this.ip = ip;
        }
    }
}
