/*
 * Drives the Form1 maintenance window from end to end. The constructor points the current user's
 * lastOpened registry value at a settings file in a fresh temp folder. Each test then writes that
 * file, and can write three days of history with DBManager, before starting Form1 on its own UI
 * thread through FormThread. The tests click named controls and open the day database files
 * directly through SQLite to check what each button did. Dispose closes the form, disposes its
 * private dbManager through reflection, puts back or removes the earlier lastOpened value and
 * deletes the temp folder, so no test leaves its registry change behind.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DBManagerLib;
using HistoryDatabaseMaintenance;
using Microsoft.Win32;
using SelvoRix;
using TurboVUi;
using Xunit;

namespace Tests.HistoryDatabaseMaintenance
{
    /// <summary>
    /// History Database Maintenance as its user runs it: the dispatch settings file named by the
    /// last-opened registry entry, a history of three days, and the form's buttons.
    /// </summary>
    public class MaintenanceFormTests : IDisposable
    {
        /// <summary>
        /// The tests rely on Form1 finding its settings through this subkey's lastOpened value,
        /// which the constructor points at this test's own settings file.
        /// </summary>
        private const string KEY = @"SOFTWARE\BraroRio\TurboVUi_Dispatch\";
        /// <summary>
        /// The first day of written history, kept in UTC; the form's date pickers are checked
        /// against its date.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime(2026, 11, 2, 9, 0, 0, DateTimeKind.Utc);
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "maintenance-" + Guid.NewGuid().ToString("N"));
        private readonly string history;
        /// <summary>
        /// This is the value from before the test, or null when there was none; Dispose restores
        /// it.
        /// </summary>
        private readonly object lastOpened;
        /// <summary>
        /// This stays null until a test starts a form, and Dispose skips closing in that case.
        /// </summary>
        private FormThread form;

        public MaintenanceFormTests()
        {
            history = Path.Combine(root, "history");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                // Read before it is overwritten, so Dispose can put it back.
                lastOpened = key.GetValue("lastOpened");
                key.SetValue("lastOpened", Path.Combine(root, "Dispatch.settings"));
            }
        }

        public void Dispose()
        {
            if (form != null)
            {
                form.Close();
                // The program leaves its database open until it exits; the tests close it here.
                ((IDisposable)typeof(Form1).GetField("dbManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.Form))?.Dispose();
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                // With no earlier value, the test's value is deleted instead of restored; false
                // keeps DeleteValue from throwing if the value is already gone.
                if (lastOpened == null)
                    key.DeleteValue("lastOpened", false);
                else
                    key.SetValue("lastOpened", lastOpened);
            }
            // The constructor never creates root, so a test that fails before WriteSettings leaves
            // nothing to delete.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// Path always names the history folder, which only exists once WriteHistory has run; the
        /// InitDB error case depends on this.
        /// </summary>
        private void WriteSettings(bool historyLogging)
        {
            Directory.CreateDirectory(root);
            DispatchFileSettings settings = new DispatchFileSettings(Path.Combine(root, "Dispatch.settings"));
            settings.settings.HistoryLogging.Enabled = historyLogging;
            settings.settings.HistoryLogging.Path = history;
            settings.SaveSettings();
        }

        /// <summary>
        /// Ten text messages a day for three days, as the console writes them.
        /// </summary>
        private void WriteHistory()
        {
            using (DBManager manager = new DBManager(history, new SQLiteDBFileFactory()))
            {
                // Both fields are registered before any insert; the reindex test later expects
                // each event's text to be found by a full-text MATCH on 'scene'.
                manager.AddQueryableField<TextHistoryEventV2>(h => h.text);
                manager.AddQueryableField<HistoryEventV2>(h => h.gatewayName);
                // This writes 3 days × 10 events, each at Day1 plus day days plus i minutes. For
                // example, day 2 with i = 9 is 48 hours and 9 minutes after Day1, so each day's
                // ten events share one day file, giving the three files the status messages count.
                for (int day = 0; day < 3; day++)
                {
                    for (int i = 0; i < 10; i++)
                        manager.Insert(Day1.AddDays(day).AddMinutes(i), new TextHistoryEventV2 { text = "unit " + i + " on scene", gatewayName = "North" });
                }
                // Flushed before the manager is disposed, so all thirty events are in the files
                // before Form1 opens them.
                manager.FlushQueue();
            }
        }

        /// <summary>
        /// Uses DBManager's own path helpers, so the test opens exactly the file the program writes
        /// for that day.
        /// </summary>
        private string DayFile(int day)
        {
            DateTime time = Day1.AddDays(day);
            return Path.Combine(DBManager.GetDayDirectory(time, history), DBManager.GetDBFileName(time));
        }

        /// <summary>
        /// Opens a new connection for each statement and returns the first column of the first row;
        /// SQLite returns count(*) as a long, hence the 10L and 1L asserts.
        /// </summary>
        private static object Sql(string file, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                return new SQLiteCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// The order matters: Form1 looks for its settings and history as it starts, so both must
        /// exist before it is constructed.
        /// </summary>
        private void StartWithHistory()
        {
            WriteSettings(true);
            WriteHistory();
            form = FormThread.Start(() => new Form1());
            form.WaitLoaded();
        }

        private string Status => form.Get("lblStatus", c => c.Text);

        [Fact]
        public void OnStartTheDateRangeSpansTheDayFilesOfTheHistoryNamedBySettings()
        {
            StartWithHistory();

            Assert.Equal(history, form.Get("textHistoryDatabaseRootFolder", c => c.Text));
            // The range is one day wider than the data on each side: the start is the day before
            // Day1, and the end is Day1 + 3, the day after the last day written, Day1 + 2.
            Assert.Equal(Day1.Date.AddDays(-1), form.Get("startDateTimePicker", c => ((DateTimePicker)c).Value.Date));
            Assert.Equal(Day1.Date.AddDays(3), form.Get("endDateTimePicker", c => ((DateTimePicker)c).Value.Date));
            Assert.True(form.Get("btnReindex", c => c.Enabled));
        }

        [Fact]
        public void WithHistoryLoggingOffOrNoHistoryItSaysWhyAndCloses()
        {
            // With logging off, the form reports a missing requirement and closes; with logging on
            // but WriteHistory never run, the history folder is absent and InitDB fails.
            WriteSettings(false);
            form = FormThread.Start(() => new Form1());
            Assert.True(form.CloseMessageBox("Missing Requirement", Wait));
            Assert.True(form.WaitClosed(Wait));

            // The second FormThread replaces the first in form, so Dispose only deals with the
            // last one.
            WriteSettings(true);
            form = FormThread.Start(() => new Form1());
            Assert.True(form.CloseMessageBox("Error on InitDB", Wait));
            Assert.True(form.WaitClosed(Wait));
        }

        [Fact]
        public void ReIndexRebuildsTheFullTextIndexOfEveryDayFile()
        {
            StartWithHistory();
            // Empties the indexed text of every row in the second day's file, so ten matches
            // afterwards can only come from a rebuilt index.
            Sql(DayFile(1), "UPDATE FTSObjects SET QueryData = ''");

            form.Click("btnReindex");

            // Status is also the failure message, so a timeout shows how far the job got.
            Assert.True(FormThread.Until(() => Status.StartsWith("Complete."), Wait), Status);
            // The count is 3 because there is one file for each written day.
            Assert.Equal("Complete. 3 database files were successfully re-indexed.", Status);
            Assert.Equal(10L, Sql(DayFile(1), "SELECT count(*) FROM FTSObjects WHERE QueryData MATCH 'scene'"));
        }

        [Fact]
        public void FixMissingNotesTablesAddsTheNotesTableWhereItIsMissing()
        {
            StartWithHistory();
            // Index 2 is the third day's file.
            Sql(DayFile(2), "DROP TABLE Notes");

            form.Click("btnFixMissingNotesTables");

            Assert.True(FormThread.Until(() => Status.StartsWith("Complete."), Wait), Status);
            Assert.Equal("Complete. 3 database files were checked for a missing Notes Table.", Status);
            // A count of 1 in sqlite_master means the dropped Notes table exists again.
            Assert.Equal(1L, Sql(DayFile(2), "SELECT count(*) FROM sqlite_master WHERE name = 'Notes'"));
        }

        [Fact]
        public void CancelStopsTheJobAndResetsTheForm()
        {
            StartWithHistory();

            // Both clicks in one turn of the UI thread, so the cancel comes before the job ends.
            form.Click("btnReindex", "btnCancel");
            // Read immediately after the two clicks, the status shows the cancel was taken before
            // the job finished.
            Assert.StartsWith("Cancelling Reindex", Status);

            // btnReindex becoming enabled again marks the end of the reset; the other controls are
            // checked only after that.
            Assert.True(FormThread.Until(() => form.Get("btnReindex", c => c.Enabled), Wait));
            Assert.False(form.Get("btnCancel", c => c.Visible));
            Assert.False(form.Get("progressBar1", c => c.Visible));
            Assert.False(form.Get("lblStatus", c => c.Visible));
        }
    }
}
