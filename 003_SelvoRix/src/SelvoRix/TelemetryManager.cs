using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using FileLogLib;
using TelemetryBackend;
using TelemetryBackendAdvantech;

namespace SelvoRix
{
    /// <summary>
    /// The telemetry devices of the settings, each opened (again every few seconds until it
    /// answers) and polled, and the triggers: one runs when an input of its device goes to its
    /// level (or the device connects or goes away) and stays there for the hold-off time. A trigger
    /// that has run runs again after its reset time if it resets itself, else only when the
    /// settings are applied again.
    /// </summary>
    public class TelemetryManager : IDisposable
    {
        private static readonly TimeSpan RetryOpen = TimeSpan.FromSeconds(5);
        private readonly Dictionary<string, DeviceManager> devices = new Dictionary<string, DeviceManager>();
        private readonly Action<TelemetryTriggerConfig> runTrigger;
        private List<TriggerState> triggers = new List<TriggerState>();

        public TelemetryManager(Action<TelemetryTriggerConfig> runTrigger)
        {
            this.runTrigger = runTrigger;
        }

        public ITelemetryDeviceManager FindDeviceById(string uniqueID)
        {
            lock (devices)
            {
                DeviceManager device;
                return uniqueID != null && devices.TryGetValue(uniqueID, out device) ? device : null;
            }
        }

        /// <summary>
        /// Follows the settings: the Advantech modules that are new or changed are opened, those
        /// that have gone or changed are closed, and the triggers start afresh.
        /// </summary>
        public void Configure(TelemetryFileSettings telemetry, TelemetryTriggerFileSettings triggerSettings)
        {
            List<TelemetryTriggerConfig> configs;
            lock (triggerSettings.TelemetryTriggers)
            {
                configs = triggerSettings.TelemetryTriggers.ToList();
            }
            lock (triggers)
            {
                triggers.ForEach(t => t.Cancel());
                triggers = configs.Select(c => new TriggerState(c, runTrigger)).ToList();
            }
            Dictionary<string, TelemetryDeviceSettings> wanted = telemetry.PinControllerSettings
                .Where(d => d.deviceType == TelemetryDeviceType.ADVANTECH && d.uniqueID != null).GroupBy(d => d.uniqueID).ToDictionary(g => g.Key, g => g.First());
            lock (devices)
            {
                foreach (DeviceManager gone in devices.Values.Where(d => !wanted.ContainsKey(d.DeviceId) || d.Key != DeviceManager.KeyOf(wanted[d.DeviceId])).ToList())
                {
                    gone.Dispose();
                    devices.Remove(gone.DeviceId);
                }
                foreach (TelemetryDeviceSettings settings in wanted.Values.Where(d => !devices.ContainsKey(d.uniqueID)))
                {
                    DeviceManager device = new DeviceManager(settings);
                    device.TelemetryDevice.OnDigitalInputChanged += (pin, high) => Changed(device.DeviceId, pin, high, false);
                    device.TelemetryDevice.OnAvailabilityChanged += available => Changed(device.DeviceId, -1, available, true);
                    devices[device.DeviceId] = device;
                    device.Open();
                }
            }
        }

        private void Changed(string deviceId, int pin, bool value, bool connection)
        {
            List<TriggerState> current;
            lock (triggers)
            {
                current = triggers.Where(t => t.Config.deviceID == deviceId).ToList();
            }
            foreach (TriggerState trigger in current)
            {
                TelemetryTriggerCondition condition = trigger.Config.TriggerCondition;
                bool onConnection = condition == TelemetryTriggerCondition.Active_Connected || condition == TelemetryTriggerCondition.Active_Disconnected;
                if (connection && onConnection)
                    trigger.Changed(value == (condition == TelemetryTriggerCondition.Active_Connected));
                else if (!connection && !onConnection && trigger.Config.pin == pin)
                    trigger.Changed(value == (condition == TelemetryTriggerCondition.Active_High));
            }
        }

