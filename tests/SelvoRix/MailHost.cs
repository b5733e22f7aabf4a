/*
 * Starts a local smtp4dev process on two loopback ports picked by the OS, one for SMTP and one for
 * its web API, and fails the test unless its redirected output reports it is listening within 60
 * seconds. Tests send mail to SmtpPort, read it back over HTTP through MessagesTo, and Dispose
 * ends the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web.Script.Serialization;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The SMTP host smtp4dev (tools/smtp4dev, which .ci/run installs) on free ports of 127.0.0.1
    /// for a test class, stopped by its process id; its web API tells what arrived.
    /// </summary>
    public sealed class MailHost : IDisposable
    {
        private readonly Process process;
        private readonly List<string> log = new List<string>();
        private readonly int webPort = FreePort();

        public MailHost()
        {
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(GatewayStandIn.Root, "tools/smtp4dev/smtp4dev"),
                $"--smtpport={SmtpPort} --urls=http://127.0.0.1:{webPort} --db= --imapport= --pop3port=") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["DOTNET_ROLL_FORWARD"] = "Major";
            process = new Process { StartInfo = start };
            // Output arrives on another thread while the constructor polls the list, hence the
            // lock; a null line only marks the end of the stream.
            process.OutputDataReceived += (s, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            process.Start();
            // Without this call OutputDataReceived never fires, so the wait below would time out.
            process.BeginOutputReadLine();
            Xunit.Assert.True(FormThread.Until(() => { lock (log) return log.Exists(l => l.Contains("Now listening on")); }, TimeSpan.FromSeconds(60)), "smtp4dev did not start");
        }

        /// <summary>
        /// Auto-property initializers run with the field initializers before the constructor body,
        /// so this port is already set when the arguments are built.
        /// </summary>
        public int SmtpPort { get; } = FreePort();

        private static int FreePort()
        {
            // Port 0 lets the OS pick an unused port; the listener is closed again so smtp4dev can
            // bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Each message that arrived for the address: its subject, a new line, and its text.
        /// </summary>
        public string[] MessagesTo(string address)
        {
            using (WebClient web = new WebClient())
            {
                string api = "http://127.0.0.1:" + webPort + "/api/messages";
                // Only the first page of 100 messages is read; later ones are not returned.
                Dictionary<string, object> messages = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(web.DownloadString(api + "?pageSize=100"));
                return ((object[])messages["results"]).Cast<Dictionary<string, object>>()
                    .Where(m => ((object[])m["to"]).Contains(address))
                    .Select(m => m["subject"] + "\n" + web.DownloadString(api + "/" + m["id"] + "/plaintext")).ToArray();
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
