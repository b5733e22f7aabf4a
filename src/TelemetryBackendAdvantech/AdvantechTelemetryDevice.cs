/*
 * Talks Modbus/TCP to an ADAM-6000 module and exposes its digital pins through the
 * TelemetryBackend interfaces. Open runs Connect, which opens the socket, asks the module's type
 * with Report Server ID and reads its inputs and coils. A timer then calls Poll at the poll rate:
 * it rereads both bit sets, raises a change event for each input pin whose level differs, and on
 * any failure closes the link so the next tick reconnects. One lock guards the socket and the
 * cached input and output arrays, and output pins write through the same Request path that polling
 * uses.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Advantech.Adam;
using TelemetryBackend;

namespace TelemetryBackendAdvantech
{
    /// <summary>
    /// The pins of an ADAM-6000 module type: digital inputs and outputs (the analog types are not
    /// supported, so they have none).
    /// </summary>
    public class AdamInfo
    {
        public Adam6000Type AdamType { get; set; }
        public int AnalogInTotal { get { return 0; } }
        public int AnalogOutTotal { get { return 0; } }

        public int DigitalInTotal
        {
            // Inputs: 6050 and 6051 have 12, 6052 has 8, None has 0, and every other type is given
            // 6.
            get { return AdamType == Adam6000Type.Adam6050 || AdamType == Adam6000Type.Adam6051 ? 12 : AdamType == Adam6000Type.Adam6052 ? 8 : AdamType == Adam6000Type.None ? 0 : 6; }
        }

        public int DigitalOutTotal
        {
            // Outputs: 6 for 6050, 6060 and 6066, 2 for 6051, 8 for 6052, and none for any other
            // type.
            get { return AdamType == Adam6000Type.Adam6050 || AdamType == Adam6000Type.Adam6060 || AdamType == Adam6000Type.Adam6066 ? 6 : AdamType == Adam6000Type.Adam6051 ? 2 : AdamType == Adam6000Type.Adam6052 ? 8 : 0; }
        }

        public bool HasDigitalPins
        {
            get { return DigitalInTotal + DigitalOutTotal > 0; }
        }

        public AdamInfo()
        {
        }

        public AdamInfo(Adam6000Type type)
        {
            AdamType = type;
        }
    }

    public static class AdvantechUtil
    {
        /// <summary>
        /// The module types that the console works with: those with digital pins.
        /// </summary>
        public static Adam6000Type[] SupportedModuleTypes
        {
            // DigitalInTotal is at least 6 for every value but None, so this keeps every enum
            // value except None.
            get { return ((Adam6000Type[])Enum.GetValues(typeof(Adam6000Type))).Where(t => new AdamInfo(t).HasDigitalPins).ToArray(); }
        }

        /// <summary>
        /// The module type of this name; None for a name that is none.
        /// </summary>
        public static Adam6000Type getModuleTypeFrom(string type)
        {
            Adam6000Type parsed;
            // TryParse is case-sensitive and also accepts numeric text, so IsDefined turns a
            // number with no member into None; null or unknown text gives None too.
            return Enum.TryParse(type, out parsed) && Enum.IsDefined(typeof(Adam6000Type), parsed) ? parsed : Adam6000Type.None;
        }
    }

    public class NetworkSettings
    {
        public NetworkSettings(IPAddress address, int port, TimeSpan connectTimeout, TimeSpan sendTimeout, TimeSpan receiveTimeout, TimeSpan pollRate)
        {
            Address = address;
            Port = port;
            ConnectTimeout = connectTimeout;
            SendTimeout = sendTimeout;
            ReceiveTimeout = receiveTimeout;
            PollRate = pollRate;
        }

        public IPAddress Address { get; private set; }
        public int Port { get; private set; }
        public TimeSpan ConnectTimeout { get; private set; }
        public TimeSpan SendTimeout { get; private set; }
        public TimeSpan ReceiveTimeout { get; private set; }
        public TimeSpan PollRate { get; private set; }
    }

    /// <summary>
    /// An ADAM-6000 module over Modbus/TCP: Report Server ID tells its type, the discrete inputs
    /// (function 2) are its digital inputs and the coils (functions 1 and 5) its digital outputs,
    /// from pin 0. After Open it polls at the poll rate, connecting again when a poll fails.
    /// </summary>
    public class AdvantechTelemetryDevice : ITelemetryDevice
    {
        private readonly NetworkSettings settings;
        private readonly object sync = new object();
        private TcpClient tcp;
        private NetworkStream stream;
        /// <summary>
        /// Incremented before each request; the answer must echo it.
        /// </summary>
        private ushort transaction;
        private Timer pollTimer;
        /// <summary>
        /// Set to 1 while a Poll runs; timer callbacks can overlap, and a tick that finds it set
        /// skips.
        /// </summary>
        private int polling;
        /// <summary>
        /// Empty until Connect reads the module, so no output pin is handed out and no input change
        /// is reported before then.
        /// </summary>
        private bool[] inputs = new bool[0];
        private bool[] outputs = new bool[0];
        private bool available;
        private bool disposed;

        public event Action<int, bool> OnDigitalInputChanged;
        public event Action<bool> OnAvailabilityChanged;

        public AdvantechTelemetryDevice(NetworkSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The type that the module reported; None until it answered.
        /// </summary>
        public Adam6000Type AdamType { get; private set; }

        public bool IsAvailable
        {
            get { return available; }
        }

        /// <summary>
        /// Connects, asks the module's type and reads its pins, then polls; a module that does not
        /// answer throws, and is polled no more.
        /// </summary>
        public void Open()
        {
            Connect();
            SetAvailable(true);
            // Reached only when Connect succeeded; the first poll comes one poll rate later.
            pollTimer = new Timer(state => Poll(), null, settings.PollRate, settings.PollRate);
        }

        private void Connect()
        {
            lock (sync)
            {
                // Drops any earlier socket, so a reconnect starts from a fresh stream.
                Close();
                // These millisecond timeouts bound each blocking Read and Write, so a silent
                // module makes a poll fail instead of hang.
                TcpClient client = new TcpClient { SendTimeout = (int)settings.SendTimeout.TotalMilliseconds, ReceiveTimeout = (int)settings.ReceiveTimeout.TotalMilliseconds };
                try
                {
                    // Wait returns false on timeout, and a failed connect surfaces as an
                    // AggregateException that is unwrapped below. The TimeoutException thrown here
                    // falls to the plain catch, so the client is closed on every failure path.
                    if (!client.ConnectAsync(settings.Address, settings.Port).Wait(settings.ConnectTimeout))
                        throw new TimeoutException("The module at " + settings.Address + ":" + settings.Port + " did not answer.");
                }
                catch (AggregateException e)
                {
                    client.Close();
                    throw e.InnerException;
                }
                catch
                {
                    client.Close();
                    throw;
                }
                tcp = client;
                stream = client.GetStream();
                // Report Server ID; its data is a byte count, then the id bytes. For a count of 9
                // followed by the ASCII text Adam6050 and 0xFF, the name becomes Adam6050. A name
                // that matches no type gives None, whose zero pin counts make the two reads below
                // send nothing.
                byte[] id = Request(0x11, new byte[0]);
                // The server id is the type's name, then the run indicator (0xFF).
                AdamType = AdvantechUtil.getModuleTypeFrom(Encoding.ASCII.GetString(id.Skip(1).Take(id[0]).Where(b => b != 0xFF).ToArray()));
                AdamInfo info = new AdamInfo(AdamType);
                // Function 2 reads discrete inputs and function 1 reads coils, both from address
                // 0. These array lengths fix the counts that every later poll reads.
                inputs = ReadBits(0x02, info.DigitalInTotal);
                outputs = ReadBits(0x01, info.DigitalOutTotal);
            }
        }

        private void Poll()
        {
            if (Interlocked.Exchange(ref polling, 1) == 1)
                return;
            try
            {
                bool[] before, now;
                lock (sync)
                {
                    // Dispose sets this under the same lock, so a tick that was queued before the
                    // timer stopped does not reconnect.
                    if (disposed)
                        return;
                    // After a failed poll, Close leaves tcp null; reconnecting also rereads the
                    // type and both pin sets.
                    if (tcp == null)
                        Connect();
                    // Taken after any reconnect, so the fresh read is the baseline and changes
                    // made during an outage raise no events.
                    before = inputs;
                    now = ReadBits(0x02, inputs.Length);
                    outputs = ReadBits(0x01, outputs.Length);
                    inputs = now;
                }
                // Events are raised outside the lock, so handlers do not hold up writes from other
                // threads.
                SetAvailable(true);
                for (int pin = 0; pin < now.Length && pin < before.Length; pin++)
                {
                    if (now[pin] != before[pin])
                        OnDigitalInputChanged?.Invoke(pin, now[pin]);
                }
            }
            catch (Exception)
            {
                // Any failure in the try, including one thrown by an input-change handler, closes
                // the link, and the next tick reconnects.
                lock (sync)
                {
                    Close();
                }
                SetAvailable(false);
            }
            finally
            {
                Interlocked.Exchange(ref polling, 0);
            }
        }

        private void SetAvailable(bool now)
        {
            // Raises the event only on a real change, so repeated successful polls stay silent.
            bool changed = available != now;
            available = now;
            if (changed)
                OnAvailabilityChanged?.Invoke(now);
        }

        public IWriteableDigitalPin GetDigitalOutputPin(int pin)
        {
            lock (sync)
            {
                // Out-of-range pins, and every pin before a successful connect, give null. The pin
                // object keeps only the index.
                return pin >= 0 && pin < outputs.Length ? new DigitalOutput(this, pin) : null;
            }
        }

        /// <summary>
        /// A Modbus request of the function with its data; the answer's data, after the function
        /// code. An exception answer throws.
        /// </summary>
        private byte[] Request(byte function, byte[] data)
        {
            if (stream == null)
                throw new InvalidOperationException("The module is not connected.");
            // Builds the MBAP header: transaction id big-endian, protocol id left at 0, a length
            // that counts unit id, function and data, and unit id 1. For a 12-pin ReadBits, the
            // data is 4 bytes, the frame is 12 bytes and the length field is 6.
            ushort id = ++transaction;
            byte[] frame = new byte[8 + data.Length];
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            frame[4] = (byte)((data.Length + 2) >> 8);
            frame[5] = (byte)(data.Length + 2);
            frame[6] = 1;
            frame[7] = function;
            data.CopyTo(frame, 8);
            stream.Write(frame, 0, frame.Length);
            // The answer header is 7 bytes and its length counts the unit id, so length - 1 bytes
            // follow: the function code, then the data.
            byte[] header = ReadExactly(7);
            int length = (header[4] << 8) | header[5];
            byte[] body = ReadExactly(length - 1);
            // Checked only after the whole body is read, so the stream stays aligned for the next
            // request.
            if (((header[0] << 8) | header[1]) != id)
                throw new InvalidOperationException("The module answered another request.");
            // An exception answer echoes the function with its high bit set, followed by the
            // exception code.
            if (body[0] == (function | 0x80))
                throw new InvalidOperationException("The module refused function " + function + ": exception " + body[1]);
            return body.Skip(1).ToArray();
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                // Read may return fewer bytes than asked for; zero means the module closed the
                // connection.
                int got = stream.Read(buffer, read, count - read);
                if (got == 0)
                    throw new InvalidOperationException("The module closed the connection.");
                read += got;
            }
            return buffer;
        }

        private bool[] ReadBits(byte function, int count)
        {
            if (count == 0)
                return new bool[0];
            // The request data is start address 0 and the quantity, big-endian. The answer is a
            // byte count, then bits packed low bit first: of 12 inputs, pin 9 is bit 1 of the
            // second data byte.
            byte[] answer = Request(function, new byte[] { 0, 0, (byte)(count >> 8), (byte)count });
            return Enumerable.Range(0, count).Select(i => (answer[1 + i / 8] & (1 << (i % 8))) != 0).ToArray();
        }

        private void WriteOutput(int pin, bool high)
        {
            lock (sync)
            {
                // Write Single Coil takes the coil address, then 0xFF00 for on or 0x0000 for off.
                // The cache changes only after the module accepts, because a refusal or a lost
                // link throws first.
                Request(0x05, new byte[] { (byte)(pin >> 8), (byte)pin, (byte)(high ? 0xFF : 0), 0 });
                outputs[pin] = high;
            }
        }

        private bool ReadOutput(int pin)
        {
            lock (sync)
            {
                // The cached level from the last poll or write; no request is sent.
                return outputs[pin];
            }
        }

        private void Close()
        {
            // Callers hold sync. Clearing stream makes Request throw until the next Connect.
            stream = null;
            tcp?.Close();
            tcp = null;
        }

        public void Dispose()
        {
            pollTimer?.Dispose();
            lock (sync)
            {
                disposed = true;
                Close();
            }
            SetAvailable(false);
        }

        private class DigitalOutput : IWriteableDigitalPin
        {
            private readonly AdvantechTelemetryDevice device;
            private readonly int pin;

            public DigitalOutput(AdvantechTelemetryDevice device, int pin)
            {
                this.device = device;
                this.pin = pin;
            }

            public void WriteValue(bool value)
            {
                device.WriteOutput(pin, value);
            }

            public void Toggle()
            {
                // Flips the cached level, as of the last poll or write.
                device.WriteOutput(pin, !device.ReadOutput(pin));
            }

            /// <summary>
            /// The level now, and the other one when the length has passed.
            /// </summary>
            public void Pulse(bool high, TimeSpan length)
            {
                device.WriteOutput(pin, high);
                // The second write runs on the thread pool after the delay, so the call returns at
                // once and a failure of that write does not reach the caller. A negative length is
                // clamped to zero because Task.Delay rejects it.
                System.Threading.Tasks.Task.Delay(length < TimeSpan.Zero ? TimeSpan.Zero : length).ContinueWith(delay => device.WriteOutput(pin, !high));
            }
        }
    }
}
