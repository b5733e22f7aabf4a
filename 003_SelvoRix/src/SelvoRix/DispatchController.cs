using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DBManagerLib;
using DispatchCore;
using DispatchCore.UserManager;
using FileLogLib;
using GPSHandler;
using Shared;
using TMSBackend;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// The console's controller: the subscribers, the gateway connections that reach them, calls,
    /// missed calls, warnings, the licence and the GPS tracking.
    /// </summary>
    public class DispatchController : IClientManagerReadOnlyInterface, IDisposable
    {
        private static readonly BrandingOptions brandingOptions = new BrandingOptions();

        /// <summary>
        /// How long a locate request waits for the radio's answer.
        /// </summary>
        private static readonly TimeSpan LocateTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// How often a gateway that the licence allows and that is not connected is tried again.
        /// </summary>
        private static readonly TimeSpan ReconnectInterval = TimeSpan.FromSeconds(5);

        private readonly DispatchFileSettings fileSettings;
        private readonly UserHash<SharedClientProperties> clientsOfUsers = new UserHash<SharedClientProperties>();
        private DispatchLicenseSettings license;
        private SharedClientProperties[] callClients = new SharedClientProperties[0];
        private readonly RadioQueueManager radioQueueManager = new RadioQueueManager();
        private readonly TurboVUiAudioLib.TurboVUiRecorder microphone = new TurboVUiAudioLib.TurboVUiRecorder(null);
        private readonly List<ClientAudioStream> callStreams = new List<ClientAudioStream>();
        private bool callTransmitsAfterDekey;
        private readonly AsyncAudioWriterManager audioWriter = new AsyncAudioWriterManager();
        private readonly Dictionary<AudioID, AudioHistoryEventV2> heardCalls = new Dictionary<AudioID, AudioHistoryEventV2>();
        private readonly Dictionary<TextMessageUniqueKey, PendingTextInfo> pendingTexts = new Dictionary<TextMessageUniqueKey, PendingTextInfo>();
        private DBManager historyDatabase;
        private User selectedUser;
        private IGPSControl gpsController;
        private readonly EmergencyQueue emergencyQueue = new EmergencyQueue();
        private readonly GatewaySubscriberList gatewaySubscriberList = new GatewaySubscriberList(true);
        private readonly List<ClientHolder> clientHolders = new List<ClientHolder>();
        private readonly Timer reconnectTimer;
        private readonly CallboxManager callboxManager;
        private string mailServerSettings;

        public event OnSelectedUserChangedDel OnSelectedUserChanged;
        public event OnDispatchHistoryEventV2Del OnDispatchHistoryEventV2;
        public event OnClientListAddClientDel OnClientListAddClient;
        public event OnClientListRemoveClientDel OnClientListRemoveClient;

        /// <summary>
        /// A gateway connection came (its login was answered) or went, or its subscriber list arrived.
        /// </summary>
        public event System.Action<TurboVUi_Gateway_Client> OnClientConnectionChanged;

        /// <summary>
        /// A subscriber's emergency, and its alert cleared.
        /// </summary>
        public event OnEmergencyReceiveDel OnEmergencyReceive;
        public event System.Action<UserAlert> OnEmergencyCleared;

        public DispatchController(DispatchFileSettings fileSettings, DispatchLicenseSettings license)
        {
            this.fileSettings = fileSettings;
            this.license = license;
            DispatchUserList = new DispatchSubscriberList(gatewaySubscriberList);
            MissedCallManager = new MissedCallManager();
            SystemWarningList = new SystemWarningList();
            GPSImmediateLocationRequester = new GPSImmediateLocationRequester();
            GPSLicenseManager = new GPSLicenseManager(license, fileSettings.gpsSettings);
            emergencyQueue.EmergencyQueueTimeout = fileSettings.settings.emergencyQueueTimeout;
            // Before the connections, so that it hears each of them.
            PatchManager = new PatchManager(this);
            MailManager = new AlertMailManager(this, new NullEmailClient(), fileSettings.ContactSettings);
            MailManager.OnFailedToSendMail += (message, e) => SystemWarningList.SetWarning(SystemWarningType.FailedToSendAlertMail, message);
            ConnectMailServer();
            callboxManager = new CallboxManager(new Avigilon(fileSettings.settings.avigilonSettings));
            TelemetryManager = new TelemetryManager(RunTelemetryTrigger);
            ConfigureTelemetry();
            GPSData.OnGPSAddData += GPSData_OnGPSAddData;
            ARSData.OnARSAddData += ARSData_OnARSAddData;
            reconnectTimer = new Timer(state => ReconnectGateways(), null, ReconnectInterval, ReconnectInterval);
            // A history folder that is not made yet holds no texts.
            if (HistoryLoggingEnabled && Directory.Exists(DBHistoryPath))
            {
                new TMSHistoryPopulator(HistoryDatabase, TMSHistory, DispatchUserList).PopulateTMSHistory();
            }
            microphone.OnRecordData += data =>
            {
                lock (callStreams)
                {
                    callStreams.ForEach(stream => stream.Write(data, true));
                }
            };
            ConnectGateways();
        }

        /// <summary>
        /// The folder of the data that all users of the machine share; it is made when missing.
        /// </summary>
        public static string GetAllUsersAppDataDir()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), brandingOptions.AppDataDir, "ObleRo Dispatch");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The recording of a call: a WAV file named after its audio id in the history's folder of
        /// the day of the call.
        /// </summary>
        public static string GetDBPathFromAudioEvent(DBManager manager, AudioHistoryEventV2 audioEvent)
        {
            return GetAudioFile(manager.RootPath, audioEvent);
        }

        private static string GetAudioFile(string historyPath, AudioHistoryEventV2 audioEvent)
        {
            return Path.Combine(DBManager.GetDayDirectory(audioEvent.timestamp, historyPath), audioEvent.audio_id + ".wav");
        }

        /// <summary>
        /// The call's recording in this console's history.
        /// </summary>
        public string GetAudioFile(AudioHistoryEventV2 audioEvent)
        {
            return GetAudioFile(DBHistoryPath, audioEvent);
        }

        public DispatchSubscriberList DispatchUserList { get; private set; }

        public MissedCallManager MissedCallManager { get; private set; }

        /// <summary>
        /// The gateways' patches.
        /// </summary>
        public PatchManager PatchManager { get; private set; }

        public SystemWarningList SystemWarningList { get; private set; }

        /// <summary>
        /// Mails the contact groups of the settings on emergencies and fence conditions, through
        /// the SMTP server of the contact settings.
        /// </summary>
        public AlertMailManager MailManager { get; private set; }

        /// <summary>
        /// The telemetry devices of the settings and their triggers.
        /// </summary>
        public TelemetryManager TelemetryManager { get; private set; }

        /// <summary>
        /// Opens the telemetry devices that the settings name now, and sets up their triggers;
        /// without the licence's telemetry option none is open and no trigger runs.
        /// </summary>
        public void ConfigureTelemetry()
        {
            if (license.TelemetryOption)
                TelemetryManager.Configure(fileSettings.telemetrySettings, fileSettings.TelemetryTriggerFileSettings);
            else
                TelemetryManager.Configure(new TelemetryFileSettings(), new TelemetryTriggerFileSettings());
        }

        /// <summary>
        /// A telemetry trigger runs its action as a button would: pressed, and let go after the
        /// trigger's duration when the action has both.
        /// </summary>
        private void RunTelemetryTrigger(TelemetryTriggerConfig trigger)
        {
            FileLog.Debug("Telemetry trigger " + trigger.FriendlyName + " runs action " + trigger.ActionId);
            Shared.UIHandler.Instance.BeginInvoke(() =>
            {
                try
                {
                    ActionActivator action = GetAction(trigger.ActionId);
                    if (action.ImplementsMouseDown)
                    {
                        action.MouseDown(PTTSource.Other);
                        if (action.ImplementsMouseUp)
                            System.Threading.Tasks.Task.Delay(Math.Max(0, trigger.actionDurationMs)).ContinueWith(delay => Shared.UIHandler.Instance.BeginInvoke(action.MouseUp));
                    }
                    else if (action.ImplementsMouseUp)
                    {
                        action.MouseUp();
                    }
                }
                catch (Exception e)
                {
                    FileLog.Error("Telemetry trigger " + trigger.FriendlyName + ": " + e.Message);
                }
            });
        }

        /// <summary>
        /// The contact groups that an emergency is mailed to.
        /// </summary>
        public List<int> EmergencyNotificationIds
        {
            get { return fileSettings.settings.EmergencyNotifications; }
        }

        /// <summary>
        /// Connects the alert mail to the SMTP server of the contact settings when they have
        /// changed, away from the caller's thread; with no server named, alerts go nowhere. A
        /// server that cannot be reached stands as a system warning.
        /// </summary>
        public void ConnectMailServer()
        {
            SMTPClientSettings smtp = fileSettings.ContactSettings.smtpClientSettings;
            string settings = CustomSerializer.FileSettingsSerializer.ToXml(smtp).ToString();
            if (settings == mailServerSettings)
            {
                return;
            }
            mailServerSettings = settings;
            if (string.IsNullOrEmpty(smtp.mailServer))
            {
                MailManager.MailClient = new NullEmailClient();
                return;
            }
            string sender = smtp.senderEmailAddress, server = smtp.mailServer, username = smtp.username, password = smtp.password;
            int port = smtp.port;
            bool enableSSL = smtp.enableSSL;
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    MailManager.MailClient = new AlertMailkitClient(sender, server, port, username, password, enableSSL);
                    SystemWarningList.Clear(SystemWarningType.FailedToSendAlertMail);
                }
                catch (Exception e)
                {
                    FileLog.Error("Could not connect to the mail server " + server + ": " + e);
                    SystemWarningList.SetWarning(SystemWarningType.FailedToSendAlertMail, "Could not connect to the mail server " + server + ": " + e.Message);
                }
            });
        }

        /// <summary>
        /// The GPS tracking; the geofence conditions of the one that is set come through
        /// OnGeofenceConditionMet and OnGeofenceConditionFinished. The one it replaces ends.
        /// </summary>
        public IGPSControl GPSController
        {
            get { return gpsController; }
            set
            {
                if (gpsController != null)
                {
                    gpsController.OnGeofenceConditionMet -= GPSController_OnGeofenceConditionMet;
                    gpsController.OnGeofenceConditionFinished -= GPSController_OnGeofenceConditionFinished;
                    if (gpsController != value)
                        (gpsController as IDisposable)?.Dispose();
                }
                gpsController = value;
                if (gpsController != null)
                {
                    gpsController.OnGeofenceConditionMet += GPSController_OnGeofenceConditionMet;
                    gpsController.OnGeofenceConditionFinished += GPSController_OnGeofenceConditionFinished;
                }
            }
        }

        public event ConditionMet OnGeofenceConditionMet;
        public event ConditionFinished OnGeofenceConditionFinished;

        private void GPSController_OnGeofenceConditionMet(FenceConditionState state)
        {
            OnGeofenceConditionMet?.Invoke(state);
        }

        private void GPSController_OnGeofenceConditionFinished(FenceConditionState state)
        {
            OnGeofenceConditionFinished?.Invoke(state);
        }

        /// <summary>
        /// Gives the GPS tracking the last known place of each subscriber that the GPS licence
        /// covers, as not current, so that a new GPS control starts from there.
        /// </summary>
        public void UpdateAllLicensedGpsUsers()
        {
            foreach (DispatchSubscriberStatus status in DispatchUserList.GetAllUserStatuses())
            {
                if (GPSLicenseManager.IsUserLicensed(status.User))
                {
                    GPSController.UpdateUserLocation(status.User, status.LastUpdated, status.Latitude, status.Longitude, status.Speed, false);
                }
            }
        }

        public bool HistoryLoggingEnabled
        {
            get { return fileSettings.settings.HistoryLogging.Enabled; }
        }

        /// <summary>
        /// The locate request that GPSImmediateLocate starts.
        /// </summary>
        public GPSImmediateLocationRequester GPSImmediateLocationRequester { get; private set; }

        public GPSLicenseManager GPSLicenseManager { get; private set; }

        /// <summary>
        /// The folder of the history database, as the settings name it.
        /// </summary>
        public string DBHistoryPath
        {
            get { return fileSettings.settings.HistoryLogging.Path; }
        }

        /// <summary>
        /// The subscriber the dispatcher works with; changing it tells the listeners, with the
        /// connection that reaches the subscriber.
        /// </summary>
        public User SelectedUser
        {
            get { return selectedUser; }
            set
            {
                selectedUser = value;
                OnSelectedUserChanged?.Invoke(value, value == null ? null : GetClientFromUser(value));
            }
        }

        public DispatchLicenseSettings GetLicense()
        {
            return license;
        }

        public void SetLicense(DispatchLicenseSettings license)
        {
            this.license = license;
            GPSLicenseManager = new GPSLicenseManager(license, fileSettings.gpsSettings);
            ConnectGateways();
            ConfigureTelemetry();
        }

        /// <summary>
        /// The gateway connection on which the user was last heard, or null when none is known.
        /// </summary>
        public SharedClientProperties GetClientFromUser(User user)
        {
            lock (clientsOfUsers)
            {
                return clientsOfUsers[user];
            }
        }

        public void BeginCall(PTTSource pttSource, SharedClientProperties client, User user)
        {
            BeginCall(pttSource, new[] { client }, user, false, true, null);
        }

        /// <summary>
        /// Talks to the user through the connections until EndCall: a stream in each connection's
        /// transmit queue takes the audio before the voice, then the microphone's. It goes on the
        /// air when its connection keys up, or, after the dekey, as a whole.
        /// </summary>
        public void BeginCall(PTTSource pttSource, SharedClientProperties[] clients, User user, bool transmitAfterDekey, bool waitForFreeChannel, byte[] preAudioData)
        {
            EndCall();
            AudioID aid = new AudioID(user, DateTime.UtcNow);
            lock (callStreams)
            {
                callClients = clients;
                callTransmitsAfterDekey = transmitAfterDekey;
                foreach (SharedClientProperties client in clients)
                {
                    RadioAudioQueue queue = radioQueueManager.GetQueue(client.client);
                    ClientAudioStream stream = queue.CreateAudioStream(aid, user, 0, waitForFreeChannel, false);
                    if (stream == null)
                    {
                        continue;
                    }
                    if (preAudioData != null)
                    {
                        stream.Write(preAudioData, false);
                    }
                    callStreams.Add(stream);
                    if (!transmitAfterDekey)
                    {
                        queue.StartNextStream();
                    }
                }
            }
            microphone.Start(aid);
        }

        /// <summary>
        /// Ends the call's audio. A stream that never went on the air leaves its queue, unless it
        /// was to go after the dekey, which it does now.
        /// </summary>
        public void EndCall()
        {
            microphone.Stop();
            lock (callStreams)
            {
                callStreams.ForEach(stream => stream.End());
                if (callStreams.Count > 0)
                {
                    // The call's streams share one audio id.
                    AudioID aid = callStreams[0].AudioID;
                    foreach (SharedClientProperties client in callClients)
                    {
                        RadioAudioQueue queue = radioQueueManager.GetQueue(client.client);
                        if (callTransmitsAfterDekey)
                        {
                            queue.StartNextStream();
                        }
                        else
                        {
                            queue.RemoveAudioStream(aid);
                        }
                    }
                }
                callStreams.Clear();
                callClients = new SharedClientProperties[0];
            }
        }

        /// <summary>
        /// A call heard from a subscriber: its button shows it while it lasts, and with history
        /// logging on its samples go to its recording.
        /// </summary>
        private void client_OnAudioStart(TurboVUi_Gateway_Client client, AudioID aid, User from, User to)
        {
            AudioHistoryEventV2 audioEvent = new AudioHistoryEventV2
            {
                timestamp = DateTime.UtcNow,
                user = from,
                toUser = to,
                // A private call to this console asks the dispatcher to talk.
                audio_dir = to.IsLocal ? AUDIOEVENT_DIR.request : to.isGroup ? AUDIOEVENT_DIR.RX_GROUP : AUDIOEVENT_DIR.RX_PRIVATE,
                audio_id = aid,
                gatewayName = client.GatewayName,
                gatewayIPAddress = client.Host?.ToString()
            };
            lock (heardCalls)
            {
                heardCalls[aid] = audioEvent;
            }
            SetStatus(from, status => status.IsReceiving = true);
            // A call from a callbox of the settings raises its alarm.
            CallboxSettings callboxSettings = fileSettings.settings.callboxSettings;
            callboxManager.Callboxes = callboxSettings.Callboxes;
            callboxManager.IgnoreCallTime = TimeSpan.FromSeconds(callboxSettings.IgnoreShortCalls ? callboxSettings.IgnoreCallTime : 0);
            callboxManager.StartAudioEvent(client, audioEvent);
            if (HistoryLoggingEnabled)
            {
                audioWriter.BeginAudioStream(GetAudioFile(audioEvent), aid);
            }
        }

        private void client_OnAudioData(TurboVUi_Gateway_Client client, AudioID aid, ushort index, byte[] data)
        {
            if (HistoryLoggingEnabled)
            {
                audioWriter.WriteAudioStream(aid, index, data);
            }
        }

        /// <summary>
        /// The end of a heard call: it goes into the history, and a call to this console that no
        /// dispatcher answered into the missed calls.
        /// </summary>
        private void client_OnAudioEnd(TurboVUi_Gateway_Client client, AudioID aid)
        {
            AudioHistoryEventV2 audioEvent;
            lock (heardCalls)
            {
                if (!heardCalls.TryGetValue(aid, out audioEvent))
                {
                    return;
                }
                heardCalls.Remove(aid);
            }
            audioEvent.event_elaps = DateTime.UtcNow - audioEvent.timestamp;
            SetStatus(audioEvent.user, status => status.IsReceiving = false);
            callboxManager.EndAudioEvent(client, audioEvent);
            if (HistoryLoggingEnabled)
            {
                audioWriter.EndAudioStream(aid);
            }
            RecordHistory(client, audioEvent);
            if (audioEvent.audio_dir == AUDIOEVENT_DIR.request)
            {
                MissedCallManager.AddMissedCall(new DigitalMissedCall(audioEvent.user, audioEvent));
            }
        }

        /// <summary>
        /// A subscriber's call alert: its status shows it, and it goes into the history.
        /// </summary>
        private void client_OnCallAlert(TurboVUi_Gateway_Client client, User from)
        {
            SetStatus(from, status => status.HasCallAlert = true);
            RecordHistory(client, new CallAlertHistoryEventV2 { timestamp = DateTime.UtcNow, user = from, toUser = ConsoleUser, gatewayName = client.GatewayName });
        }

        /// <summary>
        /// The positions and presences that the gateways reported, for Help > Test Data.
        /// </summary>
        public GPSDataController GPSData { get; private set; } = new GPSDataController();

        public ARSDataController ARSData { get; private set; } = new ARSDataController();

        /// <summary>
        /// A radio's position: its status, the GPS tracking when the licence counts the radio, and
        /// the history.
        /// </summary>
        private void GPSData_OnGPSAddData(GPSDataMsg msg)
        {
            SetStatus(msg.user, status =>
            {
                status.LastUpdated = msg.time;
                status.Latitude = msg.lat;
                status.Longitude = msg.lon;
                status.Speed = msg.speed;
            });
            if (GPSController != null && GPSLicenseManager.IsUserLicensed(msg.user))
            {
                GPSController.UpdateUserLocation(msg.user, msg.time, msg.lat, msg.lon, msg.speed, true);
            }
            GPSHistoryEventV2 position = new GPSHistoryEventV2(msg.time, msg.user, 0, 0, msg.lat, msg.lon, msg.speed);
            // The answer of a locate request, when one waits for this radio.
            GPSImmediateLocationRequester.SetResponse(position);
            RecordHistory(null, position);
        }

        /// <summary>
        /// A radio that registers is available; one that leaves is not.
        /// </summary>
        private void ARSData_OnARSAddData(ARSDataMsg msg)
        {
            SetStatus(msg.user, status => status.IsAvailable = msg.present);
        }

        private readonly List<UserAlert> alerts = new List<UserAlert>();

        /// <summary>
        /// The emergencies that no dispatcher has cleared.
        /// </summary>
        public UserAlert[] Alerts
        {
            get { lock (alerts) return alerts.ToArray(); }
        }

        /// <summary>
        /// A subscriber's emergency: an alert until a dispatcher clears it, its status, and the
        /// history.
        /// </summary>
        private void client_OnEmergencyReceive(TurboVUi_Gateway_Client client, User user)
        {
            lock (alerts)
            {
                alerts.Add(new UserAlert(user, UserAlertType.Emergency, client));
            }
            SetStatus(user, status => status.HasEmergency = true);
            RecordHistory(client, new EmergencyHistoryEventV2 { timestamp = DateTime.UtcNow, user = user, gatewayName = client.GatewayName });
            OnEmergencyReceive?.Invoke(client, user);
        }

        /// <summary>
        /// Clears the alert, and does to the radio what the settings say clearing does.
        /// </summary>
        public void ClearEmergency(UserAlert alert)
        {
            lock (alerts)
            {
                if (!alerts.Remove(alert))
                {
                    return;
                }
            }
            SetStatus(alert.User, status => status.HasEmergency = false);
            EmergencyRemovedAction action = fileSettings.settings.emergencyClearedAction == EmergencyClearedOpt.RebootRadio ? new RebootEmergencyRemovedAction()
                : fileSettings.settings.emergencyClearedAction == EmergencyClearedOpt.BackAndP4 ? new BackP4EmergencyRemovedAction()
                : (EmergencyRemovedAction)new MockEmergencyRemovedAction();
            action.PerformEmergencyRemoved(alert);
            OnEmergencyCleared?.Invoke(alert);
        }

        /// <summary>
        /// The answer to a radio check goes to the log.
        /// </summary>
        private void client_OnRadioCheckResponse(TurboVUi_Gateway_Client client, User user, bool answered)
        {
            FileLog.Debug("Radio check of " + user.name + " (" + user.id + "): " + (answered ? CHECK_RADIO_RESPONSE.SUCCESS : CHECK_RADIO_RESPONSE.FAIL));
        }

        /// <summary>
        /// An event into the history database when history logging is on, then to the listeners.
        /// </summary>
        private void RecordHistory(TurboVUi_Gateway_Client client, HistoryEventV2 historyEvent)
        {
            DBObject dbObject = HistoryLoggingEnabled ? HistoryDatabase.Insert(historyEvent.timestamp, historyEvent) : null;
            OnDispatchHistoryEventV2?.Invoke(client, historyEvent, dbObject);
        }


        /// <summary>
        /// The history database in the folder that the settings name now.
        /// </summary>
        private DBManager HistoryDatabase
        {
            get
            {
                lock (heardCalls)
                {
                    if (historyDatabase == null || historyDatabase.RootPath != DBHistoryPath)
                    {
                        historyDatabase?.Dispose();
                        historyDatabase = new ObleRoDBManager(DBHistoryPath, new SQLiteDBFileFactory());
                    }
                    return historyDatabase;
                }
            }
        }

        private void SetStatus(User user, System.Action<DispatchSubscriberStatus> change)
        {
            DispatchSubscriberStatus status = DispatchUserList.GetUserStatus(user);
            if (status != null)
            {
                change(status);
                DispatchUserList.StatusChanged(status);
            }
        }

        public void CallAlert(User user, SharedClientProperties[] clients)
        {
            foreach (SharedClientProperties client in clients)
            {
                client.client.SendCallAlert(user);
            }
        }

        public void RadioCheck(User user, SharedClientProperties[] clients)
        {
            foreach (SharedClientProperties client in clients)
            {
                client.client.SendRadioCheck(user);
            }
        }

        /// <summary>
        /// Sends the text; it stays pending in the text history until the gateway acknowledges it.
        /// </summary>
        public void SendTextMessage(User user, SharedClientProperties client, string text)
        {
            TextMessageImpl message = new TextMessageImpl(DispatchUserList, text, user, ConsoleUser, true);
            // The acknowledgement, which can come at once, waits until the text is pending.
            lock (pendingTexts)
            {
                ushort tmsId = client.client.SendTextMessage(user, text);
                pendingTexts[new TextMessageUniqueKey(client.client, tmsId)] = new PendingTextInfo(message, client.client, tmsId);
                TMSHistory.AddOrUpdate(new[] { new TextMessageWithStatus(message, TextMessageStatus.PENDING) });
            }
            RecordHistory(client.client, new TextHistoryEventV2 { timestamp = message.SentTimestamp, user = ConsoleUser, toUser = user, text = text, gatewayName = client.client.GatewayName });
        }

        private void client_OnTextMessageAck(TurboVUi_Gateway_Client client, ushort tmsId, bool delivered)
        {
            PendingTextInfo pending;
            lock (pendingTexts)
            {
                TextMessageUniqueKey key = new TextMessageUniqueKey(client, tmsId);
                if (!pendingTexts.TryGetValue(key, out pending))
                {
                    return;
                }
                pendingTexts.Remove(key);
            }
            TMSHistory.AddOrUpdate(new[] { new TextMessageWithStatus(pending.message, delivered ? TextMessageStatus.ACKNOWLEDGED : TextMessageStatus.FAILED) });
        }

        /// <summary>
        /// A text from a subscriber goes into the text history and the history database.
        /// </summary>
        private void client_OnTextMessage(TurboVUi_Gateway_Client client, User from, string text)
        {
            TextMessageImpl message = new TextMessageImpl(DispatchUserList, text, ConsoleUser, from, false);
            TMSHistory.AddOrUpdate(new[] { new TextMessageWithStatus(message, TextMessageStatus.RECEIVED) });
            RecordHistory(client, new TextHistoryEventV2 { timestamp = message.SentTimestamp, user = from, toUser = ConsoleUser, text = text, gatewayName = client.GatewayName });
        }

        /// <summary>
        /// The texts of the console, sent and received; at the start, those of the last 30 days
        /// that the history database holds.
        /// </summary>
        public TMSHistory TMSHistory { get; private set; } = new TMSHistory();

        /// <summary>
        /// This console, as the one that texts and calls go to and come from.
        /// </summary>
        private static User ConsoleUser
        {
            get { return new User(0, Environment.MachineName) { IsLocal = true }; }
        }

        public void SendTextMessage(User user, SharedClientProperties[] clients, string text)
        {
            foreach (SharedClientProperties client in clients)
            {
                SendTextMessage(user, client, text);
            }
        }

        /// <summary>
        /// Raises emergency on each connection once its line is free (EmergencyQueue).
        /// </summary>
        public void EnterEmergency(SharedClientProperties[] clients)
        {
            foreach (SharedClientProperties client in clients)
            {
                emergencyQueue.EnterEmergency(client.client);
            }
        }

        /// <summary>
        /// Moves each connection's radio to the revert channel and raises emergency there; after
        /// revertTimeSecs the radios go back to the return channel.
        /// </summary>
        public void EmergencyRevert(SharedClientProperties[] clients, ushort revertZone, ushort revertChan, ushort revertTimeSecs, ushort returnZone, ushort returnChan)
        {
            foreach (SharedClientProperties client in clients)
            {
                client.client.ChangeChannel(revertZone, revertChan);
            }
            EnterEmergency(clients);
            System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(revertTimeSecs)).ContinueWith(delay =>
            {
                foreach (SharedClientProperties client in clients)
                {
                    client.client.ChangeChannel(returnZone, returnChan);
                }
            });
        }

        /// <summary>
        /// Only the voice, telemetry and text functions are gated by the licence. A missing action
        /// (an action id with no matching action), or any other function, is allowed.
        /// </summary>
        public static bool IsActionLicensed(ActionControlSettings action, DispatchLicenseSettings license)
        {
            if (action != null)
            {
                switch (action.Function)
                {
                    case WizardControlFunction.AudioCall:
                        if (!license.VoiceOption)
                            return false;
                        break;
                    case WizardControlFunction.Telemetry:
                        if (!license.TelemetryOption)
                            return false;
                        break;
                    case WizardControlFunction.TextMessage:
                        if (!license.TextOption)
                            return false;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The action of the settings' action list with this id; an id that names none, or an
        /// action that the licence does not cover, gets the action that does nothing.
        /// </summary>
        public ActionActivator GetAction(uint actionId)
        {
            ActionControlSettings settings = fileSettings.Actions.GetActionControlSettingsById(actionId);
            switch (settings == null || !IsActionLicensed(settings, license) ? WizardControlFunction.None : settings.Function)
            {
                case WizardControlFunction.AudioCall: return new AudioCallAction(settings, this);
                case WizardControlFunction.TextMessage:
                    // A text to the contact groups goes by mail.
                    return settings.TextSettings.User.SelectedUserMode == WizardSelectUserMode.EmailTextAlertGroup
                        ? new EmailTextMessageAction(settings, this, fileSettings.ContactSettings) : (ActionActivator)new TextAction(settings, this);
                case WizardControlFunction.SendEmergency: return new SendEmergencyAction(settings, this);
                case WizardControlFunction.PButton: return new PButtonAction(settings, this);
                case WizardControlFunction.RadioCheck: return new RadioCheckAction(settings, this);
                case WizardControlFunction.GpsUpdate: return new GpsUpdateAction(settings, this);
                case WizardControlFunction.ReportProblem: return new ReportProblemAction(settings, this);
                case WizardControlFunction.Telemetry: return new TelemetryCustomAction(settings, this);
                default: return new EmptyAction(this);
            }
        }

        /// <summary>
        /// Asks the user's radio for its position through the connection on which it was last
        /// heard; the answer comes through GPSImmediateLocationRequester. A user heard on no
        /// connection is not asked.
        /// </summary>
        public void GPSImmediateLocate(User user)
        {
            SharedClientProperties client = GetClientFromUser(user);
            if (client != null)
            {
                GPSImmediateLocate(user, new[] { client });
            }
        }

        public void GPSImmediateLocate(User user, SharedClientProperties[] clients)
        {
            GPSImmediateLocationRequester.Request(user, clients, LocateTimeout, this);
        }

        #region Gateway connections

        /// <summary>
        /// Makes the connections follow the layout's gateways: a connection for each new gateway
        /// (a changed gateway is a new settings object), none for a gateway that has gone, and as
        /// many connected as the licence allows, in the layout's order. A gateway whose settings
        /// are the same as before (as after Apply, which copies them) keeps its connection.
        /// </summary>
        public void ConnectGateways()
        {
            List<GatewayConnectionSettings> gateways = fileSettings.gateways ?? new List<GatewayConnectionSettings>();
            List<ClientHolder> added = new List<ClientHolder>();
            List<ClientHolder> removed;
            ClientHolder[] notAllowed;
            lock (clientHolders)
            {
                foreach (ClientHolder holder in clientHolders.Where(h => !gateways.Contains(h.Settings)))
                {
                    GatewayConnectionSettings same = gateways.FirstOrDefault(g => !clientHolders.Any(h => h.Settings == g) && g.address == holder.Settings.address
                        && g.secondaryAddress == holder.Settings.secondaryAddress && g.password == holder.Settings.password && g.transmitDelay == holder.Settings.transmitDelay);
                    if (same != null)
                    {
                        same.properties = holder.Settings.properties;
                        holder.Settings = same;
                    }
                }
                removed = clientHolders.Where(h => !gateways.Contains(h.Settings)).ToList();
                clientHolders.RemoveAll(removed.Contains);
                foreach (GatewayConnectionSettings gateway in gateways.Where(g => !clientHolders.Any(h => h.Settings == g)))
                {
                    TurboVUi_Gateway_Client client = new TurboVUi_Gateway_Client(LICENSE_TYPE.LICENSE_WINDOWS, new ObleRoClientConnectionDefinition(gateway.address).Endpoint,
                        Environment.MachineName, gateway.password, new SharedWinForms.WindowsSystemAdapter(), new TurboVUiAudioLib.WindowsAudioAdapter(), null);
                    client.OnConnect += client_OnConnect;
                    client.OnGatewayChange += client_OnGatewayChange;
                    client.OnDisconnect += client_OnDisconnect;
                    client.OnAudioStart += client_OnAudioStart;
                    client.OnAudioData += client_OnAudioData;
                    client.OnAudioEnd += client_OnAudioEnd;
                    client.OnCallAlert += client_OnCallAlert;
                    client.OnEmergencyReceive += client_OnEmergencyReceive;
                    GPSData.AddGateway(client);
                    ARSData.AddGateway(client);
                    client.OnTextMessage += client_OnTextMessage;
                    client.OnTextMessageAck += client_OnTextMessageAck;
                    client.OnRadioCheckResponse += client_OnRadioCheckResponse;
                    new SharedClientProperties(client, gateway.properties);
                    added.Add(new ClientHolder(gateway, client));
                }
                clientHolders.AddRange(added);
                clientHolders.Sort((a, b) => gateways.IndexOf(a.Settings).CompareTo(gateways.IndexOf(b.Settings)));
                // The licence allows its number of gateway connections.
                for (int i = 0; i < clientHolders.Count; i++)
                {
                    clientHolders[i].AllowToConnect = i < license.MaxConnections;
                }
                notAllowed = clientHolders.Where(h => !h.AllowToConnect).ToArray();
            }
            foreach (ClientHolder holder in removed)
            {
                Disconnect(holder);
                SharedClientProperties.GetProperties(holder.Client)?.Remove();
                OnClientListRemoveClient?.Invoke(holder.Client);
            }
            foreach (ClientHolder holder in notAllowed)
            {
                Disconnect(holder);
            }
            foreach (ClientHolder holder in added)
            {
                OnClientListAddClient?.Invoke(holder.Client);
            }
            ReconnectGateways();
        }

        /// <summary>
        /// Connects each allowed gateway that is not connected: to its primary address, or in Auto
        /// to the secondary one after the primary failed, and back.
        /// </summary>
        private void ReconnectGateways()
        {
            ClientHolder[] holders;
            lock (clientHolders)
            {
                holders = clientHolders.Where(h => h.AllowToConnect).ToArray();
            }
            foreach (ClientHolder holder in holders.Where(h => !h.Client.IsConnected()))
            {
                bool secondary = holder.PrimarySecondary == ConnectionPriSecEnum.Secondary
                    || (holder.PrimarySecondary == ConnectionPriSecEnum.Auto && holder.TrySecondary && holder.HasSecondary);
                holder.Client.Host = new ObleRoClientConnectionDefinition(secondary ? holder.Settings.secondaryAddress : holder.Settings.address).Endpoint;
                holder.Client.Connect();
            }
        }

        private void Disconnect(ClientHolder holder)
        {
            holder.Client.Disconnect();
            gatewaySubscriberList.GatewayLost(holder.Client);
            OnClientConnectionChanged?.Invoke(holder.Client);
        }

        private ClientHolder FindClientHolder(TurboVUi_Gateway_Client client)
        {
            lock (clientHolders)
            {
                return clientHolders.FirstOrDefault(h => h.Client == client);
            }
        }

        private void client_OnConnect(TurboVUi_Gateway_Client client, LoginReply reply)
        {
            ClientHolder holder = FindClientHolder(client);
            if (holder == null)
            {
                // The gateway left the layout while it was being connected.
                client.Disconnect();
            }
            else if (reply.response != LOGIN_REPLY.ACCEPTED)
            {
                // The next try goes to the other address.
                holder.TrySecondary = !holder.TrySecondary;
            }
            OnClientConnectionChanged?.Invoke(client);
        }

        /// <summary>
        /// The gateway's subscribers reach the subscriber list; a subscriber is reached through the
        /// first connected gateway that reports it.
        /// </summary>
        private void client_OnGatewayChange(TurboVUi_Gateway_Client client)
        {
            SharedClientProperties properties = SharedClientProperties.GetProperties(client);
            if (properties == null || FindClientHolder(client) == null)
            {
                return;
            }
            GatewaySubscriber[] subscribers = client.Subscribers;
            lock (clientsOfUsers)
            {
                foreach (GatewaySubscriber subscriber in subscribers)
                {
                    SharedClientProperties current = clientsOfUsers[subscriber.User];
                    if (current == null || !current.client.IsConnected())
                    {
                        clientsOfUsers[subscriber.User] = properties;
                    }
                }
            }
            gatewaySubscriberList.SetGatewaySubscribers(client, subscribers);
            OnClientConnectionChanged?.Invoke(client);
        }

        private void client_OnDisconnect(TurboVUi_Gateway_Client client)
        {
            gatewaySubscriberList.GatewayLost(client);
            OnClientConnectionChanged?.Invoke(client);
        }

        /// <summary>
        /// The connection's gateway; a client the layout does not name gets a gateway of default
        /// settings, with no transmit delay.
        /// </summary>
        public ClientHolder GetClientHolder(TurboVUi_Gateway_Client client)
        {
            return FindClientHolder(client) ?? new ClientHolder(new GatewayConnectionSettings(), client);
        }

        public ClientHolder[] GetAllClientHolders()
        {
            lock (clientHolders)
            {
                return clientHolders.ToArray();
            }
        }

        public TurboVUi_Gateway_Client[] GetAllClients()
        {
            return GetAllClientHolders().Select(h => h.Client).ToArray();
        }

        public TurboVUi_Gateway_Client FindClientByAddress(ObleRoClientConnectionDefinition address)
        {
            string endpoint = address.Endpoint.ToString();
            return GetAllClientHolders().Where(h => new ObleRoClientConnectionDefinition(h.Settings.address).Endpoint.ToString() == endpoint
                || (h.HasSecondary && new ObleRoClientConnectionDefinition(h.Settings.secondaryAddress).Endpoint.ToString() == endpoint)).Select(h => h.Client).FirstOrDefault();
        }

        public TurboVUi_Gateway_Client[] FindClientsByAddress(string[] addresses)
        {
            return addresses.Select(a => FindClientByAddress(new ObleRoClientConnectionDefinition(a))).Where(c => c != null).ToArray();
        }

        public ObleRoClientConnectionDefinition[] GetClientAddresses(TurboVUi_Gateway_Client[] clients)
        {
            return clients.Select(FindClientHolder).Where(h => h != null).Select(h => new ObleRoClientConnectionDefinition(h.Settings.address)).ToArray();
        }

        #endregion

        /// <summary>
        /// Whether the call's recording is in the history; false when history logging is off.
        /// </summary>
        public bool DoesAudioFileExistForEvent(AudioHistoryEventV2 audioEvent)
        {
            if (!HistoryLoggingEnabled || audioEvent.audio_id == null)
            {
                return false;
            }
            return File.Exists(GetAudioFile(audioEvent));
        }

        public void Dispose()
        {
            EndCall();
            microphone.Dispose();
            audioWriter.Dispose();
            historyDatabase?.Dispose();
            reconnectTimer.Dispose();
            ClientHolder[] holders;
            lock (clientHolders)
            {
                holders = clientHolders.ToArray();
                clientHolders.Clear();
            }
            foreach (ClientHolder holder in holders)
            {
                holder.Client.Disconnect();
                SharedClientProperties.GetProperties(holder.Client)?.Remove();
            }
            emergencyQueue.Dispose();
            MailManager.Dispose();
            TelemetryManager.Dispose();
            (GPSController as IDisposable)?.Dispose();
        }
    }
}
