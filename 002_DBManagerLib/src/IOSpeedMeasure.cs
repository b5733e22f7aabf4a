using System;
using System.Diagnostics;
using System.IO;

namespace DBManagerLib
{
    public class IOSpeedMeasure
    {
        public IOSpeedMeasure() { }

        /// <summary>
        /// Measures disk speed stats by repeatedly inserting test entries into a database and writing data files for the given amount of time. Note test results may be skewed as no other program is writing to the db.
        /// </summary>
        /// <param name="path">disk path to write to</param>
        public DiskSpeedStats MeasureStats(string path, TimeSpan timeToRun)
        {
            // Any existing testdir is deleted first; if it cannot be cleared or created, the
            // result is null.
            string testPath = Path.Combine(path, "testdir");

            // Attempt to remove existing test directory.
            if (Directory.Exists(testPath))
            {
                try
                {
                    Directory.Delete(testPath, true);
                }
                catch
                {
                    Console.WriteLine("Failed to delete test directory.");
                    return null;
                }
            }

            try
            {
                Directory.CreateDirectory(testPath);
            }
            catch
            {
                Console.Write("Unable to create test directory.");
                return null;
            }

            int totalOperations = 0;

            using (DBManager manager = new DBManager(testPath, new SQLiteDBFileFactory()))
            {
                DateTime testDate = DateTime.UtcNow;
                Stopwatch operationTimer = new Stopwatch();


                operationTimer.Start();
                // Each operation is one database insert plus flush and one data file of 110250
                // bytes, so the count reflects both kinds of write.
                while (operationTimer.Elapsed < timeToRun && operationTimer.Elapsed >= TimeSpan.Zero)
                {
                    PrimitiveObject primObject = new PrimitiveObject();
                    primObject.InitializeTestData();

                    manager.Insert(testDate, primObject);
                    manager.FlushQueue();

                    // File names are numbered by the operation count, so each iteration writes a
                    // new file.
                    File.WriteAllBytes(Path.Combine(testPath, "test" + totalOperations.ToString() + ".dat"), new byte[110250]);

                    ++totalOperations;
                }
                operationTimer.Stop();

                manager.Shutdown();

                TimeSpan elapsedTime = operationTimer.Elapsed;

                DiskSpeedStats stats = new DiskSpeedStats();
                stats.TotalOperations = totalOperations;
                stats.ElapsedOperationTime = elapsedTime;

                manager.Dispose();
                return stats;
            }
        }
    }
}
