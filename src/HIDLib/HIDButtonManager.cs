/*
 * Finds HID devices whose input reports carry Button-page usages and raises an event when one of
 * those buttons changes. GetAvailableDevices lists the devices through HidSharp and wraps each one
 * that has buttons. Start opens each such device, keeps its stream in a list shared with Dispose,
 * and runs one background thread per device to parse its reports. OnButtonDown and OnButtonUp fire
 * on those device threads, so a handler that touches the UI must marshal the call itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FileLogLib;
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Input;

namespace HIDLib
{
    /// <summary>
    /// The attached USB HID devices that have buttons (usages of the HID Button page). While Start
    /// has them open, each button's press and release are raised from a reading thread of its
    /// device.
    /// </summary>
    public class HIDButtonManager : IDisposable
    {
        /// <summary>
        /// A HID usage here is one 32-bit value, with the usage page in the high 16 bits and the
        /// usage ID in the low 16 bits; page 9 is Button.
        /// </summary>
        private const uint ButtonPage = 9;
        private readonly List<HidStream> streams = new List<HidStream>();

        public event Action<HIDButtonDevice, HIDButtonConfig> OnButtonDown;
        public event Action<HIDButtonDevice, HIDButtonConfig> OnButtonUp;

        public HIDButtonDevice[] GetAvailableDevices()
        {
            List<HIDButtonDevice> devices = new List<HIDButtonDevice>();
            foreach (HidDevice device in DeviceList.Local.GetHidDevices())
            {
                try
                {
                    // Shifting right by 16 keeps the page. Distinct drops a button that appears in
                    // several reports. Usage 0x00090003 becomes "Button 3".
                    HIDButtonConfig[] buttons = device.GetReportDescriptor().InputReports.SelectMany(r => r.GetAllUsages())
                        .Where(u => u >> 16 == ButtonPage).Distinct().Select(u => new HIDButtonConfig { Name = "Button " + (u & 0xFFFF), Usage = u }).ToArray();
                    if (buttons.Length > 0)
                    {
                        devices.Add(new HIDButtonDevice { Name = device.GetFriendlyName(), VendorId = device.VendorID, ProductId = device.ProductID, ButtonList = buttons, Device = device });
                    }
                }
                catch (Exception e)
                {
                    // A device whose descriptor cannot be read (no access) is left out.
                    FileLog.Debug("HID device " + device.DevicePath + " left out: " + e.Message);
                }
            }
            return devices.ToArray();
        }

        /// <summary>
        /// Opens each device with buttons and reads its reports until Dispose.
        /// </summary>
        public void Start()
        {
            foreach (HIDButtonDevice device in GetAvailableDevices())
            {
                HidStream stream;
                // When TryOpen fails, for a busy or vanished device, the device is skipped without
                // a log entry or a thread.
                if (device.Device.TryOpen(out stream))
                {
                    // With an infinite timeout, the reading thread waits between presses instead
                    // of failing on a timeout.
                    stream.ReadTimeout = Timeout.Infinite;
                    // The lock is needed because Dispose may clear the list from another thread.
                    lock (streams)
                    {
                        streams.Add(stream);
                    }
                    // A background thread does not keep the process alive while it is blocked
                    // waiting for input.
                    new Thread(() => Read(device, stream)) { IsBackground = true, Name = "HID " + device.Name }.Start();
                }
            }
        }

        private void Read(HIDButtonDevice device, HidStream stream)
        {
            ReportDescriptor descriptor = device.Device.GetReportDescriptor();
            // The receiver splits the stream into reports. There is one parser per device item,
            // and each parser remembers earlier values, so HasChanged reports only differences.
            HidDeviceInputReceiver receiver = descriptor.CreateHidDeviceInputReceiver();
            DeviceItemInputParser[] parsers = descriptor.DeviceItems.Select(item => item.CreateDeviceItemInputParser()).ToArray();
            // The buffer is sized to the device's longest input report, so any report fits.
            byte[] buffer = new byte[device.Device.GetMaxInputReportLength()];
            receiver.Start(stream);
            // The loop ends once the receiver says it is no longer running.
            while (receiver.WaitHandle.WaitOne() && receiver.IsRunning)
            {
                Report report;
                while (receiver.TryRead(buffer, 0, out report))
                {
                    foreach (DeviceItemInputParser parser in parsers.Where(p => p.TryParseReport(buffer, 0, report)))
                    {
                        // Drains every changed value. A report in which several buttons changed
                        // raises one event per button.
                        while (parser.HasChanged)
                        {
                            DataValue value = parser.GetValue(parser.GetNextChangedIndex());
                            // A value for a non-button usage matches no listed button and is
                            // ignored.
                            HIDButtonConfig button = device.ButtonList.FirstOrDefault(b => value.Usages.Contains(b.Usage));
                            // A non-zero logical value means pressed; zero means released.
                            if (button != null)
                            {
                                (value.GetLogicalValue() != 0 ? OnButtonDown : OnButtonUp)?.Invoke(device, button);
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (streams)
            {
                // Streams are disposed under the same lock that Start adds them with. Clearing the
                // list lets a later Start begin empty.
                streams.ForEach(stream => stream.Dispose());
                streams.Clear();
            }
        }
    }

    public class HIDButtonDevice
    {
        public string Name { get; set; }
        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public HIDButtonConfig[] ButtonList { get; set; }
        /// <summary>
        /// This is the HidSharp handle that Start opens and Read parses. It is internal, so callers
        /// see only the descriptive fields.
        /// </summary>
        internal HidDevice Device { get; set; }
    }

    /// <summary>
    /// A button of a device, named after its number on the Button page ("Button 1").
    /// </summary>
    public class HIDButtonConfig
    {
        public string Name { get; set; }
        /// <summary>
        /// Page and ID are held together as one value, which Read compares against the usages of
        /// each parsed DataValue.
        /// </summary>
        internal uint Usage { get; set; }
    }
}
