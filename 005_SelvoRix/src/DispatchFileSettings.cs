/*
 * Defines the object graph for saved settings: a root DispatchFileSettings plus separate user,
 * audio and dynamic GPS files built on FileSettingsSerializer with a path, and many plain nested
 * classes for gateways, tab pages, panels, contacts and configurable actions. Most classes are
 * field bags whose defaults come from initializers or constructors, so a freshly built object
 * already holds usable values before anything is loaded. Actions are ActionControlSettings records
 * keyed by a uint UID, and ActionsSettings seeds four of them. DispatchFileSettings wraps the base
 * load with a GPS step before and after it, and offers a separate in-place rewrite of gateway
 * addresses.
 */
using CustomSerializer;
using GMap.NET;
using GMap.NET.WindowsForms;
using Shared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Holds no fields; its only member is an empty parameterless constructor.
    /// </summary>
    public class ConditionData
    {
        public ConditionData()
        {
        }
    }

    /// <summary>
    /// Settings for a telemetry action; the constructor sets every field, including a nested
    /// digital-settings object, so none of them starts null.
    /// </summary>
    [Serializable]
    public class WizardTelemetrySettings
    {
        public string SelectedDevice;
        public string DeviceUniqueID;
        public bool AnalogOrDigital;
        public bool InputOrOutput;
        public int pin;
        public WizardTelemetryDigitalSettings digitalSettings;

        public WizardTelemetrySettings()
        {
            SelectedDevice = "";
            DeviceUniqueID = "";
            AnalogOrDigital = false;
            InputOrOutput = false;
            // pin starts at -1 rather than 0, so a fresh object never names pin 0 until a pin is
            // assigned.
            pin = -1;
            digitalSettings = new WizardTelemetryDigitalSettings();
        }
    }

    /// <summary>
    /// Starts with controlType UNKNOWN and its own pulse-options object, so the chain from
    /// WizardTelemetrySettings down to the pulse values is fully built by construction.
    /// </summary>
    [Serializable]
    public class WizardTelemetryDigitalSettings
    {
        public DigitalControlType controlType;
        public WizardTelemetryDigitalPulseOptions pulseOptions;

        public WizardTelemetryDigitalSettings()
        {
            controlType = DigitalControlType.UNKNOWN;
            pulseOptions = new WizardTelemetryDigitalPulseOptions();
        }
    }

    [Serializable]
    public class WizardTelemetryDigitalPulseOptions
    {
        public bool highOrLow;
        public double secondsPulse;

        public WizardTelemetryDigitalPulseOptions()
        {
            highOrLow = false;
            // secondsPulse starts at -1, below any count of seconds, until a duration is stored.
            secondsPulse = -1;
        }
    }

    /// <summary>
    /// Groups the four parts of an audio action; each field initializer allocates its object, so
    /// code can set nested members directly, as ActionsSettings does, without creating them first.
    /// </summary>
    [Serializable]
    public class WizardAudioSettings
    {
        public WizardAudioOptionsSettings AudioOptions = new WizardAudioOptionsSettings();
        public WizardAudioBeforeVoiceSettings ToneBeforeVoice = new WizardAudioBeforeVoiceSettings();
        public WizardSelectGatewaySettings Gateways = new WizardSelectGatewaySettings();
        public WizardSelectUserSettings User = new WizardSelectUserSettings();
    }

    /// <summary>
    /// Text actions reuse the gateway and user selectors of audio actions but carry text options in
    /// place of audio and tone options.
    /// </summary>
    [Serializable]
    public class WizardTextSettings
    {
        public WizardTextOptionsSettings TextOptions = new WizardTextOptionsSettings();
        public WizardSelectGatewaySettings Gateways = new WizardSelectGatewaySettings();
        public WizardSelectUserSettings User = new WizardSelectUserSettings();
    }

    /// <summary>
    /// With only RevertChannel switched on, the stored targets are channel and zone 2 with a
    /// revertTimeSecs of 10, and a return to channel and zone 1; these values are kept whether or
    /// not RevertChannel is set.
    /// </summary>
    [Serializable]
    public class WizardEmergencySettings
    {
        public bool RevertChannel = false;
        public ushort revertChan = (ushort)2;
        public ushort revertZone = (ushort)2;
        public ushort revertTimeSecs = (ushort)10;
        public ushort returnChan = (ushort)1;
        public ushort returnZone = (ushort)1;
        public WizardSelectGatewaySettings Gateways = new WizardSelectGatewaySettings();
    }

    /// <summary>
    /// One record per configurable action: a block for every function is allocated up front, and
    /// the factory methods below set Function and then fill only the block that matches it, leaving
    /// the rest at their defaults. UID stays 0 in every factory, a value none of the four actions
    /// seeded by ActionsSettings uses.
    /// </summary>
    [Serializable]
    public class ActionControlSettings
    {
        public uint UID;
        public string Name = "";
        public WizardControlFunction Function;
        public WizardAudioSettings AudioSettings = new WizardAudioSettings();
        public WizardTextSettings TextSettings = new WizardTextSettings();
        public WizardEmergencySettings EmergencySettings = new WizardEmergencySettings();
        public WizardTelemetrySettings TelemetrySettings = new WizardTelemetrySettings();
        public WizardPButtonSettings PButtonSettings = new WizardPButtonSettings();
        public WizardRadioCheckSettings RadioCheckSettings = new WizardRadioCheckSettings();
        public WizardGpsUpdateSettings GpsUpdateSettings = new WizardGpsUpdateSettings();
        public WizardReportProblemOptionsSettings ReportProblemSettings = new WizardReportProblemOptionsSettings();

        /// <summary>
        /// Returns Name, so a new record with no name turns into an empty string rather than the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Builds an audio call to one fixed user on the gateways assigned to that user; the
        /// options wait for a free channel (second argument true), unlike the subscriber and
        /// missed-call factories, which pass false.
        /// </summary>
        public static ActionControlSettings CreatePTTAction(UserFileSettings user)
        {
            ActionControlSettings settings = new ActionControlSettings();

            settings.Function = WizardControlFunction.AudioCall;
            settings.AudioSettings.AudioOptions = new WizardAudioOptionsSettings(false, true);
            // Fresh selector objects replace the ones made by the field initializers before their
            // modes are set.
            settings.AudioSettings.Gateways = new WizardSelectGatewaySettings();
            settings.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.AssignedToUser;
            settings.AudioSettings.User = new WizardSelectUserSettings();
            settings.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.StaticUser;
            settings.AudioSettings.User.StaticUser = user;

            return settings;
        }

        /// <summary>
        /// Same shape as CreatePTTAction, but the user mode is CurrentlySelected, so no user
        /// argument is needed, and it does not wait for a free channel.
        /// </summary>
        public static ActionControlSettings CreateDefaultSubscriberPTTAction()
        {
            ActionControlSettings settings = new ActionControlSettings();
            settings.Function = WizardControlFunction.AudioCall;
            settings.AudioSettings.AudioOptions = new WizardAudioOptionsSettings(false, false);
            settings.AudioSettings.Gateways = new WizardSelectGatewaySettings();
            settings.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.AssignedToUser;
            settings.AudioSettings.User = new WizardSelectUserSettings();
            settings.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.CurrentlySelected;

            return settings;
        }

        /// <summary>
        /// Radio check to all gateways; only RadioCheckSettings is filled.
        /// </summary>
        public static ActionControlSettings CreateDefaultRadioCheckAction()
        {
            ActionControlSettings settings = new ActionControlSettings();
            settings.Function = WizardControlFunction.RadioCheck;
            settings.RadioCheckSettings.Gateway = new WizardSelectGatewaySettings();
            settings.RadioCheckSettings.Gateway.SelectedGatewayMode = WizardSelectGatewayMode.All;

            return settings;
        }

        /// <summary>
        /// Mirrors CreateDefaultRadioCheckAction but fills GpsUpdateSettings for a GPS update to
        /// all gateways.
        /// </summary>
        public static ActionControlSettings CreateDefaultUpdateGpsAction()
        {
            ActionControlSettings settings = new ActionControlSettings();
            settings.Function = WizardControlFunction.GpsUpdate;
            settings.GpsUpdateSettings.Gateway = new WizardSelectGatewaySettings();
            settings.GpsUpdateSettings.Gateway.SelectedGatewayMode = WizardSelectGatewayMode.All;

            return settings;
        }

        /// <summary>
        /// Differs from CreateDefaultSubscriberPTTAction only in the user mode, MissedCallUser in
        /// place of CurrentlySelected.
        /// </summary>
        public static ActionControlSettings CreateDefaultMissedCallPTTAction()
        {
            ActionControlSettings settings = new ActionControlSettings();

            settings.Function = WizardControlFunction.AudioCall;
            settings.AudioSettings.AudioOptions = new WizardAudioOptionsSettings(false, false);
            settings.AudioSettings.Gateways = new WizardSelectGatewaySettings();
            settings.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.AssignedToUser;
            settings.AudioSettings.User = new WizardSelectUserSettings();
            settings.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.MissedCallUser;

            return settings;
        }
    }

    /// <summary>
    /// The parameterless constructor leaves the field defaults in place: WaitForFreeChannel true
    /// and the other two false.
    /// </summary>
    [Serializable]
    public class WizardAudioOptionsSettings
    {
        public bool TransmitAfterDekey = false;

        public bool ToneOnly = false;

        public bool WaitForFreeChannel = true;

        public WizardAudioOptionsSettings()
        {
            // For serialization.
        }

        /// <summary>
        /// Arguments run TransmitAfterDekey, waitForFreeChannel, toneOnly; for example new
        /// WizardAudioOptionsSettings(false, false) gives all three false, which differs from the
        /// parameterless defaults only in WaitForFreeChannel.
        /// </summary>
        public WizardAudioOptionsSettings(bool TransmitAfterDekey, bool waitForFreeChannel, bool toneOnly = false)
        {
            this.TransmitAfterDekey = TransmitAfterDekey;
            WaitForFreeChannel = waitForFreeChannel;
            ToneOnly = toneOnly;
        }
    }

    /// <summary>
    /// Keeps an audio-file block and a tone block, each allocated up front, next to the Function
    /// value, so either block can be edited whatever Function holds.
    /// </summary>
    [Serializable]
    public class WizardAudioBeforeVoiceSettings
    {
        public AudioBeforeVoiceEnum Function;
        public AudioFileBeforeVoiceSettings audioFileSettings = new AudioFileBeforeVoiceSettings();
        public TonesBeforeVoiceSettings toneSettings = new TonesBeforeVoiceSettings();
    }

    [Serializable]
    public class AudioFileBeforeVoiceSettings
    {
        public string AudioFile = "";
    }

    [Serializable]
    public class TonesBeforeVoiceSettings
    {
        /// <summary>
        /// Default sequence is two tones, 600 then 400, each 0.2 seconds at volume 1; the
        /// constructor takes (freq, lenInSecs, volume), so the third argument 1 is the volume, not
        /// a length.
        /// </summary>
        public ToneParams[] Tones = new ToneParams[] { new ToneParams(600, 0.2f, 1), new ToneParams(400, 0.2f, 1) };

        public int RepeatTones = 3;
    }

    /// <summary>
    /// The only constructor takes three arguments, so each tone built in code overwrites the Freq1,
    /// Volume and LenInSecs initializers, while Freq2 stays 0.
    /// </summary>
    [Serializable]
    public class ToneParams
    {
        public int Freq1 = 600;

        public int Freq2;

        public float Volume = 1.0f;

        public float LenInSecs = 0.2f;

        public ToneParams(int freq, float lenInSecs, float volume)
        {
            Freq1 = freq;
            LenInSecs = lenInSecs;
            Volume = volume;
        }
    }

    /// <summary>
    /// Pairs a PButton with the function to run and an allocated gateway selector.
    /// </summary>
    [Serializable]
    public class WizardPButtonSettings
    {
        public PButton PButton;
        public PButtonFunction Function;
        public WizardSelectGatewaySettings Gateway = new WizardSelectGatewaySettings();
    }

    [Serializable]
    public class WizardRadioCheckSettings
    {
        public WizardSelectGatewaySettings Gateway = new WizardSelectGatewaySettings();
    }

    [Serializable]
    public class WizardGpsUpdateSettings
    {
        public WizardSelectGatewaySettings Gateway = new WizardSelectGatewaySettings();
    }

    [Serializable]
    public class WizardSelectGatewaySettings
    {
        public WizardSelectGatewayMode SelectedGatewayMode;

        public string[] StaticGatewayList = new string[] { };        // Each entry is identical to a gateway address (IP.Port) e.g. "127.0.04:49210"
    }

    /// <summary>
    /// StaticUser is allocated even when the mode does not use it, which lets ActionsSettings set
    /// StaticUser.Id and Type directly.
    /// </summary>
    [Serializable]
    public class WizardSelectUserSettings
    {
        public WizardSelectUserMode SelectedUserMode;
        public UserFileSettings StaticUser = new UserFileSettings();
        public List<int> EmergencyNotifications = new List<int>();
    }

    /// <summary>
    /// ConfirmBeforeSending starts false and StaticText starts empty rather than null.
    /// </summary>
    [Serializable]
    public class WizardTextOptionsSettings
    {
        public WizardTextFunctionEnum TextFunction;
        public bool ConfirmBeforeSending;
        public string StaticText = "";
    }

    [Serializable]
    public class WizardReportProblemOptionsSettings
    {
        public WizardReportProblemFunctionEnum ReportProblemFunction;
        public string StaticText = "";
    }

    /// <summary>
    /// A separate settings file, tied to its own path through the base constructor, that holds only
    /// a list of dispatch user names.
    /// </summary>
    public class DispatchUserSettings : FileSettingsSerializer
    {
        public List<string> dispatchUsers = new List<string>();

        public DispatchUserSettings(string path) : base(path)
        {
        }
    }

    /// <summary>
    /// Audio settings in their own file; LastSelectedPreset starts at 0 while AudioPresets starts
    /// empty, so the index points at no entry until a preset is added.
    /// </summary>
    public class AudioFileSettings : FileSettingsSerializer
    {
        public int LastSelectedPreset = 0;
        public AudioPresetSettings[] AudioPresets = new AudioPresetSettings[] { };
        public float SoundsVolume = 0.5f;
        public float SelectVolume = 1.0f;
        public float UnselectVolume = 0.7f;
        public float IntercomVolume = 0.7f;
        public byte CrossMuteID = 1;
        public float MinSelect;
        public float MinUnselect;
        public bool MuteWhenTx;
        public bool MuteDispatchRadios;
        public bool EnablePCCrossMute;
        public bool MuteStreamsFromSameRadioId;
        public bool IntercomUsesSelUnselDevice;
        public bool IntercomUsesSelUnselVolume;
        public bool IntercomUsesRadioTalkgroupVolume = false;
        public AudioFormatCompression AudioQuality;

        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public MicrophoneDeviceSettings[] MicrophoneDevices = new MicrophoneDeviceSettings[] { }; 

        public AudioFileSettings(string path) : base(path)
        {
        }
    }

    /// <summary>
    /// A named set of input and output devices; every device field starts at the same system mapper
    /// name and every speaker field at "Both".
    /// </summary>
    public class AudioPresetSettings : FileSettingsSerializer
    {
        public string Name = "";
        public string InputDevice = "Microsoft Sound Mapper";
        public string OutputSelectDevice = "Microsoft Sound Mapper";
        public string OutputSelectSpeaker = "Both";
        public string OutputUnselectDevice = "Microsoft Sound Mapper";
        public string OutputUnselectSpeaker = "Both";
        public string OutputIntercomDevice = "Microsoft Sound Mapper";
        public string OutputIntercomSpeaker = "Both";

        public AudioPresetSettings()
        {   // Serializer needs a default constructor.
        }

        /// <summary>
        /// Copies all eight fields; strings are immutable, so the copy can be edited without
        /// touching the source. A field added to the class but not here keeps its default in
        /// copies. No path is passed, so the base class's parameterless constructor runs.
        /// </summary>
        public AudioPresetSettings(AudioPresetSettings copy)
        {
            Name = copy.Name;
            InputDevice = copy.InputDevice;
            OutputSelectDevice = copy.OutputSelectDevice;
            OutputSelectSpeaker = copy.OutputSelectSpeaker;
            OutputUnselectDevice = copy.OutputUnselectDevice;
            OutputUnselectSpeaker = copy.OutputUnselectSpeaker;
            OutputIntercomDevice = copy.OutputIntercomDevice;
            OutputIntercomSpeaker = copy.OutputIntercomSpeaker;
        }
    }

    public class MicrophoneDeviceSettings : FileSettingsSerializer
    {
        public string MicCommonName = "";
        public string WaveInDeviceName = "";
        public string FriendlyName = "";
        public string DeviceFriendlyName = "";
        public string Vid = "";
        public string Pid = "";
        public bool UseSoftwareVolumeControl = false;
        public bool ApplyStaticWindowsMicVolume = false;
        public int StaticWindowsMicVolume = 100;
        public int AudioBoost = 0;
        public int MicVolume = 100;
        public int MinMic;

        public MicrophoneDeviceSettings()
        {   // Serializer needs a default constructor.
        }

        /// <summary>
        /// Copies all twelve fields one by one, six name and id strings and six volume options; a
        /// field added to the class but not here keeps its default in copies.
        /// </summary>
        public MicrophoneDeviceSettings(MicrophoneDeviceSettings copy)
        {
            MicCommonName = copy.MicCommonName;
            WaveInDeviceName = copy.WaveInDeviceName;
            FriendlyName = copy.FriendlyName;
            DeviceFriendlyName = copy.DeviceFriendlyName;
            Vid = copy.Vid;
            Pid = copy.Pid;

            UseSoftwareVolumeControl = copy.UseSoftwareVolumeControl;
            ApplyStaticWindowsMicVolume = copy.ApplyStaticWindowsMicVolume;
            StaticWindowsMicVolume = copy.StaticWindowsMicVolume;
            AudioBoost = copy.AudioBoost;
            MicVolume = copy.MicVolume;
            MinMic = copy.MinMic;
        }
    }

    /// <summary>
    /// Root of the main settings file. gateways and tabPages have no initializer and stay null
    /// until set or loaded, which is why the address conversion below checks gateways for null.
    /// </summary>
    [Serializable]
    public class DispatchFileSettings : FileSettingsSerializer
    {
        /// <summary>
        /// Window state starts maximized at the origin, with width and height left at 0.
        /// </summary>
        public bool maximized = true;
        public bool passwordRequired = false;
        public string password;

        public int left = 0;
        public int top = 0;
        public int width;
        public int height;
        public ToolbarButtonVisibility MicVolumeVisibility;
        public ToolbarButtonVisibility SelectVolumeVisibility;
        public ToolbarButtonVisibility UnselectVolumeVisibility;
        public ToolbarButtonVisibility MapButtonVisibility;
        public ToolbarButtonVisibility ReportButtonVisibility;
        public ToolbarButtonVisibility ArchiveViewerButtonVisibility;
        /// <summary>
        /// ClockVisibility is set explicitly to Never, while the other visibility fields take the
        /// enum's zero value.
        /// </summary>
        public ToolbarButtonVisibility ClockVisibility = ToolbarButtonVisibility.Never;

        public GPSFileSettings gpsSettings = new GPSFileSettings();
        public TelemetryFileSettings telemetrySettings = new TelemetryFileSettings();
        public GeneralSettings settings = new GeneralSettings();
        public ActionsSettings Actions = new ActionsSettings();
        public ContactSettings ContactSettings = new ContactSettings();
        public List<GatewayConnectionSettings> gateways;
        public List<TabPageSettings> tabPages;
        public USBHidButtonConfig[] UsbHidButtonConfig = new USBHidButtonConfig[] { };
        public ToolbarButtonConfig[] ToolbarButtons = new ToolbarButtonConfig[] { };
        public HotkeyFileSettings HotkeyFileSettings = new HotkeyFileSettings();
        public TelemetryTriggerFileSettings TelemetryTriggerFileSettings = new TelemetryTriggerFileSettings();

        public DispatchFileSettings(string path) : base(path)
        {
        }

        /// <summary>
        /// Rewrites primary gateway addresses in place: for each gateway and each index i from 0 to
        /// 3, an address equal to OLD[i] or MID[i] becomes NEW[i], so an address equal to MID[2]
        /// becomes NEW[2]. secondaryAddress is not touched, and since no NEW entry appears in OLD
        /// or MID, a second run changes nothing more.
        /// </summary>
        public void ConvertOldDemoAddressToNewDemoAddress()
        {
            // old ip address for 1-4 - backup old ip - upgraded new backup - new automatic
            string[] OLD = { "203.0.113.1:48222", "203.0.113.2:48222", "203.0.113.3:48222", "203.0.113.4:48222" };
            string[] MID = { "203.0.113.5:48222", "203.0.113.6:48222", "203.0.113.7:48222", "203.0.113.8:48222" };
            string[] NEW = { "203.0.113.9:48222", "203.0.113.10:48222", "203.0.113.11:48222", "203.0.113.12:48222" };

            if (gateways != null)
            {
                foreach (GatewayConnectionSettings gws in gateways)
                {
                    // The bound 4 matches the length of each of the three parallel arrays; the
                    // same index links the old, middle and new form of one address.
                    for (int i = 0; i < 4; i++)
                    {
                        if (gws.address == OLD[i] || gws.address == MID[i])
                        {
                            gws.address = NEW[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Declared with new, so it hides rather than overrides the base method: it runs only when
        /// called through a DispatchFileSettings reference, while a call through a
        /// FileSettingsSerializer reference runs the base load alone and skips both GPS steps.
        /// </summary>
        public new void LoadSettings()
        {
            // do not keep defaults from the new file.
            gpsSettings.ClearDefaults();

            base.LoadSettings();

            // UpdateOldData runs after the base load so it acts on the values read from the file,
            // not on the cleared defaults.
            gpsSettings.UpdateOldData();
        }
    }

    /// <summary>
    /// Application-wide options grouped by the panel comments below, plus nested objects that each
    /// start allocated.
    /// </summary>
    [Serializable]
    public class GeneralSettings
    {
        // Station Panel
        public bool LockSelectedChannels;
        public bool UnselectChannelsForNonVisibleTabPages;
        public bool HideMinMaxCloseButtons;
        public EmergencyClearedOpt emergencyClearedAction;
        public bool UseCurrentWindowsAccountAsUser;
        public AnalogIdModeSetting AnalogIdMode;
        public bool EnableEloTouchScreenMonitors;
        public bool EnableScreenCaptureOnClicks;

        // Radio Panel
        public Color selectRadioTitlebar = Color.Orange;
        public Color unselectRadioTitlebar = Color.LightGray;

        //History Panel
        public HistoryPanelSettings historyPanelSettings = new HistoryPanelSettings();

        // Subscriber panel
        public SubscriberPanelSettings subscriberPanelSettings = new SubscriberPanelSettings();

        // Missed Calls panel
        public MissedCallPanelSettings missedCallPanelSettings = new MissedCallPanelSettings();

        // Channel Controller
        public int disableQueueTimeout = 10;
        /// <summary>
        /// These queue limits are plain ints with no range checks here, so zero or negative values
        /// are stored as given.
        /// </summary>
        public int streamTransmitExpiration = 5;
        public QueuedAudioStreamInteruptAction queuedAudioStreamInteruptAction = QueuedAudioStreamInteruptAction.RetryEntireStream;
        public int maxQueuedStreamsPerRadio = 10;
        public bool ruthlessPremption = true;
        public int maxSimultaneousTransmittingQueues = 10;
        public int emergencyQueueTimeout = 60;

        public AvigilonSettings avigilonSettings = new AvigilonSettings();
        public CallboxSettings callboxSettings = new CallboxSettings();

        public ProxySettings ProxySettings = new ProxySettings();
        public TransmitIO TransmitIO = new TransmitIO();

        public DBSettings HistoryLogging = new DBSettings();

        public int ButtonDebounceTimeMs = 500;

        /// <summary>
        /// DispatchUsers starts with the single entry "Default", so a fresh object never has an
        /// empty list.
        /// </summary>
        public string[] DispatchUsers = new string[] { "Default" };
        public List<int> EmergencyNotifications = new List<int>();
        public string PaletteName = "Default";
    }

    /// <summary>
    /// Starts disabled with an empty ComPort; InvertSignal is a separate flag from Enabled.
    /// </summary>
    [Serializable]
    public class TransmitIO
    {
        public bool Enabled = false;
        public bool InvertSignal = false;
        public string ComPort = "";
    }

    /// <summary>
    /// Used by GeneralSettings.HistoryLogging; starts disabled with an empty Path.
    /// </summary>
    [Serializable]
    public class DBSettings
    {
        public bool Enabled = false;
        public string Path = "";
    }

    /// <summary>
    /// Has no fields; only an empty constructor.
    /// </summary>
    [Serializable]
    public class LayoutSettings
    {
        public LayoutSettings()
        { }
    }

    /// <summary>
    /// A position plus a longitude width and a latitude height; all four start at 0.
    /// </summary>
    [Serializable]
    public class LatLngRegion
    {
        public double Lat = 0.0;
        public double Lng = 0.0;
        public double LngWidth = 0.0;
        public double LatHeight = 0.0;

        public LatLngRegion()
        {
        }

        /// <summary>
        /// Arguments go lat, lng, then width before height, so new LatLngRegion(10, 20, 5, 3) gives
        /// LngWidth 5 and LatHeight 3.
        /// </summary>
        public LatLngRegion(double lat, double lng, double lngWidth, double latHeight)
        {
            Lat = lat;
            Lng = lng;
            LngWidth = lngWidth;
            LatHeight = latHeight;
        }
    }

    /// <summary>
    /// Each CustomAction flag pairs with an action id; ids start at 0, which none of the four
    /// actions seeded by ActionsSettings uses, so GetActionControlSettingsById(0) on the default
    /// list returns null.
    /// </summary>
    [Serializable]
    public class SubscriberPanelSettings
    {
        public bool PTTCustomAction = false;
        public uint PTTActionId = 0;
        public bool RadioCheckCustomAction = false;
        public uint RadioCheckActionId = 0;
        public bool GpsUpdateCustomAction = false;
        public uint GpsUpdateActionId = 0;

        public int userAvailabilityTimeout = 30; //In seconds

        public bool showGPSLocate = true;
        public bool showGPSTrigger = true;
        public bool showShowOnMap = true;
        public bool showRadioCheck = true;
        public bool showCallAlert = true;
        public bool showRemoteMonitor = true;
        public bool showRemoteEnable = true;
        public bool showRemoteDisable = true;
        public bool showAllGroup = true;
        public bool showPTT = true;
    }

    /// <summary>
    /// PTTCustomAction and PTTActionId follow the same pairing as in SubscriberPanelSettings, and
    /// all three call-type filters start true.
    /// </summary>
    [Serializable]
    public class MissedCallPanelSettings
    {        
        public bool PTTCustomAction = false;
        public uint PTTActionId = 0;
        public bool AutomaticallyRemoveMissedCalls = true;
        public bool AllowAnalogCalls = true;
        public bool AllowDigitalPrivateCalls = true;
        public bool AllowDigitalGroupCalls = true;
        public MissedCallSortOrder SortOrder;
    }

    /// <summary>
    /// Connection defaults point at the loopback address on port 8443 with an empty password.
    /// </summary>
    [Serializable]
    public class AvigilonSettings
    {
        public string ServerUrl = "127.0.0.1";
        public int Port = 8443;
        public string Username = "administrator";        
        public string Password = "";
    }

    /// <summary>
    /// IgnoreCallTime and IgnoreShortCalls are stored independently; Callboxes starts as an empty
    /// array rather than null.
    /// </summary>
    [Serializable]
    public class CallboxSettings
    {
        public CallboxSettings()
        { }

        public bool IgnoreShortCalls = false;
        public int IgnoreCallTime = 0; // secs
        public bool ShowOnNewMap;
        public bool ShowOnGpsTabPages;
        public Callbox[] Callboxes = new Callbox[] { };
    }

    /// <summary>
    /// Links a radio id to a location and an alarm name and note; Location is allocated so its
    /// coordinates can be set directly.
    /// </summary>
    [Serializable]
    public class Callbox
    {
        public Callbox()
        { }

        public uint RadioId = 0;
        public CallboxLocation Location = new CallboxLocation();

        public string AvigilonAlarmName = "";
        public string AvigilonAlarmNote = "";
    }

    /// <summary>
    /// Lat and Lon are float, unlike the double coordinates in LatLngRegion, and Zoom starts at 0.
    /// </summary>
    [Serializable]
    public class CallboxLocation
    {
        public float Lat = 0.0f;
        public float Lon = 0.0f;
        public double Zoom;
    }

    /// <summary>
    /// MaxHistoryItems starts at 50 and columns as an empty array.
    /// </summary>
    [Serializable]
    public class HistoryPanelSettings
    {
        public HistoryPanelSettings()
        {
        }

        public int MaxHistoryItems = 50;
        public HistoryPanelColumn[] columns = new HistoryPanelColumn[] { };
    }

    /// <summary>
    /// A fresh column is visible, with width 20 and an empty name.
    /// </summary>
    [Serializable]
    public class HistoryPanelColumn
    {
        public HistoryPanelColumn()
        { }

        public string Name = "";
        public int Width = 20;
        public bool Visible = true;
    }

    /// <summary>
    /// Identifies a button by vid, pid, ver and buttonName; ActionId is a uint like
    /// ActionControlSettings.UID, the key GetActionControlSettingsById matches, and starts at 0.
    /// </summary>
    [Serializable]
    public class USBHidButtonConfig
    {
        public int vid = 0;
        public int pid = 0;
        public int ver = 0;
        public string buttonName = "";
        public uint ActionId = 0;
    }

    /// <summary>
    /// Forms a tree through ChildButtons, which starts as an empty array so a fresh leaf has no
    /// null children list; Color starts as default(Color), which equals Color.Empty.
    /// </summary>
    [Serializable]
    public class ToolbarButtonConfig
    {
        public Color Color;
        public uint ActionId = 0;
        public bool IsButtonGroup = false;
        public string Name = "";

        public ToolbarButtonConfig[] ChildButtons = new ToolbarButtonConfig[] { };
    }

    [Serializable]
    public class GatewayConnectionSettings
    {
        public int transmitDelay;
        public string address = "0.0.0.0";
        public string secondaryAddress = "0.0.0.0";
        public string password = "";
        public SharedProperties properties = new SharedProperties();

        public GatewayConnectionSettings()
        {
        }

        /// <summary>
        /// Stores the given SharedProperties reference itself, not a copy, so gateways built from
        /// one object share it and a change through one is seen by all.
        /// </summary>
        public GatewayConnectionSettings(string addr, string secondaryAddr, string pass, SharedProperties properties, int transmitDelay)
        {
            address = addr;
            secondaryAddress = secondaryAddr;
            password = pass;
            this.properties = properties;
            this.transmitDelay = transmitDelay;
        }
    }

    [Serializable]
    public class SharedProperties
    {
        //settings that can be changed across multiple instances
        public bool radioMute = false;
        public int radioVolume = 100;
        public bool allowTexts = true;
        public bool allowRecording = true;
    }

    /// <summary>
    /// gatewayReferences has no initializer and starts null, while both page-type blocks are
    /// allocated whichever pageType is set.
    /// </summary>
    [Serializable]
    public class TabPageSettings
    {
        public TabPageType pageType;
        public string name = "";
        public List<GatewayReferenceSettings> gatewayReferences;
        public GPSTabPageSettings gpsTabSettings = new GPSTabPageSettings();
        public GridPageSettings gridPageSettings = new GridPageSettings();
    }

    /// <summary>
    /// Both contact fields start as string.Empty; flashMissedCalls starts true.
    /// </summary>
    [Serializable]
    public class GridPageSettings
    {
        public string contactGroup = string.Empty;
        public string contactSortMode = string.Empty;
        public bool flashMissedCalls = true;
    }

    /// <summary>
    /// startingPresetName starts null, while both available lists start empty.
    /// </summary>
    [Serializable]
    public class GPSTabPageSettings
    {
        public string startingPresetName;
        public MapType startingMapType;
        public List<string> availablePresetNames = new List<string>();
        public List<MapType> availableMapTypes = new List<MapType>();
    }

    /// <summary>
    /// radioController has no initializer and starts null, unlike most nested settings here.
    /// </summary>
    [Serializable]
    public class GatewayReferenceSettings
    {
        public int gatewayIndex;
        public int X, Y, Width, Height;
        public RadioControllerSettings radioController;
    }
    
    /// <summary>
    /// Display flags mix true and false defaults; every color field starts as Color.Empty, whose
    /// IsEmpty is true, so an unset color can be told apart from any chosen color, black included.
    /// </summary>
    [Serializable]
    public class RadioControllerSettings
    {
        public bool Selected = false;
        public bool ShowRadioDisplay = false;
        public bool ShowRadioMenuButtons = false;
        public bool ShowCallStatus = true;
        public bool ShowP1 = false;
        public bool ShowP2 = false;
        public bool ShowP3 = false;
        public bool ShowP4 = false;
        public bool ShowRSSI = true;
        public bool ShowChannel = true;
        public bool EnableChannel = true;
        public bool ShowPTT = true;
        public uint PTTSelectedUserId = 0x00FFFFFF;
        public int ShowHistoryItems;
        public bool ShowRadioStateIcons = true;
        public Color Color = Color.Empty;
        public Color DisplayBorderColor = Color.Empty;
        public Color BackgroundColor = Color.Empty;
        public Color HeaderFooterBackgroundColor = Color.Empty;
        public Color DisplayBackgroundColor = Color.Empty;
        public Color DisplayRecentHistoryTextColor = Color.Empty;
        public Color HeaderFooterPTTTextColor = Color.Empty;
        public Color ButtonTimeTextColor = Color.Empty;
        public Color ButtonPressColor = Color.Empty;
        public Color ButtonColor = Color.Empty;
        public Color ButtonHoverColor = Color.Empty;
        public Color PTTTransmitColor = Color.Empty;
        public Color PTTPressColor = Color.Empty;
        public bool EnableMute = true;
        public RadioControllerTitleOption TitleOption;
        public bool AllowPatch = false;
        public bool ShowIsolateButton = false;
        public int MinVolume = 0;
    }

    /// <summary>
    /// The constructor sets every string to empty rather than null, SSL off and port 587.
    /// </summary>
    [Serializable]
    public class SMTPClientSettings
    {
        public string senderEmailAddress;
        public string username;
        public string password;
        public bool enableSSL;
        public int port;
        public string mailServer;

        public SMTPClientSettings()
        {
            senderEmailAddress = "";
            username = "";
            password = "";
            mailServer = "";
            enableSSL = false;
            port = 587;
        }
    }

    /// <summary>
    /// The constructor allocates both members, so a new object has an empty group list and blank
    /// SMTP settings.
    /// </summary>
    [Serializable]
    public class ContactSettings
    {
        public SMTPClientSettings smtpClientSettings;
        public List<ContactGroup> contactGroups;

        public ContactSettings()
        {
            contactGroups    = new List<ContactGroup>();
            smtpClientSettings = new SMTPClientSettings();
        }
    }

    [Serializable]
    public class ContactGroup
    {
        public int contactGroupUID;
        public string groupName;
        public List<SettingsContact> contacts;

        /// <summary>
        /// Chains to the two-argument constructor with uid -1 and an empty name, so contacts is
        /// allocated on both paths.
        /// </summary>
        public ContactGroup() : this(-1, "") { }

        public ContactGroup(int uid, string groupName)
        {
            this.groupName = groupName;
            this.contactGroupUID = uid;
            this.contacts = new List<SettingsContact>();
        }

        public override string ToString()
        {
            return groupName;
        }
    }

    /// <summary>
    /// Defaults to an email contact with an Unknown carrier and all strings empty.
    /// </summary>
    [Serializable]
    public class SettingsContact
    {
        public ContactType contactType;
        public string emailAddress;
        public string phoneNumber;
        public string customSMS;
        public MobileCarrier carrier;

        public SettingsContact()
        {
            contactType = ContactType.Email;
            emailAddress = "";
            phoneNumber = "";
            customSMS = "";
            carrier = MobileCarrier.Unknown;
        }

        /// <summary>
        /// Email returns emailAddress as is; Mobile with an Unknown carrier joins phoneNumber and
        /// customSMS with "@", so phone "X" and customSMS "Y" give "X@Y"; Mobile with a known
        /// carrier hands both to MobileContactCreator and returns its ContactAddress.
        /// </summary>
        public string GetContactAddress()
        {
            switch (contactType)
            {
                case ContactType.Mobile:
                    if (carrier == MobileCarrier.Unknown)
                    {
                        return phoneNumber + "@" + customSMS;
                    }
                    else
                    {
                        Contact mc = MobileContactCreator.CreateContactFrom(phoneNumber, carrier);
                        return mc.ContactAddress;
                    }
                case ContactType.Email:
                    return emailAddress;
            }

            // Reached for any ContactType other than Mobile or Email, so adding a new contact type
            // requires a case here.
            throw new ArgumentException("Unhandled contact type.");
        }
    }

    [Serializable]
    public class ActionsSettings
    {
        public ActionControlSettings[] ActionList = new ActionControlSettings[] { };

        /// <summary>
        /// Seeds four example actions with UIDs 1 to 4 in order: audio to the default contact on
        /// the selected channel, all-call on all gateways, text to digital group 10 on all
        /// gateways, and emergency on all gateways. Every new ActionsSettings starts with these
        /// four.
        /// </summary>
        public ActionsSettings()
        {
            var actions = new List<ActionControlSettings>();

            // Example action: Send audio (PTT) on currently selected channel to
            // the default contact.
            var defaultAudioAction = new ActionControlSettings();
            defaultAudioAction.Name = "Call the default contact on the selected channel";
            defaultAudioAction.UID = 1;
            defaultAudioAction.Function = WizardControlFunction.AudioCall;
            defaultAudioAction.AudioSettings.AudioOptions.TransmitAfterDekey = false;
            defaultAudioAction.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.CurrentlySelected;
            defaultAudioAction.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.DefaultContact;
            actions.Add(defaultAudioAction);

            var allCallAction = new ActionControlSettings();
            allCallAction.Name = "All-Call on all channels";
            allCallAction.UID = 2;
            allCallAction.Function = WizardControlFunction.AudioCall;
            allCallAction.AudioSettings.AudioOptions.TransmitAfterDekey = false;
            allCallAction.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.All;
            allCallAction.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.StaticUser;
            // The all-call id comes from User.CreateAllCall and is cast to uint to fit
            // StaticUser.Id.
            allCallAction.AudioSettings.User.StaticUser.Id = (uint)User.CreateAllCall().id;
            allCallAction.AudioSettings.User.StaticUser.Type = UserTypeFileSettings.DigitalGroup;
            actions.Add(allCallAction);

            var sendTextAction = new ActionControlSettings();
            sendTextAction.Name = "Send Text to Group 10 on all channels";
            sendTextAction.UID = 3;
            sendTextAction.Function = WizardControlFunction.TextMessage;
            sendTextAction.TextSettings.TextOptions.TextFunction = WizardTextFunctionEnum.FreeFormText;
            sendTextAction.TextSettings.TextOptions.ConfirmBeforeSending = false;
            sendTextAction.TextSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.All;
            sendTextAction.TextSettings.User.SelectedUserMode = WizardSelectUserMode.StaticUser;
            // Id 10 matches the group named in this action's Name; the two are set separately, so
            // changing one does not change the other.
            sendTextAction.TextSettings.User.StaticUser.Id = 10;
            sendTextAction.TextSettings.User.StaticUser.Type = UserTypeFileSettings.DigitalGroup;
            actions.Add(sendTextAction);

            var sendEmergencyAction = new ActionControlSettings();
            sendEmergencyAction.Name = "Send Emergency on all channels";
            sendEmergencyAction.UID = 4;
            sendEmergencyAction.Function = WizardControlFunction.SendEmergency;
            sendEmergencyAction.EmergencySettings.RevertChannel = false;
            sendEmergencyAction.EmergencySettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.All;
            actions.Add(sendEmergencyAction);

            // The array built from the list replaces the empty array from the field initializer.
            ActionList = actions.ToArray();
        }

        /// <summary>
        /// Linear scan in array order returning the first record whose UID matches, so with
        /// duplicate UIDs later records are never returned; an empty list or no match gives null.
        /// </summary>
        public ActionControlSettings GetActionControlSettingsById(uint uid)
        {
            foreach (ActionControlSettings acs in ActionList)
            {
                if (acs.UID == uid)
                    return acs;
            }

            return null;
        }
    }

    /// <summary>
    /// Starts in SystemDefault mode; the custom address, user and password stay empty strings until
    /// set.
    /// </summary>
    [Serializable]
    public class ProxySettings
    {
        public ProxyMode ProxyMode = ProxyMode.SystemDefault;
        public string CustomProxyAddress = "";
        public string CustomProxyUser = "";
        public string CustomProxyPass = "";
    }

    //The sole purpose of this class is to provide labels for the enum values
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class UnitsAbberviation : Attribute
    {
        /// <summary>
        /// AttributeUsage allows this attribute on any target and more than once per target; the
        /// constructor only stores the given text here.
        /// </summary>
        public string Abberviation;

        public UnitsAbberviation(string abberviation)
        {
            Abberviation = abberviation;
        }
    }

    //The sole purpose of this class is to provide labels for the enum values
    public class PerHourAbberviation : Attribute
    {
        /// <summary>
        /// Has no AttributeUsage, so the defaults apply: any target, but only one instance per
        /// target, unlike UnitsAbberviation.
        /// </summary>
        public string Abberviation;

        public PerHourAbberviation(string abberviation)
        {
            Abberviation = abberviation;
        }
    }

    /// <summary>
    /// Its own settings file; the base constructor takes the path first, then placemarkers is set
    /// to an empty list.
    /// </summary>
    public class DynamicGPSFileSettings : FileSettingsSerializer
    {
        public List<PlacemarkerData> placemarkers;

        public DynamicGPSFileSettings(string path) : base(path)
        {
            this.placemarkers = new List<PlacemarkerData>();
        }
    }

    [Serializable]
    public class GlobalGeoFenceData : GeoFenceData
    {
        /// <summary>
        /// Passes GLOBAL_FENCE_NAME and white to the base constructor, so every instance starts
        /// with that name and color.
        /// </summary>
        public GlobalGeoFenceData() : base(GLOBAL_FENCE_NAME, System.Drawing.Color.White)
        {
        }

        /// <summary>
        /// Returns a new instance from the parameterless constructor, not a field-by-field copy, so
        /// changes made to this object after construction do not carry over.
        /// </summary>
        public object Clone()
        {
            return new GlobalGeoFenceData();
        }

        /// <summary>
        /// A get-only property that returns the same literal on each read.
        /// </summary>
        public static string GLOBAL_FENCE_NAME
        {
            get
            {
                return "<Everywhere>";
            }
        }
    }
}
