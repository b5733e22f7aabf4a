/*
 * Saves two drive size samples to a file in a new temporary directory, loads them into a fresh
 * DriveSizeFile and checks the first sample's three values, then loads from a path where no file
 * exists and expects no samples at all.
 */
using System;
using System.IO;
using DBManagerLib;
using Xunit;

namespace Tests.DBManagerLib
{
    /// <summary>
    /// A settings file through the drive size file of the disk monitor.
    /// </summary>
    public class SettingsFileTests
    {
        [Fact]
        public void SavedSamplesLoadBackAndAMissingFileKeepsTheDefaults()
        {
            // The GUID-named directory is unique to each run, so no other run's file can be loaded
            // by mistake.
            string path = Path.Combine(Path.GetTempPath(), "drive-" + Guid.NewGuid().ToString("N"), "drive.xml");
            try
            {
                DriveSizeFile saved = new DriveSizeFile(new[] { new DriveSizeData(5000000000, 30.5, -2048), new DriveSizeData(4999997952, 30, 0) });
                saved.SetFilename(path);
                saved.SaveSettings();

                DriveSizeFile loaded = new DriveSizeFile();
                loaded.SetFilename(path);
                loaded.LoadSettings();
                Assert.Equal(2, loaded.sizeData.Length);
                Assert.Equal(5000000000, loaded.sizeData[0].availableFreeSpace);
                Assert.Equal(30.5, loaded.sizeData[0].elapsedMin);
                Assert.Equal(-2048, loaded.sizeData[0].deltaFreeSpace);

                DriveSizeFile missing = new DriveSizeFile();
                missing.SetFilename(path + ".missing");
                missing.LoadSettings();
                Assert.Empty(missing.sizeData);
            }
            finally
            {
                // The recursive delete takes the saved file with the directory, and runs even when
                // an assertion fails.
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
