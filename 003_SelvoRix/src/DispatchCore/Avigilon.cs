using System;
using System.Linq;
using RestSharp;
using FileLogLib;
using SelvoRix;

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

    /// <summary>
    /// The Avigilon server's client: a session from Login to Logout in which alarms are found by
    /// name and triggered. The address and the login are the settings' at each Login; an address
    /// without a scheme is reached over HTTP.
    /// </summary>
    public class Avigilon
    {
        private readonly AvigilonSettings settings;
        private RestClient client;
        private string session;

        public Avigilon(AvigilonSettings settings)
        {
            this.settings = settings;
        }

        public void Login()
        {
            string url = settings.ServerUrl.Contains("://") ? settings.ServerUrl : "http://" + settings.ServerUrl;
            client = new RestClient(new UriBuilder(url) { Port = settings.Port }.Uri);
            session = Execute<LoginResult>(Method.POST, "login", new { username = settings.Username, password = settings.Password }).session;
            FileLog.Debug("Avigilon: logged in to " + client.BaseUrl);
        }

        /// <summary>
        /// The server's alarm of this name, or null when it has none.
        /// </summary>
        public Alarm FindAlarmByName(string name)
        {
            return Execute<AllAlarmsResult>(Method.GET, "alarms", null).alarms?.FirstOrDefault(a => a.name == name);
        }

        public void TriggerAlarm(Alarm alarm, string note)
        {
            Execute<EmptyResult>(Method.POST, "alarm", new { id = alarm.id, action = "TRIGGER", note = note });
        }

        /// <summary>
        /// Ends the session; with none, there is nothing to end.
        /// </summary>
        public void Logout()
        {
            if (session != null)
            {
                Execute<EmptyResult>(Method.POST, "logout", null);
                session = null;
            }
        }

        /// <summary>
        /// The result of a request in the session; a reply that is not a success throws.
        /// </summary>
        private T Execute<T>(Method method, string resource, object body)
        {
            RestRequest request = new RestRequest("api/" + resource, method);
            if (session != null)
            {
                request.AddQueryParameter("session", session);
            }
            if (body != null)
            {
                request.AddJsonBody(body);
            }
            IRestResponse<AvigilonResponse<T>> response = client.Execute<AvigilonResponse<T>>(request);
            if (response.ErrorException != null)
            {
                throw response.ErrorException;
            }
            if (response.Data == null || response.Data.status != "success")
            {
                throw new Exception("Avigilon " + resource + " failed: " + (response.Data?.message ?? response.StatusDescription));
            }
            return response.Data.result;
        }
    }
}
