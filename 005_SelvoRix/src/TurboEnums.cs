/*
 * Assorted enums: what to do when a queued audio stream is interrupted, what audio plays before
 * voice, how a user's vehicle is drawn, which name a radio controller title shows, and the kinds
 * of geofence.
 */
using System;
using System.ComponentModel;

namespace SelvoRix
{

    public enum QueuedAudioStreamInteruptAction
    {
        Nothing,
        RetryRemainingStream,
        RetryEntireStream
    };

    public enum AudioBeforeVoiceEnum
    {
        None,
        FromFile,
        FromToneParams
    }

    /// <summary>
    /// Description attributes from System.ComponentModel hold the display labels, so the labels can
    /// differ from the member names.
    /// </summary>
    [Serializable]
    public enum UserDisplayVehicleType
    {
        [Description("Default")]
        Default,
        [Description("Circle")]
        Circle,
        [Description("Square")]
        Square,
        [Description("Custom Image")]
        Custom_Image,
        [Description("Bus")]
        DisplayBus,
        [Description("Non-commercial Taxi")]
        DisplayNonCommercialTaxi,
        [Description("Taxi")]
        DisplayTaxi
    };

    public enum RadioControllerTitleOption
    {
        ShowGatewayName,
        ShowChannelName
    }

    public enum FenceType
    {
        HIT_TEST, /* ENTER or EXIT */
        CONGEST,
        STOP,
        SPEED
    };
}
