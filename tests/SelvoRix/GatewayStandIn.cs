using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The gateway stand-in (stubs/GatewayServer), or another stand-in program of stubs/, on a port
    /// of its own, with a file of the given lines (the gateway's subscribers, the Avigilon server's
    /// alarms); what it logs is kept, and commands are typed on its stdin.
    /// </summary>
    internal sealed class GatewayStandIn : IDisposable
    {
        private readonly string file = Path.GetTempFileName();
        private readonly List<string> log = new List<string>();
        private readonly string arguments;
        private readonly string program;
        private Process process;

        public GatewayStandIn(string options, params string[] lines) : this("GatewayServer", options, lines)
        {
        }

        public GatewayStandIn(string program, string options, string[] lines)
        {
            this.program = program;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllLines(file, lines);
            arguments = $"--port {Port} {options} \"{file}\"";
            Start();
        }

        public int Port { get; private set; }

        public string Address
        {
            get { return "127.0.0.1:" + Port; }
        }

        /// <summary>
        /// Starts the stand-in and waits until it listens.
        /// </summary>
        public void Start()
        {
            process = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{Path.Combine(Root, "stubs", program, "bin/Debug/net48", program + ".exe")}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true } };
            process.OutputDataReceived += (s, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            Assert(line => line.Contains("listening"));
        }

        /// <summary>
        /// The folder of Dispatch.sln.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = typeof(GatewayStandIn).Assembly.Location;
                while (!File.Exists(Path.Combine(root, "Dispatch.sln")))
                    root = Path.GetDirectoryName(root);
                return root;
            }
        }

        /// <summary>
        /// Waits for a line of the log that fits (30 seconds unless told); false when none came.
        /// </summary>
        public bool Logged(Func<string, bool> fits, double seconds = 30)
        {
            return FormThread.Until(() => { lock (log) return log.Exists(l => fits(l)); }, TimeSpan.FromSeconds(seconds));
        }

        private void Assert(Func<string, bool> fits)
        {
            Xunit.Assert.True(Logged(fits), "the gateway stand-in did not log it");
        }

        public void Type(string command)
        {
            process.StandardInput.WriteLine(command);
        }

        public void Stop()
        {
            if (process == null)
                return;
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            process.Dispose();
            process = null;
            lock (log) log.Clear();
        }

        public void Dispose()
        {
            Stop();
            File.Delete(file);
        }
    }
}
