using RestSharp;
using FileLogLib;

namespace DispatchCore
{
    /// <summary>
    /// Shape of a reply from the Avigilon server. result holds the call-specific payload, such as
    /// LoginResult or AllAlarmsResult.
    /// </summary>
    internal class AvigilonResponse<T>
    {
        public string status { get; set; }
        public string statusCode { get; set; }
        public string message { get; set; }
        public T result { get; set; }
    }

    internal class LoginResult
    {
        public string session { get; set; }
    }

    /// <summary>
    /// Payload type for replies whose result carries no fields.
    /// </summary>
    internal class EmptyResult
    { }

    internal class AllAlarmsResult
    {
        public System.Collections.Generic.List<Alarm> alarms { get; set; }
    }

    public class Alarm
    {
        public string id { get; set; }
        public string name { get; set; }
        public string state { get; set; }
    }
}
