/*
 * Serializable settings for one telemetry input trigger: device and pin, trigger condition,
 * hold-off and retrigger times in milliseconds, an action ID and duration, and whether a dispatch
 * acknowledgement is required.
 */
using System;

namespace SelvoRix
{
    [Serializable]
    public class TelemetryTriggerConfig
    {
        public UInt32 ActionId;
        public string FriendlyName;
        public string deviceID;
        public int pin;
        public TelemetryTriggerCondition TriggerCondition;
        public int stateChangeHoldoffTimeMs;
        public bool allowRetrigger;
        public int reTriggerTimeMs;
        public bool requireDispatchAck;
        public int actionDurationMs;

        public TelemetryTriggerConfig()
        {
            this.pin = 0;
            this.deviceID = "";
            this.FriendlyName = "IO Input Trigger";
            this.stateChangeHoldoffTimeMs = 2000;
            // 1000 * 60 * 20 is 1,200,000 ms, which is 20 minutes. The hold-off defaults to 2 s
            // and the action duration to 10 s.
            this.reTriggerTimeMs = 1000 * 60 * 20;
            this.allowRetrigger = true;
            this.TriggerCondition = TelemetryTriggerCondition.Active_Low;
            this.requireDispatchAck = false;
            this.ActionId = 0;
            actionDurationMs = 10000;
        }
    }
}
