/*
 * Enums and a delegate shared by map, user and condition settings: marker bubbles, map tile
 * sources, distance units with their abbreviations, reverse geocoders, user visibility bits, user
 * types, analog ID modes, condition kinds and contact kinds. The delegate takes no arguments, so
 * it only signals that something changed.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System;

namespace SelvoRix
{
    public delegate void GPSFileSettingsChanged();

    public enum MapBubble
    {
        None,
        RED,
        GREEN,
        BLUE,
        PURPLE,
        YELLOW,
        Original,
        Stonehenge_Blue,
        Striped,
        Stonehenge_Gray
    }

    public enum TabPageType
    {
        VOICE,
        GPS,
        SubscriberGRID
    }

    public enum MapType
    {
        Google_Satellite,
        Google_Map,
        Google_Hybrid,
        Google_Terrain,
        Yahoo_Satellite,
        Yahoo_Map,
        Yahoo_Hybrid,
        Bing_Satellite,
        Bing_Map,
        Bing_Hybrid,
        OpenStreet_Map,
        // The offline map.
        TaxoNavTMC
    }

    public enum DistanceUnit
    {
        /// <summary>
        /// Each unit carries its per-hour and plain abbreviation as attributes, so the display text
        /// stays attached to the member.
        /// </summary>
        [PerHourAbberviation("MPH")]
        [UnitsAbberviation("miles")]
        Mile,
        [PerHourAbberviation("KPH")]
        [UnitsAbberviation("KM")]
        Kilometer
    }

    [Serializable]
    public enum ReverseGeocoderType
    {
        /// <summary>
        /// NONE is -1 and MAPPOINT is 0, so a field left at its default value reads as MAPPOINT,
        /// not NONE.
        /// </summary>
        NONE = -1,
        MAPPOINT = 0,
        MONGODB = 1,
        MAPTITUDE = 2
    };

    [Serializable]
    public enum UserVisibility
    {
        /// <summary>
        /// Each value is a separate bit, so values combine; for example, SHOW_AVAILABLE |
        /// SHOW_SELECTED is 0x0005, and NONE is zero.
        /// </summary>
        NONE = 0x0000,
        SHOW_AVAILABLE = 0x0001,
        SHOW_UNAVAILABLE = 0x0002,
        SHOW_SELECTED = 0x0004
    };

    public enum UserTypeFileSettings
    {
        None,
        MDCPrivate,
        MDCGroup,
        DigitalPrivate,
        DigitalGroup,
        QC2
    };

    public enum AnalogIdModeSetting
    {
        KeepAsUnknown,
        UseGatewayName,
        UseChannelName
    }

    public enum ConditionType
    {
        Button,
        Telemetry,
        GeofenceCondition
    }



    public enum ContactType
    {
        Mobile,
        Email
    }
}
