// Stand-in for the Advantech ADAM library (Advantech.Adam), which is not to be had: the module
// types of the ADAM-6000 family that the console's settings and its telemetry library name. The
// modules themselves are reached over Modbus/TCP by TelemetryBackendAdvantech; stubs/AdamModule
// stands in for a module.
namespace Advantech.Adam
{
    public enum Adam6000Type
    {
        None,
        Adam6050,
        Adam6051,
        Adam6052,
        Adam6060,
        Adam6066
    }
}
