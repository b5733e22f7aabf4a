/*
 * Starts the maintenance tool. It first makes sure the SQLite native interop library sits beside
 * the executable, writing it out from the embedded resources when it is absent, and then runs the
 * main form on a single-threaded apartment.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using HistoryDatabaseMaintenance.Properties;
using SelvoRix;

namespace HistoryDatabaseMaintenance
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            //copy sqlite interop from resource into file
            var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var sqlitePath = Path.Combine(assemblyPath, "SQLite.Interop.dll");
            if (File.Exists(sqlitePath))
            {
                sqlitePath = "";
            }
            else
            {
                // A failed write is ignored, and the form still starts.
                try
                {
                    var bytes = Resources.SQLite_Interop;
                    // File.OpenWrite creates the file, and the whole resource is written in a
                    // single call.
                    using (var sw = new BinaryWriter(File.OpenWrite(sqlitePath)))
                    {
                        sw.Write(bytes);
                    }
                }
                catch (Exception)
                {
                    sqlitePath = "";
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
