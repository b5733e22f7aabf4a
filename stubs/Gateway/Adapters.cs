// Stand-in for the radio gateway's client library (the gateway is a host that is not here): the
// platform adapters that a client is made with. The stand-in client plays and records no audio and
// asks the system nothing, so they hold nothing.
namespace SharedWinForms
{
    public class WindowsSystemAdapter
    {
    }
}

namespace TurboVUiAudioLib
{
    public class WindowsAudioAdapter
    {
    }
}
