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
    /// The gateway stand-in (stubs/GatewayServer) on a port of its own, with a subscriber file of
    /// the given lines; what it logs is kept, and commands are typed on its stdin.
    /// </summary>
    internal sealed class GatewayStandIn : IDisposable
    {
        private readonly string file = Path.GetTempFileName();
        private readonly List<string> log = new List<string>();
        private readonly string arguments;
        private Process process;

        public GatewayStandIn(string options, params string[] lines)
        {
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
            string root = typeof(GatewayStandIn).Assembly.Location;
            while (!File.Exists(Path.Combine(root, "Dispatch.sln")))
                root = Path.GetDirectoryName(root);
            process = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{Path.Combine(root, "stubs/GatewayServer/bin/Debug/net48/GatewayServer.exe")}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true } };
            process.OutputDataReceived += (s, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            Assert(line => line.Contains("listening"));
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
