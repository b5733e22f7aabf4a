// Stand-in for the radio gateway's client library (the gateway is a host that is not here): a
// connection to one gateway, with the members the parts call. It talks to the gateway stand-in
// (stubs/GatewayServer) over TCP in plain lines of tab-separated fields. Compiled into
// DispatchCore, since it shares the TurboVUi types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TurboVUi
{
    public delegate void OnConnectDel(TurboVUi_Gateway_Client client, LoginReply reply);
    public delegate void OnGatewayChangeDel(TurboVUi_Gateway_Client client);
    public delegate void OnAudioStartDel(TurboVUi_Gateway_Client client, AudioID aid, User from, User to);
    public delegate void OnAudioDataDel(TurboVUi_Gateway_Client client, AudioID aid, ushort index, byte[] data);
    public delegate void OnAudioEndDel(TurboVUi_Gateway_Client client, AudioID aid);
    public delegate void OnCallAlertDel(TurboVUi_Gateway_Client client, User from);
    public delegate void OnEmergencyReceiveDel(TurboVUi_Gateway_Client client, User user);
    public delegate void OnGPSDataMsgDel(TurboVUi_Gateway_Client sender, GPSDataMsg msg);
    public delegate void OnARSDataMsgDel(TurboVUi_Gateway_Client sender, ARSDataMsg msg);

    /// <summary>
    /// A position that a radio reported through the gateway.
    /// </summary>
    public class GPSDataMsg
    {
        public User user;
        public DateTime time;
        public float lat;
        public float lon;
        public float speed;
    }

    /// <summary>
    /// A radio's presence on the system (ARS): registered when it comes on, gone when it goes.
    /// </summary>
    public class ARSDataMsg
    {
        public User user;
        public DateTime time;
        public bool present;
    }
    public delegate void OnTextMessageDel(TurboVUi_Gateway_Client client, User from, string text);
    public delegate void OnTextMessageAckDel(TurboVUi_Gateway_Client client, ushort tmsId, bool delivered);
    public delegate void OnPatchUpdatedDel(TurboVUi_Gateway_Client sender, ulong patchId, string[] connections);

    /// <summary>
    /// The patch that the gateway's radio is in (0: none) and the connections patched with it.
    /// </summary>
    public class PatchUpdateMsg
    {
        public PatchUpdateMsg(ulong patchId, string[] connections)
        {
            PatchId = patchId;
            Connections = connections;
        }

        public ulong PatchId { get; private set; }

        public string[] Connections { get; private set; }
    }
    public delegate void OnRadioCheckResponseDel(TurboVUi_Gateway_Client client, User user, bool answered);

    /// <summary>
    /// A subscriber that the gateway reports, with the contact groups it stands in.
    /// </summary>
    public class GatewaySubscriber
    {
        public GatewaySubscriber(User user, string[] contactGroups)
        {
            User = user;
            ContactGroups = contactGroups;
        }

        public User User { get; private set; }

        public string[] ContactGroups { get; private set; }
    }

    /// <summary>
    /// A connection to one radio gateway.
    /// </summary>
    public class TurboVUi_Gateway_Client : SelvoRix.IClientForAudioQueue
    {
        /// <summary>
        /// How long a connection and the login's answer are waited for.
        /// </summary>
        private const int TIMEOUT_MS = 5000;

        private readonly string name;
        private readonly string password;
        private readonly object sync = new object();
        private readonly List<GatewaySubscriber> subscribers = new List<GatewaySubscriber>();
        private TcpClient connection;
        private bool loggedIn;
        private TimeSpan clockOffset;
        private Zone[] zones = new Zone[0];

        public TurboVUi_Gateway_Client(LICENSE_TYPE licenseType, TurboVUiEndPoint host, string name, string password,
            SharedWinForms.WindowsSystemAdapter systemAdapter, TurboVUiAudioLib.WindowsAudioAdapter audioAdapter, object unused)
        {
            Host = host;
            this.name = name;
            this.password = password;
            LoginReply = LOGIN_REPLY.NOT_CONNECTED;
        }

        /// <summary>
        /// The gateway's answer to each login, from the client's own thread: REFUSED_NO_RESPONSE
        /// when the gateway cannot be reached or does not answer.
        /// </summary>
        public event OnConnectDel OnConnect;

        /// <summary>
        /// A connection that had logged in was lost (not raised for Disconnect).
        /// </summary>
        public event OnGatewayChangeDel OnDisconnect;

        /// <summary>
        /// What the gateway reports (name, versions, radio, clock, zones, subscribers) changed.
        /// </summary>
        public event OnGatewayChangeDel OnGatewayChange;

        /// <summary>
        /// A call heard from a subscriber: its start, its samples (16-bit mono at 11025 a second,
        /// numbered from 0) and its end.
        /// </summary>
        public event OnAudioStartDel OnAudioStart;

        public event OnAudioDataDel OnAudioData;

        public event OnAudioEndDel OnAudioEnd;

        /// <summary>
        /// A subscriber's call alert to this console.
        /// </summary>
        public event OnCallAlertDel OnCallAlert;

        /// <summary>
        /// A radio's answer to a radio check, or the gateway's word that none came.
        /// </summary>
        public event OnRadioCheckResponseDel OnRadioCheckResponse;

        public event OnGPSDataMsgDel OnGPSDataMsg;

        /// <summary>
        /// A subscriber's emergency.
        /// </summary>
        public event OnEmergencyReceiveDel OnEmergencyReceive;

        public event OnARSDataMsgDel OnARSDataMsg;

        /// <summary>
        /// A text from a subscriber to this console.
        /// </summary>
        public event OnTextMessageDel OnTextMessage;

        /// <summary>
        /// Whether a text that this console sent reached the radio, by the id that SendTextMessage
        /// gave it.
        /// </summary>
        public event OnTextMessageAckDel OnTextMessageAck;

        private ushort lastTmsId;

        /// <summary>
        /// The gateway's patch changed.
        /// </summary>
        public event OnPatchUpdatedDel OnPatchUpdated;

        public PatchUpdateMsg CurrentPatch { get; private set; }

        private AudioID heardCall;
        private ushort heardIndex;

        /// <summary>
        /// The gateway's address; a change takes effect at the next Connect.
        /// </summary>
        public TurboVUiEndPoint Host { get; set; }

        public string GatewayName { get; private set; }

        /// <summary>
        /// The answer to the last login; NOT_CONNECTED before the first.
        /// </summary>
        public LOGIN_REPLY LoginReply { get; private set; }

        public ushort GatewayMajVers { get; private set; }

        public ushort GatewayMinVers { get; private set; }

        public ushort GatewayBuildVers { get; private set; }

        /// <summary>
        /// The firmware of the gateway's radio; empty while no radio is connected to it.
        /// </summary>
        public string RadioFirmwareVersion { get; private set; } = "";

        /// <summary>
        /// The gateway's clock, in UTC.
        /// </summary>
        public DateTime GatewayTime
        {
            get { return DateTime.UtcNow + clockOffset; }
        }

        /// <summary>
        /// The zone and channel of the gateway's radio: the gateway stand-in reports neither, so
        /// they are empty.
        /// </summary>
        public string ZoneName { get; private set; } = "";

        public string ChannelName { get; private set; } = "";

        public Zone[] Zones
        {
            get { lock (sync) return zones; }
        }

        public GatewaySubscriber[] Subscribers
        {
            get { lock (sync) return subscribers.ToArray(); }
        }

        /// <summary>
        /// Connects and logs in on a thread of the client's; OnConnect tells the answer. A client
        /// that is connecting or connected already is left as it is.
        /// </summary>
        public void Connect()
        {
            TcpClient tcp = new TcpClient();
            lock (sync)
            {
                if (connection != null)
                {
                    return;
                }
                connection = tcp;
            }
            TurboVUiEndPoint host = Host;
            new Thread(() => Run(tcp, host)) { IsBackground = true, Name = "Gateway " + host }.Start();
        }

        public void Disconnect()
        {
            TcpClient tcp;
            lock (sync)
            {
                tcp = connection;
                connection = null;
                loggedIn = false;
            }
            tcp?.Close();
        }

        private void Run(TcpClient tcp, TurboVUiEndPoint host)
        {
            LOGIN_REPLY reply = LOGIN_REPLY.REFUSED_NO_RESPONSE;
            LineReader reader = null;
            try
            {
                if (tcp.ConnectAsync(host.Host, host.Port).Wait(TIMEOUT_MS))
                {
                    NetworkStream stream = tcp.GetStream();
                    tcp.ReceiveTimeout = TIMEOUT_MS;
                    Send(tcp, "LOGIN", password, name);
                    reader = new LineReader(stream);
                    string[] answer = reader.ReadLines().FirstOrDefault();
                    if (answer != null && answer[0] == "LOGIN" && answer.Length > 1 && !Enum.TryParse(answer[1], out reply))
                    {
                        reply = LOGIN_REPLY.REFUSED_OTHER;
                    }
                    tcp.ReceiveTimeout = 0;
                }
            }
            catch (Exception ex) when (ex is AggregateException || ex is IOException || ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
            }
            lock (sync)
            {
                LoginReply = reply;
                loggedIn = reply == LOGIN_REPLY.ACCEPTED && connection == tcp;
                if (!loggedIn && connection == tcp)
                {
                    connection = null;
                }
            }
            OnConnect?.Invoke(this, new LoginReply(reply));
            if (reply != LOGIN_REPLY.ACCEPTED)
            {
                tcp.Close();
                return;
            }
            try
            {
                // The lines that came with the answer, then each read as it comes.
                foreach (string[] fields in reader.Buffered().Concat(reader.ReadLines()))
                {
                    if (TakeCall(fields))
                    {
                        continue;
                    }
                    Take(fields);
                    if (!reader.HasBuffered)
                    {
                        OnGatewayChange?.Invoke(this);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
            }
            bool lost;
            lock (sync)
            {
                lost = connection == tcp;
                if (lost)
                {
                    connection = null;
                    loggedIn = false;
                }
            }
            tcp.Close();
            if (lost)
            {
                OnDisconnect?.Invoke(this);
            }
        }

        /// <summary>
        /// A line of a call that the gateway hears: "CALL" with the subscriber's id and the id it
        /// calls (0: this console), "AUDIO" with samples in base64, "ENDCALL".
        /// </summary>
        private bool TakeCall(string[] fields)
        {
            if (fields[0] == "CALL" && fields.Length == 3)
            {
                User from = FindUser(fields[1]);
                User to = fields[2] == "0" ? new User(0, name) { IsLocal = true } : FindUser(fields[2]);
                heardCall = new AudioID(from, DateTime.UtcNow);
                heardIndex = 0;
                OnAudioStart?.Invoke(this, heardCall, from, to);
            }
            else if (fields[0] == "AUDIO" && fields.Length == 2 && heardCall != null)
            {
                OnAudioData?.Invoke(this, heardCall, heardIndex++, Convert.FromBase64String(fields[1]));
            }
            else if (fields[0] == "TEXT" && fields.Length == 3)
            {
                OnTextMessage?.Invoke(this, FindUser(fields[1]), fields[2]);
            }
            else if (fields[0] == "TEXTACK" && fields.Length == 3 && ushort.TryParse(fields[1], out ushort tmsId))
            {
                OnTextMessageAck?.Invoke(this, tmsId, fields[2] == "ok");
            }
            else if (fields[0] == "GPS" && fields.Length == 5)
            {
                System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
                OnGPSDataMsg?.Invoke(this, new GPSDataMsg { user = FindUser(fields[1]), time = DateTime.UtcNow, lat = float.Parse(fields[2], invariant), lon = float.Parse(fields[3], invariant), speed = float.Parse(fields[4], invariant) });
            }
            else if (fields[0] == "ARS" && fields.Length == 3)
            {
                OnARSDataMsg?.Invoke(this, new ARSDataMsg { user = FindUser(fields[1]), time = DateTime.UtcNow, present = fields[2] == "on" });
            }
            else if (fields[0] == "EMERGENCY" && fields.Length == 2)
            {
                OnEmergencyReceive?.Invoke(this, FindUser(fields[1]));
            }
            else if (fields[0] == "CALLALERT" && fields.Length == 2)
            {
                OnCallAlert?.Invoke(this, FindUser(fields[1]));
            }
            else if (fields[0] == "RADIOCHECK" && fields.Length == 3)
            {
                OnRadioCheckResponse?.Invoke(this, FindUser(fields[1]), fields[2] == "ok");
            }
            else if (fields[0] == "PATCH" && fields.Length == 3 && ulong.TryParse(fields[1], out ulong patchId))
            {
                string[] connections = fields[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
                CurrentPatch = new PatchUpdateMsg(patchId, connections);
                OnPatchUpdated?.Invoke(this, patchId, connections);
            }
            else if (fields[0] == "ENDCALL" && heardCall != null)
            {
                AudioID ended = heardCall;
                heardCall = null;
                OnAudioEnd?.Invoke(this, ended);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The subscriber of the id; one the gateway has not told of is known by its id alone.
        /// </summary>
        private User FindUser(string id)
        {
            ulong number = ulong.Parse(id);
            GatewaySubscriber subscriber = Subscribers.FirstOrDefault(s => s.User.id == number);
            return subscriber != null ? subscriber.User : new User(number, id) { isMototrboRadio = true };
        }

        /// <summary>
        /// One line of what the gateway reports.
        /// </summary>
        private void Take(string[] fields)
        {
            lock (sync)
            {
                switch (fields[0])
                {
                    case "GATEWAY" when fields.Length == 5:
                        GatewayName = fields[1];
                        GatewayMajVers = ushort.Parse(fields[2]);
                        GatewayMinVers = ushort.Parse(fields[3]);
                        GatewayBuildVers = ushort.Parse(fields[4]);
                        break;
                    case "CLOCK" when fields.Length == 2:
                        clockOffset = DateTime.Parse(fields[1], null, System.Globalization.DateTimeStyles.RoundtripKind).ToUniversalTime() - DateTime.UtcNow;
                        break;
                    case "RADIO" when fields.Length == 2:
                        RadioFirmwareVersion = fields[1];
                        break;
                    case "ZONE" when fields.Length >= 3:
                        Zone zone = new Zone { id = ushort.Parse(fields[1]), name = fields[2], visible = true };
                        zone.channels = fields.Skip(3).Select(c => c.Split('=')).Select(c => new Channel { id = ushort.Parse(c[0].Trim()), name = c.Last().Trim(), visible = true }).ToArray();
                        zones = zones.Where(z => z.id != zone.id).Concat(new[] { zone }).ToArray();
                        break;
                    case "SUBSCRIBER" when fields.Length == 5:
                        User user = new User(ulong.Parse(fields[1]), fields[4]) { isGroup = fields[2] == "talkgroup", isMototrboRadio = true };
                        subscribers.RemoveAll(s => s.User.id == user.id);
                        subscribers.Add(new GatewaySubscriber(user, fields[3].Split(',').Select(g => g.Trim()).Where(g => g.Length > 0).ToArray()));
                        break;
                    case "REMOVE" when fields.Length == 2:
                        subscribers.RemoveAll(s => s.User.id == ulong.Parse(fields[1]));
                        break;
                }
            }
        }

        private static void Send(TcpClient tcp, params string[] fields)
        {
            byte[] line = Encoding.UTF8.GetBytes(string.Join("\t", fields.Select(f => f.Replace('\t', ' ').Replace('\n', ' '))) + "\n");
            tcp.GetStream().Write(line, 0, line.Length);
        }

        /// <summary>
        /// Keys the radio to talk to the user, when the gateway has its radio: the gateway hears
        /// "TX", the user's id and name and the audio's id.
        /// </summary>
        public TransmitResponse TransmitRequest(AUDIO_DIRECTION dir, User user, AudioID aid, OnTransmitStatusChangeDel onTransmitStatusChange)
        {
            if (!IsRadioConnected || !SendLine("TX", user.id.ToString(), user.name ?? "", aid.ToString()))
            {
                return TransmitResponse.REFUSED;
            }
            sendAudioState = SENDAUDIOSTATE.SENDING;
            onTransmitStatusChange?.Invoke(aid, sendAudioState);
            return TransmitResponse.GRANTED;
        }

        /// <summary>
        /// Samples of the transmit (16-bit mono at 11025 a second), as "AUDIO" and their base64.
        /// </summary>
        public void TransmitData(byte[] data, bool audioFromMicrophone)
        {
            if (sendAudioState == SENDAUDIOSTATE.SENDING && data.Length > 0)
            {
                SendLine("AUDIO", Convert.ToBase64String(data));
            }
        }

        /// <summary>
        /// Dekeys the radio.
        /// </summary>
        public void EndTransmit()
        {
            if (sendAudioState == SENDAUDIOSTATE.SENDING)
            {
                sendAudioState = SENDAUDIOSTATE.IDLE;
                SendLine("ENDTX");
            }
        }

        public SENDAUDIOSTATE sendAudioState { get; private set; }

        /// <summary>
        /// Sends a line on the connection; false when there is none.
        /// </summary>
        private bool SendLine(params string[] fields)
        {
            lock (sync)
            {
                try
                {
                    if (connection == null || !loggedIn)
                    {
                        return false;
                    }
                    Send(connection, fields);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends the user's radio a call alert ("CALLALERT" and its id).
        /// </summary>
        public void SendCallAlert(User user)
        {
            SendLine("CALLALERT", user.id.ToString());
        }

        /// <summary>
        /// Asks the user's radio to answer a radio check ("RADIOCHECK" and its id);
        /// OnRadioCheckResponse tells the answer.
        /// </summary>
        public void SendRadioCheck(User user)
        {
            SendLine("RADIOCHECK", user.id.ToString());
        }

        /// <summary>
        /// Sends the user's radio a text ("TEXT", its id, the text's id and the text); the id
        /// comes back with OnTextMessageAck.
        /// </summary>
        public ushort SendTextMessage(User user, string text)
        {
            ushort tmsId;
            lock (sync)
            {
                tmsId = ++lastTmsId;
            }
            SendLine("TEXT", user.id.ToString(), tmsId.ToString(), text);
            return tmsId;
        }

        /// <summary>
        /// Asks the user's radio for its position ("LOCATE" and its id); the answer comes as a
        /// position (OnGPSDataMsg), if the radio gives one.
        /// </summary>
        public void ImmediateLocationRequest(User user, bool unused)
        {
            SendLine("LOCATE", user.id.ToString());
        }

        /// <summary>
        /// Whether the client is logged in to its gateway.
        /// </summary>
        public bool IsConnected()
        {
            lock (sync)
            {
                return loggedIn;
            }
        }

        /// <summary>
        /// Whether the gateway has its radio.
        /// </summary>
        public bool IsRadioConnected
        {
            get { return IsConnected() && RadioFirmwareVersion.Length > 0; }
        }

        public CALL_DIRECTION CallDirection
        {
            get { return sendAudioState == SENDAUDIOSTATE.SENDING ? CALL_DIRECTION.TRANSMIT : CALL_DIRECTION.IDLE; }
        }

        /// <summary>
        /// Raises or clears the radio's emergency ("EMERGENCY", on or off).
        /// </summary>
        public void SetEmergencyState(bool emergency)
        {
            SendLine("EMERGENCY", emergency ? "on" : "off");
        }

        /// <summary>
        /// Presses one of the radio's buttons ("BUTTON", the button and how).
        /// </summary>
        public void PressButton(PUI_ID button, PUI_STATE state)
        {
            SendLine("BUTTON", button.ToString(), state.ToString());
        }

        /// <summary>
        /// Restarts the gateway's radio ("RESET").
        /// </summary>
        public void ResetRadio()
        {
            SendLine("RESET");
        }

        /// <summary>
        /// Moves the radio to a zone and channel ("CHANNEL", the zone's id and the channel's).
        /// </summary>
        public void ChangeChannel(ushort zone, ushort channel)
        {
            SendLine("CHANNEL", zone.ToString(), channel.ToString());
        }

        /// <summary>
        /// Splits what the gateway sends into lines of tab-separated fields, and tells whether more
        /// lines have come than were taken.
        /// </summary>
        private class LineReader
        {
            private readonly Stream stream;
            private readonly byte[] buffer = new byte[8192];
            private readonly MemoryStream partLine = new MemoryStream();
            private readonly Queue<string[]> lines = new Queue<string[]>();

            public LineReader(Stream stream)
            {
                this.stream = stream;
            }

            public bool HasBuffered
            {
                get { return lines.Count > 0; }
            }

            public IEnumerable<string[]> Buffered()
            {
                while (lines.Count > 0)
                {
                    yield return lines.Dequeue();
                }
            }

            /// <summary>
            /// The lines, read as they come, until the gateway hangs up.
            /// </summary>
            public IEnumerable<string[]> ReadLines()
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        if (buffer[i] == '\n')
                        {
                            lines.Enqueue(Encoding.UTF8.GetString(partLine.ToArray()).TrimEnd('\r').Split('\t'));
                            partLine.SetLength(0);
                        }
                        else
                        {
                            partLine.WriteByte(buffer[i]);
                        }
                    }
                    while (lines.Count > 0)
                    {
                        yield return lines.Dequeue();
                    }
                }
            }
        }
    }

    public enum SENDAUDIOSTATE
    {
        IDLE,
        SENDING
    }

    /// <summary>
    /// Where a transmit goes: over the radio, or to the other consoles.
    /// </summary>
    public enum AUDIO_DIRECTION
    {
        RADIO,
        INTERCOM
    }

    public enum TransmitResponse
    {
        GRANTED,
        REFUSED
    }

    public delegate void OnTransmitStatusChangeDel(AudioID aid, SENDAUDIOSTATE state);

    public enum CALL_DIRECTION
    {
        IDLE,
        TRANSMIT,
        RECEIVE
    }

    /// <summary>
    /// The radio's programmable buttons.
    /// </summary>
    public enum PUI_ID
    {
        PUI_P_BUTTON_1,
        PUI_P_BUTTON_2,
        PUI_P_BUTTON_3,
        PUI_P_BUTTON_4,
        BUTTON_EMERGENCY,
        BUTTON_TOUCH_P4_BACK
    }

    public enum PUI_STATE
    {
        PUI_STATE_P_BUTTON_PRESS,
        PUI_STATE_P_BUTTON_HOLD,
        PRESS_AND_RELEASE,
        PRESS_ONLY
    }
}
