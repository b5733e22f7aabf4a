/*
 * Telemetry enums: device kinds, whether a pin is an input or an output, the condition that fires
 * an input trigger, and the action taken on an output. EnumDescription attributes supply display
 * text for some members.
 */
using Shared;

namespace SelvoRix
{
    public enum TelemetryDeviceType { ADVANTECH, MOTOTRBO_RADIO, SPRITEBOX, xidAgent, xidIntegration, RING, STAR };

    public enum TelemetryIOType { Input, Output };

    public enum TelemetryTriggerCondition
    {
        [EnumDescription("Trigger when Low")]
        Active_Low,

        [EnumDescription("Trigger when High")]
        Active_High,

        [EnumDescription("Trigger when Connected")]
        Active_Connected,

        [EnumDescription("Trigger when Disconnected")]
        Active_Disconnected
    };

    public enum TelemetryAction
    {
        [EnumDescription("Momentary High")]
        Set_High,

        [EnumDescription("Momentary Low")]
        Set_Low,
        Toggle,
        Pulse
    };
}
