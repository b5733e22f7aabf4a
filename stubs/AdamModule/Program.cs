// Stand-in for an Advantech ADAM-6000 module (a device that is not here): listens on 127.0.0.1 for
// Modbus/TCP, reports its module type (Report Server ID), answers reads of its digital inputs
// (discrete inputs) and outputs (coils), prints each output that is set, and takes typed commands
// on stdin that change its inputs.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdamModule
{
    /// <summary>
    /// <c>mono AdamModule.exe [--port N] [--type Adam6050] [--inputs N] [--outputs N]</c>. The port
    /// is 502 by default, the type Adam6050 with 12 inputs and 6 outputs. Typed on stdin:
    /// <c>input | pin | on</c> (or <c>off</c>) sets an input, <c>quit</c> stops it.
    /// </summary>
    public static class Program
    {
        private static readonly object sync = new object();
        private static bool[] inputs;
        private static bool[] outputs;
        private static string type = "Adam6050";

        public static int Main(string[] args)
        {
            int port = 502, inputCount = 12, outputCount = 6;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--type": type = args[i + 1]; break;
                    case "--inputs": inputCount = int.Parse(args[i + 1]); break;
                    case "--outputs": outputCount = int.Parse(args[i + 1]); break;
                }
            }
            inputs = new bool[inputCount];
            outputs = new bool[outputCount];
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine(type + " listening on 127.0.0.1:" + port + ", " + inputCount + " inputs, " + outputCount + " outputs");
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Console.WriteLine("connection from " + client.Client.RemoteEndPoint);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] fields = line.Split('|').Select(f => f.Trim()).ToArray();
                if (fields[0] == "quit")
                    break;
                int pin;
                if (fields[0] == "input" && fields.Length == 3 && int.TryParse(fields[1], out pin) && pin >= 0 && pin < inputs.Length)
                {
                    lock (sync)
                        inputs[pin] = fields[2] == "on";
                    Console.WriteLine("input " + pin + " " + (fields[2] == "on" ? "on" : "off"));
                }
                else
                    Console.WriteLine("unknown command: " + line);
            }
            return 0;
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] header = Read(stream, 7);
                        byte[] pdu = Read(stream, ((header[4] << 8) | header[5]) - 1);
                        byte[] answer = Answer(pdu);
                        byte[] frame = new byte[7 + answer.Length];
                        Array.Copy(header, frame, 4);
                        frame[4] = (byte)((answer.Length + 1) >> 8);
                        frame[5] = (byte)(answer.Length + 1);
                        frame[6] = header[6];
                        answer.CopyTo(frame, 7);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] Read(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int got = stream.Read(buffer, read, count - read);
                if (got == 0)
                    throw new IOException("closed");
                read += got;
            }
            return buffer;
        }

        /// <summary>
        /// The answer to a request: functions 1 (coils), 2 (discrete inputs), 5 (write a coil) and
        /// 17 (Report Server ID); anything else is exception 1, an address out of range 2.
        /// </summary>
        private static byte[] Answer(byte[] pdu)
        {
            byte function = pdu[0];
            lock (sync)
            {
                switch (function)
                {
                    case 0x01:
                    case 0x02:
                        {
                            bool[] bits = function == 0x01 ? outputs : inputs;
                            // Only the end of the range is checked here, so a count of zero gets
                            // an answer with no data bytes. The Modbus standard asks for a count
                            // from 1 to 2000 and answers any other count with exception 3.
                            int start = (pdu[1] << 8) | pdu[2], count = (pdu[3] << 8) | pdu[4];
                            if (start + count > bits.Length)
                                return new byte[] { (byte)(function | 0x80), 2 };
                            byte[] answer = new byte[2 + (count + 7) / 8];
                            answer[0] = function;
                            answer[1] = (byte)((count + 7) / 8);
                            for (int i = 0; i < count; i++)
                                if (bits[start + i])
                                    answer[2 + i / 8] |= (byte)(1 << (i % 8));
                            return answer;
                        }
                    case 0x05:
                        {
                            int pin = (pdu[1] << 8) | pdu[2];
                            if (pin >= outputs.Length)
                                return new byte[] { (byte)(function | 0x80), 2 };
                            // Only the high byte of the value is read here: 0xFF sets the coil
                            // high and any other byte sets it low. The Modbus standard takes only
                            // FF00 (on) and 0000 (off) and answers any other value with exception
                            // 3.
                            outputs[pin] = pdu[3] == 0xFF;
                            Console.WriteLine("output " + pin + " " + (outputs[pin] ? "high" : "low"));
                            return pdu;
                        }
                    case 0x11:
                        {
                            byte[] id = Encoding.ASCII.GetBytes(type).Concat(new byte[] { 0xFF }).ToArray();
                            return new[] { function, (byte)id.Length }.Concat(id).ToArray();
                        }
                    default:
                        return new byte[] { (byte)(function | 0x80), 1 };
                }
            }
        }
    }
}
