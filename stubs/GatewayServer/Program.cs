// Stand-in for a radio gateway (a host that is not here): listens on 127.0.0.1 for the consoles'
// connections in the plain-line protocol of the client stand-in (stubs/Gateway), reports its name,
// versions, radio, clock, zones and subscribers, logs what each console sends (a transmit as whom
// it went to, how long and how many bytes; an emergency raised or cleared; the zone and channel a
// console moves the radio to), and takes typed
// commands on stdin for what the gateway tells its consoles (a call: "call | from | file.wav [| to]").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GatewayServer
{
    /// <summary>
    /// <c>mono GatewayServer.exe [--port N] [--password P] [--name NAME] [--lines N]
    /// [--firmware F] [subscriber file]</c>. The port is 48222 by default; without a password every
    /// password is taken; with --lines, a console beyond that many is told all lines are busy.
    /// The subscriber file, and stdin, hold lines of fields split by '|':
    /// <c>subscriber | id | name | contact groups (split by ',') | radio or talkgroup</c>,
    /// <c>zone | id | name | channel id = channel name | ...</c>; stdin also takes
    /// <c>remove | id</c>, <c>radio | on</c>, <c>radio | off</c> and <c>quit</c>.
    /// </summary>
    public static class Program
    {
        private static readonly object sync = new object();
        private static readonly List<ConsoleConnection> consoles = new List<ConsoleConnection>();
        private static readonly List<string[]> subscribers = new List<string[]>();
        private static readonly List<string[]> zones = new List<string[]>();

        /// <summary>
        /// The last position given for each subscriber (lat, lon, speed), which a locate request
        /// gets.
        /// </summary>
        private static readonly Dictionary<string, string[]> positions = new Dictionary<string, string[]>();
        private static string password;
        private static string gatewayName = "Gateway";
        private static string firmware = "R02.10.00";
        private static bool radioConnected = true;
        private static int lines;
        private static int lastConsoleId;

        public static int Main(string[] args)
        {
            int port = 48222;
            string file = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = int.Parse(value); i++; break;
                    case "--password": password = value; i++; break;
                    case "--name": gatewayName = value; i++; break;
                    case "--lines": lines = int.Parse(value); i++; break;
                    case "--firmware": firmware = value; i++; break;
                    default: file = args[i]; break;
                }
            }
            if (file != null)
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    Command(line, false);
                }
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"GatewayServer {gatewayName} listening on 127.0.0.1:{port}, {subscribers.Count} subscribers");
            new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            string typed;
            while ((typed = Console.ReadLine()) != null)
            {
                if (typed.Trim() == "quit")
                {
                    return 0;
                }
                Command(typed, true);
            }
            // Without stdin the gateway serves until it is stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// One console: its login, then what it sends, until it hangs up.
        /// </summary>
        private static void Serve(TcpClient client)
        {
            ConsoleConnection console = new ConsoleConnection(client, Interlocked.Increment(ref lastConsoleId));
            try
            {
                string line;
                while ((line = console.Reader.ReadLine()) != null)
                {
                    string[] fields = line.Split('\t');
                    if (fields[0] == "AUDIO" && fields.Length == 2)
                    {
                        // The samples of a transmit are counted, not logged.
                        console.TransmitBytes += Convert.FromBase64String(fields[1]).Length;
                        continue;
                    }
                    Console.WriteLine($"console {console.Id}: {line.Replace('\t', ' ')}");
                    if (fields[0] == "LOGIN" && fields.Length >= 3)
                    {
                        Login(console, fields[1], fields[2]);
                    }
                    else if (fields[0] == "TEXT" && fields.Length == 4)
                    {
                        // The radio has the text, when the gateway has its radio and the id is one
                        // of its subscribers.
                        bool delivered;
                        lock (sync)
                        {
                            delivered = radioConnected && subscribers.Exists(s => s[0] == fields[1]);
                        }
                        console.Send("TEXTACK", fields[2], delivered ? "ok" : "fail");
                    }
                    else if (fields[0] == "EMERGENCY" && fields.Length == 2)
                    {
                        Console.WriteLine($"console {console.Id}: emergency {(fields[1] == "on" ? "raised" : "cleared")}");
                    }
                    else if (fields[0] == "CHANNEL" && fields.Length == 3)
                    {
                        // The zone and channel by their names, where the gateway has them.
                        string[] zone;
                        lock (sync)
                        {
                            zone = zones.FirstOrDefault(z => z[0] == fields[1]);
                        }
                        string channel = zone?.Skip(2).Select(c => c.Split('=')).FirstOrDefault(c => c[0].Trim() == fields[2])?.Last().Trim();
                        Console.WriteLine($"console {console.Id}: radio moved to zone {fields[1]}{(zone != null ? " (" + zone[1] + ")" : "")}, channel {fields[2]}{(channel != null ? " (" + channel + ")" : "")}");
                    }
                    else if (fields[0] == "LOCATE" && fields.Length == 2)
                    {
                        // The radio answers with the last position it was given, if any, after the
                        // half second that an answer over the air takes.
                        string[] position;
                        lock (sync)
                        {
                            positions.TryGetValue(fields[1], out position);
                        }
                        if (position != null)
                        {
                            string radio = fields[1];
                            new Thread(() => { Thread.Sleep(500); console.Send(new[] { "GPS", radio }.Concat(position).ToArray()); }) { IsBackground = true }.Start();
                        }
                    }
                    else if (fields[0] == "TX" && fields.Length >= 3)
                    {
                        console.TransmitTo = fields[1] + " (" + fields[2] + ")";
                        console.TransmitStart = DateTime.UtcNow;
                        console.TransmitBytes = 0;
                    }
                    else if (fields[0] == "ENDTX" && console.TransmitTo != null)
                    {
                        Console.WriteLine($"console {console.Id}: transmit to {console.TransmitTo}: {(DateTime.UtcNow - console.TransmitStart).TotalSeconds:0.0} s, {console.TransmitBytes} bytes");
                        console.TransmitTo = null;
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (sync)
            {
                consoles.Remove(console);
            }
            client.Close();
            Console.WriteLine($"console {console.Id} left");
        }

        private static void Login(ConsoleConnection console, string consolePassword, string consoleName)
        {
            lock (sync)
            {
                string reply = password != null && consolePassword != password ? "REFUSED_PASSWORD_INVALID"
                    : lines > 0 && consoles.Count >= lines ? "ALL_LINES_BUSY"
                    : "ACCEPTED";
                Console.WriteLine($"console {console.Id} ({consoleName}) login: {reply}");
                console.Send("LOGIN", reply);
                if (reply != "ACCEPTED")
                {
                    return;
                }
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                console.Send("GATEWAY", gatewayName, version.Major.ToString(), version.Minor.ToString(), version.Build.ToString());
                console.Send("CLOCK", DateTime.UtcNow.ToString("o"));
                console.Send("RADIO", radioConnected ? firmware : "");
                foreach (string[] zone in zones)
                {
                    console.Send(new[] { "ZONE" }.Concat(zone).ToArray());
                }
                foreach (string[] subscriber in subscribers)
                {
                    console.Send(new[] { "SUBSCRIBER" }.Concat(subscriber).ToArray());
                }
                consoles.Add(console);
            }
        }

        /// <summary>
        /// A line of the subscriber file or of stdin; what changes is told to the consoles.
        /// </summary>
        private static void Command(string line, bool typed)
        {
            string[] fields = line.Split('|').Select(f => f.Trim()).ToArray();
            lock (sync)
            {
                switch (fields[0])
                {
                    case "subscriber" when fields.Length == 5 && ulong.TryParse(fields[1], out _) && (fields[4] == "radio" || fields[4] == "talkgroup"):
                        // id, kind, contact groups, name: as the consoles are told it.
                        string[] subscriber = { fields[1], fields[4], fields[3], fields[2] };
                        subscribers.RemoveAll(s => s[0] == subscriber[0]);
                        subscribers.Add(subscriber);
                        Tell(new[] { "SUBSCRIBER" }.Concat(subscriber).ToArray());
                        break;
                    case "remove" when fields.Length == 2 && ulong.TryParse(fields[1], out _):
                        subscribers.RemoveAll(s => s[0] == fields[1]);
                        Tell("REMOVE", fields[1]);
                        break;
                    case "zone" when fields.Length >= 3 && ushort.TryParse(fields[1], out _) && fields.Skip(3).All(c => c.Contains('=') && ushort.TryParse(c.Split('=')[0].Trim(), out _)):
                        zones.RemoveAll(z => z[0] == fields[1]);
                        zones.Add(fields.Skip(1).ToArray());
                        Tell(new[] { "ZONE" }.Concat(fields.Skip(1)).ToArray());
                        break;
                    case "radio" when fields.Length == 2:
                        radioConnected = fields[1] == "on";
                        Tell("RADIO", radioConnected ? firmware : "");
                        break;
                    case "patch" when (fields.Length == 2 || fields.Length == 3) && ulong.TryParse(fields[1], out _):
                        Tell("PATCH", fields[1], fields.Length == 3 ? fields[2] : "");
                        break;
                    case "text" when fields.Length == 3 && ulong.TryParse(fields[1], out _):
                        Tell("TEXT", fields[1], fields[2]);
                        break;
                    case "gps" when fields.Length == 5 && ulong.TryParse(fields[1], out _) && fields.Skip(2).All(f => double.TryParse(f, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)):
                        positions[fields[1]] = fields.Skip(2).ToArray();
                        Tell("GPS", fields[1], fields[2], fields[3], fields[4]);
                        break;
                    case "ars" when fields.Length == 3 && ulong.TryParse(fields[1], out _) && (fields[2] == "on" || fields[2] == "off"):
                        Tell("ARS", fields[1], fields[2]);
                        break;
                    case "emergency" when fields.Length == 2 && ulong.TryParse(fields[1], out _):
                        Tell("EMERGENCY", fields[1]);
                        break;
                    case "callalert" when fields.Length == 2 && ulong.TryParse(fields[1], out _):
                        Tell("CALLALERT", fields[1]);
                        break;
                    case "radiocheck" when fields.Length == 3 && ulong.TryParse(fields[1], out _) && (fields[2] == "ok" || fields[2] == "fail"):
                        Tell("RADIOCHECK", fields[1], fields[2]);
                        break;
                    case "call" when (fields.Length == 3 || fields.Length == 4) && ulong.TryParse(fields[1], out _):
                        // A call from the subscriber to the consoles (or to a talk group), with the
                        // samples of a wave file.
                        byte[] samples = ReadWave(fields[2]);
                        if (samples == null)
                        {
                            Console.WriteLine("call: " + fields[2] + " is no 16-bit mono wave file at 11025 samples a second");
                            return;
                        }
                        string to = fields.Length == 4 ? fields[3] : "0";
                        new Thread(() => Call(fields[1], to, samples)) { IsBackground = true }.Start();
                        break;
                    case "":
                        break;
                    default:
                        if (!fields[0].StartsWith("#"))
                        {
                            Console.WriteLine("not understood: " + line);
                        }
                        return;
                }
            }
            if (typed && fields[0] != "")
            {
                Console.WriteLine($"{fields[0]}: told {consoles.Count} consoles");
            }
        }

        /// <summary>
        /// Tells the consoles the call as it goes: "CALL" with from and to (0: the consoles), its
        /// samples a tenth of a second at a time as "AUDIO" lines, then "ENDCALL".
        /// </summary>
        private static void Call(string from, string to, byte[] samples)
        {
            const int chunk = 2205;
            lock (sync)
            {
                Tell("CALL", from, to);
            }
            for (int offset = 0; offset < samples.Length; offset += chunk)
            {
                string data = Convert.ToBase64String(samples, offset, Math.Min(chunk, samples.Length - offset));
                lock (sync)
                {
                    Tell("AUDIO", data);
                }
                Thread.Sleep(100);
            }
            lock (sync)
            {
                Tell("ENDCALL");
            }
            Console.WriteLine($"call from {from}: {samples.Length} bytes told");
        }

        /// <summary>
        /// The samples of a wave file of 16-bit mono PCM at 11025 samples a second; null for any
        /// other file.
        /// </summary>
        private static byte[] ReadWave(string path)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    if (new string(reader.ReadChars(4)) != "RIFF" || reader.ReadInt32() < 0 || new string(reader.ReadChars(4)) != "WAVE")
                    {
                        return null;
                    }
                    bool format = false;
                    while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                    {
                        string id = new string(reader.ReadChars(4));
                        int size = reader.ReadInt32();
                        byte[] chunk = reader.ReadBytes(size + size % 2);
                        if (id == "fmt ")
                        {
                            format = BitConverter.ToInt16(chunk, 0) == 1 && BitConverter.ToInt16(chunk, 2) == 1
                                && BitConverter.ToInt32(chunk, 4) == 11025 && BitConverter.ToInt16(chunk, 14) == 16;
                        }
                        else if (id == "data")
                        {
                            return format ? chunk.Take(size).ToArray() : null;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            return null;
        }

        private static void Tell(params string[] fields)
        {
            foreach (ConsoleConnection console in consoles)
            {
                console.Send(fields);
            }
        }

        /// <summary>
        /// A console's connection: lines of tab-separated fields each way.
        /// </summary>
        private class ConsoleConnection
        {
            private readonly StreamWriter writer;

            public ConsoleConnection(TcpClient client, int id)
            {
                Id = id;
                NetworkStream stream = client.GetStream();
                Reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }

            public int Id { get; private set; }

            public StreamReader Reader { get; private set; }

            /// <summary>
            /// The one the console transmits to (id and name), while it does; when it began, and
            /// the bytes of its samples so far.
            /// </summary>
            public string TransmitTo { get; set; }

            public DateTime TransmitStart { get; set; }

            public long TransmitBytes { get; set; }

            public void Send(params string[] fields)
            {
                try
                {
                    writer.WriteLine(string.Join("\t", fields));
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
