// Stand-in for the Avigilon server (a host that is not here): listens on 127.0.0.1 over HTTP for
// the console's Avigilon client, keeps the alarms named in a file, and answers its four requests
// (login, the alarm list, an alarm's trigger, logout) in JSON, logging each trigger.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace AvigilonServer
{
    /// <summary>
    /// <c>mono AvigilonServer.exe [--port N] [--password P] alarm file</c>. The port is 8443 by
    /// default; without a password every login is taken. The alarm file holds one alarm name a
    /// line; an alarm's id is its line number. Each reply is
    /// <c>{"status": "success" or "error", "message": ..., "result": ...}</c>:
    /// <c>POST /api/login</c> (body username, password) gives the session,
    /// <c>GET /api/alarms?session=S</c> the alarms (id, name, state),
    /// <c>POST /api/alarm?session=S</c> (body id, action TRIGGER, note) triggers one and
    /// <c>POST /api/logout?session=S</c> ends the session.
    /// </summary>
    public static class Program
    {
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private static readonly HashSet<string> sessions = new HashSet<string>();
        private static List<Dictionary<string, object>> alarms;
        private static string password;

        public static int Main(string[] args)
        {
            int port = 8443;
            string file = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--password": password = args[++i]; break;
                    default: file = args[i]; break;
                }
            }
            if (file == null)
            {
                Console.Error.WriteLine("usage: AvigilonServer.exe [--port N] [--password P] alarm file");
                return 2;
            }
            alarms = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select((name, i) => new Dictionary<string, object>
            {
                { "id", (i + 1).ToString() }, { "name", name.Trim() }, { "state", "idle" }
            }).ToList();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Avigilon stand-in listening on 127.0.0.1:" + port + " with " + alarms.Count + " alarms");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                object reply;
                try
                {
                    reply = Answer(context.Request);
                }
                catch (Exception e)
                {
                    reply = Reply("error", e.Message, null);
                }
                byte[] body = Encoding.UTF8.GetBytes(json.Serialize(reply));
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static object Answer(HttpListenerRequest request)
        {
            Dictionary<string, object> body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                body = text.Length > 0 ? json.Deserialize<Dictionary<string, object>>(text) : new Dictionary<string, object>();
            }
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/api/login" && request.HttpMethod == "POST")
            {
                if (password != null && password != Field(body, "password"))
                {
                    Console.WriteLine("login of " + Field(body, "username") + " refused");
                    return Reply("error", "Wrong user name or password", null);
                }
                string session = Guid.NewGuid().ToString("N");
                sessions.Add(session);
                Console.WriteLine("login of " + Field(body, "username"));
                return Reply("success", "", new Dictionary<string, object> { { "session", session } });
            }
            string requestSession = request.QueryString["session"];
            if (requestSession == null || !sessions.Contains(requestSession))
            {
                return Reply("error", "No session", null);
            }
            if (path == "/api/alarms" && request.HttpMethod == "GET")
            {
                return Reply("success", "", new Dictionary<string, object> { { "alarms", alarms } });
            }
            if (path == "/api/alarm" && request.HttpMethod == "POST")
            {
                Dictionary<string, object> alarm = alarms.FirstOrDefault(a => (string)a["id"] == Field(body, "id"));
                if (alarm == null || Field(body, "action") != "TRIGGER")
                {
                    return Reply("error", "No such alarm or action", null);
                }
                alarm["state"] = "triggered";
                Console.WriteLine("alarm " + alarm["id"] + " (" + alarm["name"] + ") triggered: " + Field(body, "note"));
                return Reply("success", "", new Dictionary<string, object>());
            }
            if (path == "/api/logout" && request.HttpMethod == "POST")
            {
                sessions.Remove(requestSession);
                Console.WriteLine("logout");
                return Reply("success", "", new Dictionary<string, object>());
            }
            return Reply("error", "Unknown request " + request.HttpMethod + " " + path, null);
        }

        private static string Field(Dictionary<string, object> body, string name)
        {
            object value;
            return body.TryGetValue(name, out value) ? Convert.ToString(value) : null;
        }

        private static Dictionary<string, object> Reply(string status, string message, object result)
        {
            return new Dictionary<string, object> { { "status", status }, { "message", message }, { "result", result } };
        }
    }
}
