/*
 * Serializable connection settings for one telemetry device: address and port, connect, send and
 * receive timeouts, polling interval, device type, and a SpriteBox sub-settings object. Every
 * constructor ends in the six-argument one, which gives the instance a new unique ID. copy builds
 * a new default instance and copyInto overwrites its connection fields, so the copy keeps its own
 * new ID. The properties read and write the public fields directly, with no checks.
 */
using System;

namespace SelvoRix
{
    [Serializable]
    public class TelemetryDeviceSettings
    {
        /// <summary>
        /// Defaults in seconds for the two-argument constructor: 5 to connect, 2 each to send and
        /// receive, and a poll every 1.
        /// </summary>
        private static readonly double DEFAULT_CONNECT_TIMEOUT_SECS = 5.0;
        private static readonly double DEFAULT_SEND_TIMEOUT_SECS = 2.0;
        private static readonly double DEFAULT_RECIEVE_TIMEOUT_SECS = 2.0;
        private static readonly double DEFAULT_POLLING_FREQ_SECS = 1.0;
        public SpriteBoxTelemetrySettings spriteboxSettings;
        public string uniqueID;
        public TelemetryDeviceType deviceType;

        public string friendlyName;
        public string ipaddress;
        public int port;
        public double connectTimeoutSecs;
        public double sendTimeoutSecs;
        public double recieveTimeoutSecs;
        public double pollingFreqSecs;
        public string adamType;

        /// <summary>
        /// Leaves ipaddress null and port 0, with the default timeouts. friendlyName stays null,
        /// and deviceType takes its zero value, ADVANTECH.
        /// </summary>
        public TelemetryDeviceSettings() : this(null, 0)
        { }

        public TelemetryDeviceSettings(string ipaddress, int port) : this(ipaddress, 
            port, 
            DEFAULT_CONNECT_TIMEOUT_SECS, 
            DEFAULT_SEND_TIMEOUT_SECS, 
            DEFAULT_RECIEVE_TIMEOUT_SECS, 
            DEFAULT_POLLING_FREQ_SECS)
        {
        }

        public TelemetryDeviceSettings(string ipaddress,
            int port,
            double connectTimeoutSecs,
            double sendTimeoutSecs,
            double recieveTimeoutSecs,
            double pollingFreqSecs)
        {
            // The "N" format writes the Guid as 32 hex digits with no hyphens.
            uniqueID = Guid.NewGuid().ToString("N");
            // Each instance starts with its own SpriteBox settings: radio ID 0 and an empty IP.
            spriteboxSettings = new SpriteBoxTelemetrySettings(0, "");

            this.ipaddress = ipaddress;
            this.port = port;
            this.connectTimeoutSecs = connectTimeoutSecs;
            this.sendTimeoutSecs = sendTimeoutSecs;
            this.recieveTimeoutSecs = recieveTimeoutSecs;
            this.pollingFreqSecs = pollingFreqSecs;
            this.adamType = "";
        }

        public string FriendlyName
        {
            get
            {
                return friendlyName;
            }

            set
            {
                this.friendlyName = value;
            }
        }

        public TelemetryDeviceSettings copy()
        {
            TelemetryDeviceSettings ret = new TelemetryDeviceSettings();

            this.copyInto(ret);

            return ret;
        }

        /// <summary>
        /// Copies address, port, timeouts, polling, adamType and deviceType. The target's uniqueID,
        /// friendlyName and spriteboxSettings stay as they were, so copy() returns settings with a
        /// new ID, a null friendly name and default SpriteBox settings.
        /// </summary>
        public void copyInto(TelemetryDeviceSettings settings)
        {
            settings.ipaddress = this.ipaddress;
            settings.port = this.port;
            settings.connectTimeoutSecs = this.connectTimeoutSecs;
            settings.sendTimeoutSecs = this.sendTimeoutSecs;
            settings.recieveTimeoutSecs = this.recieveTimeoutSecs;
            settings.pollingFreqSecs = this.pollingFreqSecs;
            settings.adamType = this.adamType;

            settings.deviceType = this.deviceType;
        }

        public string IPAddress
        {
            get
            {
                return ipaddress;
            }

            set
            {
                this.ipaddress = value;
            }
        }

        public int Port
        {
            get
            {
                return this.port;
            }

            set
            {
                this.port = value;
            }
        }

        public double ConnectTimeoutSecs
        {
            get
            {
                return this.connectTimeoutSecs;
            }
            set
            {
                this.connectTimeoutSecs = value;
            }
        }

        public double SendTimeoutSecs
        {
            get
            {
                return this.sendTimeoutSecs;
            }

            set
            {
                this.sendTimeoutSecs = value;
            }
        }

        public double RecieveTimeoutSecs
        {
            get
            {
                return this.recieveTimeoutSecs;
            }

            set
            {
                this.recieveTimeoutSecs = value;
            }
        }

        public double PollingFrequencySecs
        {
            get
            {
                return this.pollingFreqSecs;
            }

            set
            {
                this.pollingFreqSecs = value;
            }
        }

        public string AdamType
        {
            get
            {
                return adamType;
            }

            set
            {
                this.adamType = value;
            }
        }
    }
}
