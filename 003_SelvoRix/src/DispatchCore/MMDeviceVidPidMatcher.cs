/*
 * Matches audio devices by vendor and product id strings, so a matcher compares equal to another
 * matcher or to a SelvoRix.MicrophoneDeviceSettings with the same Vid and Pid; the mmDevice
 * reference plays no part in equality.
 */
using NAudio.CoreAudioApi;

namespace DispatchCore
{
    public class MMDeviceVidPidMatcher
    {
        public NAudio.CoreAudioApi.MMDevice mmDevice { get; set; }
        public string DevicePid { get; set; }
        public string DeviceVid { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is MMDeviceVidPidMatcher)
            {
                MMDeviceVidPidMatcher match = (MMDeviceVidPidMatcher)obj;
                return match.DeviceVid == DeviceVid && match.DevicePid == DevicePid;
            }
            else if (obj is SelvoRix.MicrophoneDeviceSettings)
            {
                SelvoRix.MicrophoneDeviceSettings match = (SelvoRix.MicrophoneDeviceSettings)obj;
                // String == is ordinal and case-sensitive, and two null ids count as equal.
                return match.Vid == DeviceVid && match.Pid == DevicePid;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // With Vid "046D" and Pid "0A44" the hashed string is "046D.0A44"; a null part joins
            // as empty, giving the same hash matchers with equal ids get.
            return (DeviceVid + "." + DevicePid).GetHashCode();
        }
    }
}
