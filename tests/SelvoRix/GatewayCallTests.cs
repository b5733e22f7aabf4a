/*
 * Runs a whole DispatchController against a GatewayStandIn and checks what reaches the gateway's
 * log, the subscriber statuses, the history database, the mail host and the controller's managers.
 * Each test instance gets its own temporary root, settings file, history folder and gateway. The
 * MailHost is shared by the class through IClassFixture, so the mail tests use recipients of their
 * own. The constructor adds the audio-call action with UID 7 and waits until subscriber 101 is
 * available, so every test starts connected. Transmit, History and Wave read back the gateway log,
 * query the history database and write tone files.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using SelvoRix;
using TurboVUi;
using Xunit;

namespace Tests.SelvoRix
{
    /// <summary>
    /// Calls through the console's transmit queues to the gateway stand-in, which logs each
    /// transmit: to whom, how long and how many bytes of samples (11025 16-bit samples a second).
    /// </summary>
    public class GatewayCallTests : IDisposable, IClassFixture<MailHost>
    {
        /// <summary>
        /// Upper bound for every Until poll and log wait in the class; connections, history writes
        /// and mail delivery are all asynchronous.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        private readonly GatewayStandIn gateway = new GatewayStandIn("--password secret", GatewayConnectionTests.Subscribers);
        /// <summary>
        /// Not readonly, because the action test disposes it and builds a new controller in its
        /// place.
        /// </summary>
        private DispatchController controller;
        private readonly DispatchFileSettings settings;
        private readonly MailHost mail;
        /// <summary>
        /// One unique folder per test instance; Dispose deletes it only if something created it.
        /// </summary>
        private readonly string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "calls-" + Guid.NewGuid().ToString("N"));

        public GatewayCallTests(MailHost mail)
        {
            this.mail = mail;
            // The settings file path is under root, so a restart in a test can load the same file
            // again.
            settings = new DispatchFileSettings(System.IO.Path.Combine(root, "Dispatch.settings"));
            // Mail goes to the shared MailHost on the loopback address at the port it listens on.
            settings.ContactSettings.smtpClientSettings.mailServer = "127.0.0.1";
            settings.ContactSettings.smtpClientSettings.port = mail.SmtpPort;
            settings.ContactSettings.smtpClientSettings.username = "dispatch";
            settings.ContactSettings.smtpClientSettings.senderEmailAddress = "console@example.com";
            settings.settings.HistoryLogging.Enabled = true;
            settings.settings.HistoryLogging.Path = System.IO.Path.Combine(root, "history");
            settings.gateways = new[] { GatewayConnectionTests.Gateway(gateway.Address, "secret") }.ToList();
            // UID 7 is the audio-call action that GetAction(7) fetches later. It calls subscriber
            // 101 through all gateways and sends tones before the voice.
            ActionControlSettings call = new ActionControlSettings { UID = 7, Name = "Call Engine 1", Function = WizardControlFunction.AudioCall };
            call.AudioSettings.User.SelectedUserMode = WizardSelectUserMode.StaticUser;
            call.AudioSettings.User.StaticUser = new UserFileSettings { Id = 101, Type = UserTypeFileSettings.DigitalPrivate };
            call.AudioSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.All;
            call.AudioSettings.ToneBeforeVoice.Function = AudioBeforeVoiceEnum.FromToneParams;
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { call }).ToArray();
            controller = new DispatchController(settings, GatewayConnectionTests.Licence(1));
            // Every test relies on subscriber 101 being known and available, which needs the
            // gateway's subscriber list to have arrived.
            Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().Any(s => s.User.id == 101 && s.IsAvailable), Wait));
        }

        public void Dispose()
        {
            // The controller is disposed before the gateway it is connected to, and the folder is
            // removed last.
            controller.Dispose();
            gateway.Dispose();
            if (System.IO.Directory.Exists(root))
                System.IO.Directory.Delete(root, true);
        }

        /// <summary>
        /// The seconds and bytes of the transmit to the subscriber that the stand-in logged.
        /// </summary>
        private Tuple<double, int> Transmit(string to)
        {
            Match logged = null;
            // The Regex match is captured inside the predicate, and its groups are read once
            // Logged has returned true. The pattern is seconds as digits and dots, then a whole
            // byte count.
            Assert.True(gateway.Logged(l => (logged = Regex.Match(l, "transmit to " + Regex.Escape(to) + @": ([\d.]+) s, (\d+) bytes")).Success));
            // The seconds are parsed with the invariant culture so that "1.5" reads the same on
            // any machine.
            return Tuple.Create(double.Parse(logged.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), int.Parse(logged.Groups[2].Value));
        }

        /// <summary>
        /// The events of the last hour that the history database holds, as the Archive Viewer
        /// queries them.
        /// </summary>
        private object[] History()
        {
            // Before the first history write the folder does not exist, so an empty result is
            // returned and callers inside Until simply poll again.
            if (!System.IO.Directory.Exists(System.IO.Path.Combine(root, "history")))
                return new object[0];
            using (global::DBManagerLib.DBManager history = new global::DBManagerLib.DBManager(System.IO.Path.Combine(root, "history"), new global::DBManagerLib.SQLiteDBFileFactory()))
            {
                // The query covers one hour either side of now, which includes every event written
                // during the test.
                global::DBManagerLib.DatabaseQueryResult result = history.QueryDatabase(new global::DBManagerLib.SQLiteDatabaseQuery(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), false, false, new string[0], new System.Collections.Generic.List<Type>()));
                // The query runs after Start; the pages are read only once IsRunning turns false.
                result.Start();
                FormThread.Until(() => !result.IsRunning(), Wait);
                // Pages are numbered from 1 to PageCount.
                object[] events = Enumerable.Range(1, result.PageCount).SelectMany(p => result.GetPage(p).Records).Select(r => r.Data).ToArray();
                history.Shutdown();
                return events;
            }
        }

        /// <summary>
        /// A wave file of a 440 Hz tone as long as this.
        /// </summary>
        private string Wave(float seconds)
        {
            // The length is part of the file name, so Wave(0.5f) and Wave(2) in one test write
            // separate files.
            string wave = System.IO.Path.Combine(root, "call" + seconds + ".wav");
            System.IO.Directory.CreateDirectory(root);
            using (NAudio.Wave.WaveFileWriter writer = new NAudio.Wave.WaveFileWriter(wave, new NAudio.Wave.WaveFormat(11025, 16, 1)))
            {
                // 11025 samples a second at 16 bits gives 22050 bytes a second; Wave(1) holds
                // 22050 bytes of samples after its header.
                byte[] samples = DSPUtility.AudioUtil.NormToRaw(new DSPUtility.WaveGenerator().Create(440, 0.5f, 11025, seconds), 16);
                writer.Write(samples, 0, samples.Length);
            }
            return wave;
        }

        [Fact]
        public void AHeldCallGoesOnTheAirForAsLongAsItIsHeld()
        {
            // As the grid button does while it is held: the microphone's audio (silence here).
            User engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101).User;
            // BeginCall and EndCall bracket the time the button is held. With silence fed in for
            // about 2 s, about 44100 bytes are expected.
            controller.BeginCall(PTTSource.Other, controller.GetClientFromUser(engine), engine);
            Thread.Sleep(2000);
            controller.EndCall();
            Tuple<double, int> transmit = Transmit("101 (Engine 1)");
            // 2 s held gives about 44100 bytes at 22050 bytes a second. The ranges of 1.8 to 3.0 s
            // and 30000 to 50000 bytes allow for the start and stop delays.
            Assert.InRange(transmit.Item1, 1.8, 3.0);
            Assert.InRange(transmit.Item2, 30000, 50000);
        }

        [Fact]
        public void ACallActionSendsItsTonesBeforeTheVoiceAndSaysSoWhenNoChannelIsLeft()
        {
            ActionActivator call = controller.GetAction(7);
            call.MouseDown(PTTSource.Other);
            // The voice is held for about 1 s, about 22050 bytes, hence a 15000 to 30000 allowance
            // on top of the tones. Six tones of 0.2 s make 1.2 s, or 26460 bytes.
            Thread.Sleep(1000);
            call.MouseUp();
            // Three times 600 Hz then 400 Hz, 0.2 s each: 26460 bytes before the voice.
            Assert.InRange(Transmit("101 ()").Item2, 26460 + 15000, 26460 + 30000);

            // The action's buttons are told when the connection goes.
            int changes = 0;
            call.OnStateChanged += change => changes++;
            // Stopping the gateway should leave no connected client, after which the action
            // reports a state change and disables itself.
            gateway.Stop();
            Assert.True(FormThread.Until(() => !SharedClientProperties.GetAllProperties().Any(c => c.client.IsConnected()), Wait));
            Assert.True(FormThread.Until(() => changes > 0, Wait));
            Assert.False(call.IsFeatureEnabled());
            // With no connection left, pressing the action throws, and its message is the text the
            // dispatcher sees.
            ActionException refused = Assert.Throws<ActionException>(() => call.MouseDown(PTTSource.Other));
            Assert.Equal("No channel is selected or enabled at this time.", refused.Message);

            // Started again, a text action to the gateway of subscriber 101 can run once that
            // gateway's subscriber list has come, after its connection; its buttons are told then.
            ActionControlSettings text = new ActionControlSettings { UID = 8, Name = "Text Engine 1", Function = WizardControlFunction.TextMessage };
            text.TextSettings.User.SelectedUserMode = WizardSelectUserMode.StaticUser;
            text.TextSettings.User.StaticUser = new UserFileSettings { Id = 101, Type = UserTypeFileSettings.DigitalPrivate };
            text.TextSettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.AssignedToUser;
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { text }).ToArray();
            // A new controller is built from the settings that now hold the text action UID 8,
            // while the gateway is still stopped.
            controller.Dispose();
            controller = new DispatchController(settings, GatewayConnectionTests.Licence(1));
            ActionActivator texting = controller.GetAction(8);
            bool enabled = false;
            // The handler is subscribed before the gateway starts, so the state change that
            // follows the arrival of the subscriber list is not missed.
            texting.OnStateChanged += change => enabled = texting.IsFeatureEnabled();
            gateway.Start();
            Assert.True(FormThread.Until(() => enabled, Wait));
        }
    
        [Fact]
        public void AHeardCallShowsOnItsButtonIsRecordedInTheHistoryAndIsMissedUntilAnswered()
        {
            string wave = Wave(1);
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            AudioHistoryEventV2 heard = null;
            controller.OnDispatchHistoryEventV2 += (client, historyEvent, dbObject) => heard = historyEvent as AudioHistoryEventV2;

            // The gateway sends a call from 101 carrying the one-second tone file.
            gateway.Type("call | 101 | " + wave);
            Assert.True(FormThread.Until(() => engine.IsReceiving, Wait));
            Assert.True(FormThread.Until(() => heard != null, Wait));
            // By the time the history event has arrived, 101 is no longer receiving.
            Assert.False(engine.IsReceiving);
            Assert.Equal(AUDIOEVENT_DIR.request, heard.audio_dir);

            // The recording: the day folder of the history, named after the call's audio id.
            string recording = controller.GetAudioFile(heard);
            Assert.StartsWith(System.IO.Path.Combine(root, "history"), recording);
            // All of the call's samples, in a wave file of the same format as the one sent.
            Assert.True(FormThread.Until(() => System.IO.File.Exists(recording) && new System.IO.FileInfo(recording).Length == new System.IO.FileInfo(wave).Length, Wait));
            Assert.True(FormThread.Until(() => History().OfType<AudioHistoryEventV2>().Any(a => a.audio_id.Equals(heard.audio_id)), Wait));

            // No dispatcher answered it.
            DispatchCore.MissedCall missed = controller.MissedCallManager.MissedCalls.Single();
            Assert.Equal(101UL, missed.GetSubscriberListUser().id);
            Assert.Same(heard, missed.AudioEvent);
        }
    
        [Fact]
        public void CallAlertAndRadioCheckGoToTheRadioAndTheirAnswersComeBack()
        {
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            // As the grid button's menu sends them.
            controller.CallAlert(engine.User, new[] { controller.GetClientFromUser(engine.User) });
            controller.RadioCheck(engine.User, new[] { controller.GetClientFromUser(engine.User) });
            // The gateway logs each request it gets as a line ending in the request and the radio
            // ID.
            Assert.True(gateway.Logged(l => l.EndsWith(": CALLALERT 101")));
            Assert.True(gateway.Logged(l => l.EndsWith(": RADIOCHECK 101")));

            gateway.Type("radiocheck | 101 | ok");
            gateway.Type("callalert | 101");
            Assert.True(FormThread.Until(() => engine.HasCallAlert, Wait));
            // The file log is flushed before log.txt is read, so the radio check's result line is
            // on disk.
            FileLogLib.FileLog.FlushAllFiles();
            Assert.Contains("Radio check of Engine 1 (101): SUCCESS", System.IO.File.ReadAllText(System.IO.Path.Combine(FileLogLib.FileLog.LogDirectory, "log.txt")));
        }
    
        [Fact]
        public void APatchThatTheGatewayReportsIsKeptByThePatchManager()
        {
            int updates = 0;
            controller.PatchManager.OnPatchUpdate += () => updates++;
            // Patch 5 with two connections; the handler count shows each gateway report raises one
            // update.
            gateway.Type("patch | 5 | 127.0.0.1:48222, 127.0.0.1:48223");
            Assert.True(FormThread.Until(() => updates == 1, Wait));
            TurboVUi_Gateway_Client patched = controller.PatchManager.GetAllPatchedClients().Single();
            Assert.Equal(new[] { "127.0.0.1:48222", "127.0.0.1:48223" }, patched.CurrentPatch.Connections);
            // The patched client is the only client in its patch.
            Assert.Single(controller.PatchManager.GetClientsInSamePatch(SharedClientProperties.GetProperties(patched)));

            // Patch 0 reports the end of the patch, after which no client is patched.
            gateway.Type("patch | 0");
            Assert.True(FormThread.Until(() => updates == 2, Wait));
            Assert.Empty(controller.PatchManager.GetAllPatchedClients());
        }
    
        [Fact]
        public void TextsAreAcknowledgedReceivedAndKeptAcrossARestart()
        {
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            controller.SendTextMessage(engine.User, new[] { controller.GetClientFromUser(engine.User) }, "return to station");
            // The gateway logs the text with the recipient ID and a message number before the
            // text.
            Assert.True(gateway.Logged(l => l.EndsWith(": TEXT 101 1 return to station")));
            Assert.True(FormThread.Until(() => controller.TMSHistory.Messages.Any(m => m.Message.Text == "return to station" && m.Status == TMSBackend.TextMessageStatus.ACKNOWLEDGED), Wait));

            // A radio that the gateway does not have does not get it.
            controller.SendTextMessage(new User(555, "555"), new[] { controller.GetClientFromUser(engine.User) }, "anyone there");
            Assert.True(FormThread.Until(() => controller.TMSHistory.Messages.Any(m => m.Message.Text == "anyone there" && m.Status == TMSBackend.TextMessageStatus.FAILED), Wait));

            gateway.Type("text | 101 | on scene");
            Assert.True(FormThread.Until(() => controller.TMSHistory.Messages.Any(m => m.Message.Text == "on scene" && m.Status == TMSBackend.TextMessageStatus.RECEIVED && m.Message.FromUser.id == 101), Wait));

            // The next start of the console reloads them from the history database, the newest
            // 1000 of the last 30 days: with 1000 older texts two days back, the three and the
            // newest 997 of those.
            Assert.True(FormThread.Until(() => History().OfType<TextHistoryEventV2>().Count() == 3, Wait));
            using (global::DBManagerLib.DBManager history = new global::DBManagerLib.DBManager(System.IO.Path.Combine(root, "history"), new global::DBManagerLib.SQLiteDBFileFactory()))
            {
                DateTime older = DateTime.UtcNow.Date.AddDays(-2);
                for (int i = 0; i < 1000; i++)
                    history.Insert(older.AddMinutes(i), new TextHistoryEventV2 { timestamp = older.AddMinutes(i), user = engine.User, toUser = engine.User, text = "older " + i });
                history.FlushQueue();
                history.Shutdown();
            }
            // The restarted controller reads the same settings file but has history logging set
            // again; the licence argument differs.
            DispatchFileSettings again = new DispatchFileSettings(System.IO.Path.Combine(root, "Dispatch.settings"));
            again.settings.HistoryLogging.Enabled = true;
            again.settings.HistoryLogging.Path = System.IO.Path.Combine(root, "history");
            using (DispatchController restarted = new DispatchController(again, GatewayConnectionTests.Licence(0)))
            {
                // Texts are compared as sorted lists, so load order does not matter. Every
                // reloaded text must have the RECEIVED_OUT_OF_RANGE status.
                Assert.True(FormThread.Until(() => restarted.TMSHistory.Messages.Select(m => m.Message.Text).OrderBy(t => t).SequenceEqual(new[] { "anyone there", "on scene", "return to station" }.Concat(Enumerable.Range(3, 997).Select(i => "older " + i)).OrderBy(t => t))
                    && restarted.TMSHistory.Messages.All(m => m.Status == TMSBackend.TextMessageStatus.RECEIVED_OUT_OF_RANGE), Wait));
            }
        }
    
        [Fact]
        public void PositionsAndPresencesFromTheGatewayReachTheStatusesTheHistoryAndTestData()
        {
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            DispatchCore.UserManager.DispatchSubscriberStatus other = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 102);
            // A position for 101 at speed 25 and an "off" presence for 102, both sent by the
            // gateway.
            gateway.Type("gps | 101 | 39.1 | -84.5 | 25");
            gateway.Type("ars | 102 | off");
            // Latitude is a float, so it is compared within 0.001 of 39.1f rather than exactly.
            Assert.True(FormThread.Until(() => Math.Abs(engine.Latitude - 39.1f) < 0.001 && engine.Speed == 25 && !other.IsAvailable, Wait));
            Assert.Equal(101UL, controller.GPSData.GetAllGPS().Single().user.id);
            Assert.False(controller.ARSData.GetAllARS().Single().present);
            // The history event stores longitude in lon; adding 84.5 and comparing to 0.001 checks
            // -84.5.
            Assert.True(FormThread.Until(() => History().OfType<GPSHistoryEventV2>().Any(g => g.user.id == 101 && Math.Abs(g.lon + 84.5f) < 0.001), Wait));
        }
    
        [Fact]
        public void ALocateRequestIsAnsweredWithTheRadiosPositionOrTimesOut()
        {
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            DispatchCore.UserManager.DispatchSubscriberStatus other = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 102);
            // The console first receives 101's position from the gateway and waits until the
            // status shows it.
            gateway.Type("gps | 101 | 39.2 | -84.4 | 0");
            Assert.True(FormThread.Until(() => Math.Abs(engine.Latitude - 39.2f) < 0.001, Wait));
            Shared.RequestAndWaitState last = Shared.RequestAndWaitState.Requesting;
            GPSHistoryEventV2 answer = null;
            // The handler keeps the last state and its response; the response is the position
            // event that answers the request.
            controller.GPSImmediateLocationRequester.OnStateChange += (state, response) => { last = state; answer = response; };

            controller.GPSImmediateLocate(engine.User);
            Assert.True(FormThread.Until(() => last == Shared.RequestAndWaitState.Success, Wait));
            Assert.True(gateway.Logged(l => l.EndsWith(": LOCATE 101")));
            // The answer's longitude is -84.4, compared to three decimals.
            Assert.Equal(-84.4f, answer.lon, 3);

            // The stand-in knows no position of this radio: no answer comes.
            controller.GPSImmediateLocationRequester.Request(other.User, new[] { controller.GetClientFromUser(other.User) }, TimeSpan.FromSeconds(5), controller);
            Assert.True(controller.GPSImmediateLocationRequester.IsRequesting);
            Assert.InRange(controller.GPSImmediateLocationRequester.TimeLeftForRequest.TotalSeconds, 0.1, 5);
            Assert.True(FormThread.Until(() => last == Shared.RequestAndWaitState.Timeout, Wait));
            // After the timeout the requester is no longer requesting.
            Assert.False(controller.GPSImmediateLocationRequester.IsRequesting);
        }
    
        [Fact]
        public void AnEmergencyIsAnAlertUntilClearedAndClearingDoesWhatTheSettingsSay()
        {
            DispatchCore.UserManager.DispatchSubscriberStatus engine = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 101);
            // Set before the emergency so that clearing it performs the Back and P4 steps.
            settings.settings.emergencyClearedAction = EmergencyClearedOpt.BackAndP4;
            User heard = null;
            controller.OnEmergencyReceive += (client, user) => heard = user;

            gateway.Type("emergency | 101");
            Assert.True(FormThread.Until(() => engine.HasEmergency && heard != null, Wait));
            // The emergency makes exactly one alert, for 101.
            UserAlert alert = controller.Alerts.Single();
            Assert.Equal(101UL, alert.User.id);
            Assert.True(FormThread.Until(() => History().OfType<EmergencyHistoryEventV2>().Any(e => e.user.id == 101), Wait));

            // Apply in Layout Preferences puts a copy of the settings in place; the gateway's
            // connection, whose settings are the same, stays the alert's.
            DispatchFileSettings copy = new DispatchFileSettings(settings.GetFilename());
            // The settings are copied and loaded back as a Layout Preferences apply does, then the
            // gateways reconnected. The alert's client must remain connected.
            copy.LoadSettings(settings);
            settings.LoadSettings(copy);
            controller.ConnectGateways();
            Assert.True(alert.GatewayClient.IsConnected());
            controller.ClearEmergency(alert);
            // Clearing removes the emergency flag and the alert at once.
            Assert.False(engine.HasEmergency);
            Assert.Empty(controller.Alerts);
            // Back and P4: the emergency button pressed and let go, then P4's back pressed.
            Assert.True(gateway.Logged(l => l.EndsWith(": BUTTON BUTTON_EMERGENCY PRESS_AND_RELEASE")));
            Assert.True(gateway.Logged(l => l.EndsWith(": BUTTON BUTTON_TOUCH_P4_BACK PRESS_ONLY")));
        }

        [Fact]
        public void TheConsolesEmergencyMovesTheRadioToTheRevertChannelRaisesAndClearsItAndMovesItBack()
        {
            ActionControlSettings emergency = new ActionControlSettings { UID = 8, Name = "Emergency North", Function = WizardControlFunction.SendEmergency };
            emergency.EmergencySettings.RevertChannel = true;
            emergency.EmergencySettings.revertZone = 1;
            emergency.EmergencySettings.revertTimeSecs = 1;
            emergency.EmergencySettings.Gateways.SelectedGatewayMode = WizardSelectGatewayMode.StaticList;
            emergency.EmergencySettings.Gateways.StaticGatewayList = new[] { gateway.Address };
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { emergency }).ToArray();
            // The action asks first, in a message box over the console's window.
            FormThread window = FormThread.Start(() => new System.Windows.Forms.Form());
            // MouseUp is posted with BeginInvoke so that the window thread can show the box while
            // Answer presses Yes.
            window.Form.BeginInvoke(new Action(() => controller.GetAction(8).MouseUp()));
            Assert.True(window.Answer("Emergency North", "Yes", Wait));
            // The lines are expected in this order: moved to the revert channel, raised, moved
            // back, cleared. revertTimeSecs is 1.
            Assert.True(gateway.Logged(l => l.EndsWith(": radio moved to zone 1 (North), channel 2 (North Tac 2)")));
            Assert.True(gateway.Logged(l => l.EndsWith(": emergency raised")));
            Assert.True(gateway.Logged(l => l.EndsWith(": radio moved to zone 1 (North), channel 1 (North Tac 1)")));
            Assert.True(gateway.Logged(l => l.EndsWith(": emergency cleared")));
            window.Close();
        }

        [Fact]
        public void EmergenciesAndFenceConditionsAreMailedToTheirContactGroups()
        {
            // The MailHost is shared by the class, so a unique address keeps this test's messages
            // apart from the other tests' messages.
            string chief = Guid.NewGuid().ToString("N") + "@example.com";
            settings.ContactSettings.contactGroups.Add(new ContactGroup(3, "Chiefs") { contacts = { new SettingsContact { emailAddress = chief } } });
            settings.settings.EmergencyNotifications.Add(3);
            // Mail can go only once the controller's mail client is an AlertMailkitClient built
            // from the contact settings.
            Assert.True(FormThread.Until(() => controller.MailManager.MailClient is AlertMailkitClient, Wait));

            gateway.Type("emergency | 101");
            // Exactly one message for the single emergency.
            Assert.True(FormThread.Until(() => mail.MessagesTo(chief).Length == 1, Wait));
            Assert.StartsWith("ObleRo Emergency Notification\nReceived emergency from radio: ", mail.MessagesTo(chief)[0]);

            // Entering a fence whose condition names the group, as the GPS tracking reports it.
            FenceConditionFileSettings inside = new FenceConditionFileSettings(0, new User[0], "inside", FenceType.HIT_TEST, HitTestType.INSIDE) { contactGroupUIDs = { 3 } };
            settings.gpsSettings.geoFences = new[] { Tests.GPSHandler.GPSTrackingTests.Square("Depot", 39.10, -84.52, 0.02, inside) };
            // The GPS controller is replaced by one built on the new fence settings and the
            // controller's subscriber list, with root as its data folder.
            controller.GPSController = new global::GPSHandler.DefaultGPSControl(settings.gpsSettings, controller.DispatchUserList, new global::GPSHandler.NullReverseGeocoder(), root);
            User engine = new User(101, "Engine 1") { isMototrboRadio = true };
            // Two reports 30 s apart, outside Depot and then inside it, meet the entry condition.
            // The condition names group 3.
            controller.GPSController.UpdateUserLocation(engine, DateTime.UtcNow.AddSeconds(-30), 39.00f, -84.51f, 30, true);
            controller.GPSController.UpdateUserLocation(engine, DateTime.UtcNow, 39.11f, -84.51f, 30, true);
            Assert.True(FormThread.Until(() => mail.MessagesTo(chief).Any(m => m.Contains("On Geo-Fence: Depot")), Wait));
        }

        [Fact]
        public void ATextActionToContactGroupsGoesByMail()
        {
            // A mobile contact with a phone number and a custom SMS domain is mailed at the number
            // at that domain.
            settings.ContactSettings.contactGroups.Add(new ContactGroup(4, "Crew") { contacts = { new SettingsContact { contactType = ContactType.Mobile, phoneNumber = "5551234567", customSMS = "sms.example.com" } } });
            ActionControlSettings text = new ActionControlSettings { UID = 8, Name = "Page the crew", Function = WizardControlFunction.TextMessage };
            text.TextSettings.User.SelectedUserMode = WizardSelectUserMode.EmailTextAlertGroup;
            text.TextSettings.User.EmergencyNotifications.Add(4);
            text.TextSettings.TextOptions.TextFunction = WizardTextFunctionEnum.StaticText;
            text.TextSettings.TextOptions.StaticText = "Meet at the depot";
            settings.Actions.ActionList = settings.Actions.ActionList.Concat(new[] { text }).ToArray();
            Assert.True(FormThread.Until(() => controller.MailManager.MailClient is AlertMailkitClient, Wait));

            // The action sends its static text to contact group 4 through mail instead of the
            // gateway.
            controller.GetAction(8).MouseUp();
            Assert.True(FormThread.Until(() => mail.MessagesTo("5551234567@sms.example.com").Contains("ObleRo Notification\nMeet at the depot"), Wait));
        }

        [Fact]
        public void ACallFromACallboxTriggersItsAvigilonAlarmUnlessShorterThanTheIgnoreTime()
        {
            // A second GatewayStandIn acting as the alarm server, listing two alarm names and
            // taking its own password.
            using (GatewayStandIn avigilon = new GatewayStandIn("AvigilonServer", "--password pw", new[] { "Front Gate", "Loading Dock" }))
            {
                settings.settings.avigilonSettings.Port = avigilon.Port;
                settings.settings.avigilonSettings.Password = "pw";
                settings.settings.callboxSettings.Callboxes = new[] { new Callbox { RadioId = 101, AvigilonAlarmName = "Loading Dock", AvigilonAlarmNote = "Callbox at the dock" } };
                settings.settings.callboxSettings.IgnoreShortCalls = true;
                // Calls shorter than 1 s are ignored for the alarm.
                settings.settings.callboxSettings.IgnoreCallTime = 1;
                int heard = 0;
                controller.OnDispatchHistoryEventV2 += (client, historyEvent, dbObject) => { if (historyEvent is AudioHistoryEventV2) heard++; };

                gateway.Type("call | 101 | " + Wave(0.5f));
                Assert.True(FormThread.Until(() => heard == 1, Wait));
                // The 0.5 s call is heard and written to history, yet no trigger is logged within
                // 1.5 s.
                Assert.False(avigilon.Logged(l => l.Contains("triggered"), 1.5));

                gateway.Type("call | 101 | " + Wave(2));
                // The 2 s call is longer than the ignore time, so the alarm for the dock, the
                // second of the two names, is triggered with its note.
                Assert.True(avigilon.Logged(l => l == "alarm 2 (Loading Dock) triggered: Callbox at the dock"));
                // The alarm server session ends with a logout after the trigger.
                Assert.True(avigilon.Logged(l => l == "logout"));
            }
        }
    }
}
