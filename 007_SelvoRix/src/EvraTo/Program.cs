using System;
using System.IO;
using System.Windows.Forms;
using FileLogLib;
using Microsoft.Win32;
using SelvoRix;
using Shared;

namespace EvraTo
{
    static class Program
    {
        private const string REGISTRY_KEY = @"SOFTWARE\BraroRio\TurboVUi_Dispatch\";

        /// <summary>
        /// The dispatch console: the settings file opened last (a new one at the default place
        /// when there is none), the controller on it, and the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => FileLog.Error("Unhandled exception: " + e.Exception);
            UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();

            using (DispatchMultiLanguageSupport languageSupport = new DispatchMultiLanguageSupport())
            {
                DispatchFileSettings settings = new DispatchFileSettings(GetLastOpenedFile() ?? Path.Combine(DispatchController.GetAllUsersAppDataDir(), "Dispatch.settings"));
                settings.LoadSettings();
                // No licence until the main window reads the licence file and the hardware key.
                DispatchLicenseSettings noLicense = new DispatchLicenseSettings("", false, 0, false, 0, false, false, false, 0, null);
                using (DispatchController controller = new DispatchController(settings, noLicense))
                {
                    Application.Run(new TurboVUi_Dispatch(controller, settings));
                }
            }
            FileLog.FlushAllFiles();
        }

        /// <summary>
        /// The settings file opened last: the registry value lastOpened, or else the one that
        /// LastOpened.txt names in the shared data folder, if it still exists.
        /// </summary>
        internal static string GetLastOpenedFile()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
            {
                string path = key.GetValue("lastOpened") as string;
                if (path != null && File.Exists(path))
                {
                    return path;
                }
            }
            string lastOpened = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "LastOpened.txt");
            if (File.Exists(lastOpened) && File.Exists(File.ReadAllText(lastOpened)))
            {
                return File.ReadAllText(lastOpened);
            }
            return null;
        }

        /// <summary>
        /// Makes the file the one that the console and its companion programs open next.
        /// </summary>
        internal static void SetLastOpenedFile(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
            {
                key.SetValue("lastOpened", path);
            }
            File.WriteAllText(Path.Combine(DispatchController.GetAllUsersAppDataDir(), "LastOpened.txt"), path);
        }
    }
}
