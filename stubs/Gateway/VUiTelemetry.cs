// Stand-in for the radio gateway's client library (the gateway is a host that is not here): its
// telemetry type, which the console's translation names to reach the library's assembly.
namespace TurboVUi_Client
{
    public class VUiTelemetry
    {
    }
}
