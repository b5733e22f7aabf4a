/*
 * Measures insert speed. Start launches a background thread that asks the factory for objects and
 * inserts each with the current time. Every 1000 items it flushes the DBManager and logs the
 * running total with that batch's seconds. The loop ends when Stop clears the flag, when the run
 * time passes, or when the clock falls back before the start. Stop joins the thread Start creates,
 * so it must come after Start.
 */
using System;
using System.Threading;

namespace DBManagerLib {
    public class WriteSpeedTest {
        public interface WriteSpeedFactory {
            Object GetItem();
        }

        private string logpath;
        private DBManager dbmanager;
        private bool active;
        private DateTime startTest;
        private TimeSpan testRunTime;
        private Thread thread;
        private WriteSpeedFactory factory;

        public WriteSpeedTest(string logpath, string dbPath, TimeSpan timeToRun, WriteSpeedFactory factory) {
            this.factory = factory;
            this.testRunTime = timeToRun;
            this.logpath = logpath;
            this.dbmanager = new DBManager(dbPath, new SQLiteDBFileFactory());
            this.active = false;
        }

        public void Start() {
            this.thread = new Thread(this.RunWriteTest);
            this.thread.Name = "Database Write Test";
            this.thread.IsBackground = true;

            // Set before the thread starts, so the loop condition holds on its first check.
            this.active = true;
            this.thread.Start();
        }

        public void Stop() {
            this.active = false;
            this.thread.Join();
        }

        private void RunWriteTest() {
            int batch = 0;
            int totalItems = 0;

            startTest = DateTime.Now;
            DateTime then = startTest;

            // The second test ends the run if the clock is set back, which would make elapsed time
            // negative.
            while (this.active && ((this.testRunTime > (DateTime.Now - startTest)) && ((DateTime.Now - startTest) >= TimeSpan.Zero))) {
                Object somethingToStore = factory.GetItem();

                dbmanager.Insert(DateTime.Now, somethingToStore);

                batch++;
                totalItems++;

                // The flush happens before timing, so each logged line, such as "3000,1.42",
                // covers the batch's inserts and its flush.
                if (batch >= 1000) {
                    dbmanager.FlushQueue();
                    double timeElapsed = (DateTime.Now - then).TotalSeconds;

                    FileLogLib.FileLog.Debug(totalItems.ToString() + "," + timeElapsed.ToString());
                    batch = 0;
                    // Reset after logging, so the next entry times only its own batch.
                    then = DateTime.Now;
                }
            }

            FileLogLib.FileLog.Debug("Ran " + totalItems.ToString() + " tests in " + (DateTime.Now - startTest).TotalSeconds.ToString() + " secs.");
            FileLogLib.FileLog.FlushAllFiles();
        }
    }
}
