using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace FileLogLib
{
    /// <summary>
    /// A buffered text log. Each line carries its time and level; lines wait in memory per file
    /// and are appended to their files every second, at FlushAllFiles and when the process exits.
    /// A file name without a folder is kept in the Logs folder beside the program; a full path is
    /// used as it is.
    /// </summary>
    public static class FileLog
    {
        private const string DEFAULT_FILE = "log.txt";

        /// <summary>
        /// The folder of the log files.
        /// </summary>
        public static readonly string LogDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

        private static readonly Dictionary<string, StringBuilder> pending = new Dictionary<string, StringBuilder>();

        private static readonly Timer flushTimer = new Timer(state => FlushAllFiles(), null, 1000, 1000);

        static FileLog()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                flushTimer.Dispose();
                FlushAllFiles();
            };
        }

        public static void Error(string message)
        {
            Write(DEFAULT_FILE, "ERROR", message);
        }

        public static void Error(string file, string message)
        {
            Write(file, "ERROR", message);
        }

        public static void Warning(string message)
        {
            Write(DEFAULT_FILE, "WARNING", message);
        }

        public static void Warning(string file, string message)
        {
            Write(file, "WARNING", message);
        }

        public static void Debug(string message)
        {
            Write(DEFAULT_FILE, "DEBUG", message);
        }

        public static void Debug(string file, string message)
        {
            Write(file, "DEBUG", message);
        }

        /// <summary>
        /// Appends every waiting line to its file. A file that cannot be written keeps its lines
        /// for the next flush.
        /// </summary>
        public static void FlushAllFiles()
        {
            lock (pending)
            {
                foreach (KeyValuePair<string, StringBuilder> entry in pending)
                {
                    if (entry.Value.Length == 0)
                        continue;
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(entry.Key));
                        File.AppendAllText(entry.Key, entry.Value.ToString());
                        entry.Value.Clear();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void Write(string file, string level, string message)
        {
            string path = Path.Combine(LogDirectory, file);
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine;
            lock (pending)
            {
                StringBuilder buffer;
                if (!pending.TryGetValue(path, out buffer))
                {
                    buffer = new StringBuilder();
                    pending.Add(path, buffer);
                }
                buffer.Append(line);
            }
        }
    }
}
