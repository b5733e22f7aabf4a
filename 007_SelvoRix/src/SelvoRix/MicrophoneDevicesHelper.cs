using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DispatchCore;
using NAudio.CoreAudioApi;

namespace SelvoRix
{
    /// <summary>
    /// The microphone models whose settings the console knows.
    /// </summary>
    public enum MicrophoneDeviceEnum
    {
        MicrophoneDeviceEnumUnknown
    }

    /// <summary>
    /// Finds the microphones of the machine through the Core Audio devices and their USB vendor
    /// and product ids, and gives the settings the console starts them with.
    /// </summary>
    public class MicrophoneDevicesHelper
    {
        private static readonly Regex VidPid = new Regex(@"VID_([0-9A-F]{4}).*PID_([0-9A-F]{4})", RegexOptions.IgnoreCase);

        public MMDevice getDefaultMultimediaCaptureDevice()
        {
            return new MMDeviceEnumerator().GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
        }

        /// <summary>
        /// The device with its vendor and product ids, read from its Windows id; null for none.
        /// </summary>
        public MMDeviceVidPidMatcher GetDeviceVidPidMatcher(MMDevice device)
        {
            if (device == null)
            {
                return null;
            }
            Match match = VidPid.Match(device.ID);
            return new MMDeviceVidPidMatcher { mmDevice = device, DeviceVid = match.Success ? match.Groups[1].Value : "", DevicePid = match.Success ? match.Groups[2].Value : "" };
        }

        /// <summary>
        /// The settings kept for each microphone, with new default settings for each recording
        /// device that has none yet.
        /// </summary>
        public List<MicrophoneDeviceSettings> GetExistingMicrophoneDevicesList(MicrophoneDeviceSettings[] existing, MMDevice[] devices)
        {
            List<MicrophoneDeviceSettings> list = new List<MicrophoneDeviceSettings>(existing);
            devices = devices ?? new MMDeviceEnumerator().EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active).ToArray();
            foreach (MMDevice device in devices)
            {
                MMDeviceVidPidMatcher matcher = GetDeviceVidPidMatcher(device);
                if (!list.Any(s => matcher.Equals(s)))
                {
                    MicrophoneDeviceSettings settings = getDefaultMicrophoneSettingsForDevice(getMicDeviceEnumFromVidPid(matcher.DeviceVid, matcher.DevicePid));
                    settings.Vid = matcher.DeviceVid;
                    settings.Pid = matcher.DevicePid;
                    settings.FriendlyName = device.FriendlyName;
                    settings.DeviceFriendlyName = device.DeviceFriendlyName;
                    settings.WaveInDeviceName = device.FriendlyName;
                    list.Add(settings);
                }
            }
            return list;
        }

        /// <summary>
        /// The recording device whose name begins with the wave-in device's name (wave-in names
        /// are cut short), or null.
        /// </summary>
        public MMDevice matchWaveInDevice(string waveInName)
        {
            return new MMDeviceEnumerator().EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active)
                .FirstOrDefault(d => d.FriendlyName.StartsWith(waveInName, StringComparison.OrdinalIgnoreCase));
        }

        public MicrophoneDeviceSettings getDefaultMicrophoneSettingsForDevice(MicrophoneDeviceEnum device)
        {
            return new MicrophoneDeviceSettings { MicCommonName = getDeviceFriendlyName(device) };
        }

        public string getDeviceFriendlyName(MicrophoneDeviceEnum device)
        {
            return "Unknown";
        }

        public MicrophoneDeviceEnum getMicDeviceEnumFromVidPid(string vid, string pid)
        {
            return MicrophoneDeviceEnum.MicrophoneDeviceEnumUnknown;
        }
    }
}