        public void Dispose()
        {
            lock (triggers)
            {
                triggers.ForEach(t => t.Cancel());
                triggers.Clear();
            }
            lock (devices)
            {
                foreach (DeviceManager device in devices.Values)
                    device.Dispose();
                devices.Clear();
            }
        }

        /// <summary>
        /// One module of the settings, opened on a pool thread until it answers.
        /// </summary>
        private class DeviceManager : ITelemetryDeviceManager, IDisposable
        {
            private readonly AdvantechTelemetryDevice device;
            private readonly Timer open;
            private readonly string name;
            private bool disposed;

            public DeviceManager(TelemetryDeviceSettings settings)
            {
                DeviceId = settings.uniqueID;
                Key = KeyOf(settings);
                name = settings.FriendlyName;
                IPAddress address;
                IPAddress.TryParse(settings.IPAddress ?? "", out address);
                device = new AdvantechTelemetryDevice(new NetworkSettings(address ?? IPAddress.None, settings.Port, TimeSpan.FromSeconds(settings.connectTimeoutSecs),
                    TimeSpan.FromSeconds(settings.sendTimeoutSecs), TimeSpan.FromSeconds(settings.recieveTimeoutSecs), TimeSpan.FromSeconds(Math.Max(0.1, settings.PollingFrequencySecs))));
                open = new Timer(state => TryOpen());
            }

            public static string KeyOf(TelemetryDeviceSettings settings)
            {
                return settings.IPAddress + ":" + settings.Port + " " + settings.AdamType + " " + settings.PollingFrequencySecs + " " + settings.connectTimeoutSecs + " " + settings.sendTimeoutSecs + " " + settings.recieveTimeoutSecs;
            }

            public string DeviceId { get; private set; }

            public string Key { get; private set; }

            public ITelemetryDevice TelemetryDevice
            {
                get { return device; }
            }

            public void Open()
            {
                open.Change(TimeSpan.Zero, Timeout.InfiniteTimeSpan);
            }

            private void TryOpen()
            {
                try
                {
                    lock (open)
                    {
                        if (disposed)
                            return;
                        device.Open();
                    }
                    FileLog.Debug("Telemetry device " + name + " opened: " + device.AdamType);
                }
                catch (Exception e)
                {
                    FileLog.Debug("Telemetry device " + name + " did not open: " + e.Message);
                    lock (open)
                    {
                        if (!disposed)
                            open.Change(RetryOpen, Timeout.InfiniteTimeSpan);
                    }
                }
            }

            public void Dispose()
            {
                lock (open)
                {
                    disposed = true;
                    open.Dispose();
                }
                device.Dispose();
            }
        }

        /// <summary>
        /// A trigger's wait through its hold-off time, and when it last ran.
        /// </summary>
        private class TriggerState
        {
            private readonly Action<TelemetryTriggerConfig> run;
            private Timer holdoff;
            private DateTime? ranAt;

            public TriggerState(TelemetryTriggerConfig config, Action<TelemetryTriggerConfig> run)
            {
                Config = config;
                this.run = run;
            }

            public TelemetryTriggerConfig Config { get; private set; }

            /// <summary>
            /// At the trigger's level the hold-off starts, unless the trigger waits for its reset;
            /// away from it a hold-off that runs ends.
            /// </summary>
            public void Changed(bool atLevel)
            {
                lock (this)
                {
                    Cancel();
                    if (!atLevel || (ranAt != null && (!Config.allowRetrigger || DateTime.UtcNow - ranAt.Value < TimeSpan.FromMilliseconds(Config.reTriggerTimeMs))))
                        return;
                    Timer started = null;
                    started = new Timer(state =>
                    {
                        lock (this)
                        {
                            if (holdoff != started)
                                return;
                            Cancel();
                            ranAt = DateTime.UtcNow;
                        }
                        run(Config);
                    });
                    holdoff = started;
                    started.Change(Math.Max(0, Config.stateChangeHoldoffTimeMs), Timeout.Infinite);
                }
            }

            public void Cancel()
            {
                lock (this)
                {
                    holdoff?.Dispose();
                    holdoff = null;
                }
            }
        }
    }
}
