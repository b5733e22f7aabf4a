using System;
using System.Net;
using Advantech.Adam;

// Placeholder until the Advantech telemetry library joins (issue 19): the smallest classes with the
// members the settings pages call.
namespace TelemetryBackendAdvantech
{
    public class AdamInfo
    {
        public Adam6000Type AdamType { get; set; }
        public int AnalogInTotal { get; }
        public int AnalogOutTotal { get; }
        public int DigitalInTotal { get; }
        public int DigitalOutTotal { get; }
        public bool HasDigitalPins { get; }

        public AdamInfo()
        {
        }

        public AdamInfo(Adam6000Type type)
        {
            throw new NotImplementedException("The Advantech modules join with issue 19.");
        }
    }

    public static class AdvantechUtil
    {
        public static Adam6000Type[] SupportedModuleTypes
        {
            get { throw new NotImplementedException("The Advantech modules join with issue 19."); }
        }

        public static Adam6000Type getModuleTypeFrom(string type)
        {
            throw new NotImplementedException("The Advantech modules join with issue 19.");
        }
    }

    public class NetworkSettings
    {
        public NetworkSettings(IPAddress address, int port, TimeSpan connectTimeout, TimeSpan sendTimeout, TimeSpan receiveTimeout, TimeSpan pollRate)
        {
        }
    }

    public class AdvantechTelemetryDevice : IDisposable
    {
        public AdvantechTelemetryDevice(NetworkSettings settings)
        {
            throw new NotImplementedException("The Advantech modules join with issue 19.");
        }

        public Adam6000Type AdamType { get; }

        public void Open()
        {
        }

        public void Dispose()
        {
        }
    }
}
