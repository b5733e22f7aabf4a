/*
 * Builds the all-users application data folder for the dispatch application from the branding
 * options, and creates the folder when it is missing.
 */
using Shared;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace HistoryDatabaseMaintenance
{
    class DispatchController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAllUsersAppDataDir()
        {
            var dir = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData), brandingOptions.AppDataDir, "ObleRo Dispatch");
            // CreateDirectory does nothing when the folder already exists, so every call returns a
            // usable path.
            Directory.CreateDirectory(dir);

            return dir;
        }
        private static BrandingOptions brandingOptions = new BrandingOptions();
    }
}
