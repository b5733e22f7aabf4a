/*
 * Starts the viewer. It picks a database folder from the recent list, builds a DBManager over
 * SQLite files for it, runs the main form, and shuts the manager down once the form closes. Errors
 * thrown while setting up or running land in a message box. Exceptions that the UI thread routes
 * to Application.ThreadException are only written to the file log.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelvoRix;
using DatabaseViewer.Properties;
using DBManagerLib;
using MultiLanguageSupportLib;
using FileLogLib;

#endregion

namespace DatabaseViewer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // SetCompatibleTextRenderingDefault must run before any window is created, so this
            // setup comes first.
            Application.SetCompatibleTextRenderingDefault(false);

            // Catch otherwise unhandled exceptions generated on the form's thread
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                        
            try
            {
                List<string> rootDBDirs = DatabaseViewerForm.LoadRecentDatabases();
                string selectedDBDir = "";
                // Takes the first recent entry that is non-empty and that DBManager accepts as a
                // database root. If none passes, the manager is built with an empty path.
                for (int i = 0; i < rootDBDirs.Count; i++)
                {
                    string rootDBDir = rootDBDirs[i];
                    if (!string.IsNullOrEmpty(rootDBDir) && DBManager.IsDatabaseRootDirectory(rootDBDir))
                    {
                        selectedDBDir = rootDBDir;
                        break;
                    }
                }
                SQLiteDBFileFactory dbfactory = new SQLiteDBFileFactory();
                DBManager manager = new DBManager(selectedDBDir, dbfactory);
                var viewerform = new DatabaseViewerForm(manager, new GPSMapSettings(), null);

                Application.Run(viewerform);
                // This runs once Application.Run returns, that is, after the main form has closed.
                manager.Shutdown();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            FileLog.Error(e.Exception.ToString());
        }
    }
}
