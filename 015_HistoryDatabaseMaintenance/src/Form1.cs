/*
 * Maintains a folder of SQLite history database files for the dispatch application. On load it
 * finds the last opened dispatch file, reads its history-logging settings, and bounds two date
 * pickers by the oldest and newest database dates. Either button builds a date-range query and
 * hands it to the database manager, which returns a result object that runs the job and raises
 * per-file, completion and error events. Those events may arrive off the UI thread, so the
 * handlers update controls through helpers that re-invoke themselves on the control's thread.
 * Completion, error and cancel all end in stopReindexFix, which drops the result and restores the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.SQLite;
using Microsoft.Win32;
using SelvoRix;

namespace HistoryDatabaseMaintenance
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set false when a job starts and true on completion, error or cancel.
        /// ReindexFix_OnOneFileComplete checks it so that per-file events arriving after the job
        /// has ended no longer move the progress bar or overwrite the final status.
        /// </summary>
        private bool iDone;
        ObleRoDBManager dbManager;
        /// <summary>
        /// Both default to now and are replaced in InitDB by the newest database date plus one day
        /// and the oldest minus one day. InitGUI then uses them as the pickers' bounds and initial
        /// values.
        /// </summary>
        private DateTime maxTime = DateTime.Now;
        private DateTime minTime = DateTime.Now;
        private DispatchFileSettings _fileSettings;
        /// <summary>
        /// The running job, shared between the UI thread and the task in stopReindexFix, which sets
        /// it to null once the job is torn down. btnCancel_Click reads null as no job to cancel.
        /// </summary>
        private DBManagerLib.DatabaseReindexFixResult reindexFix;
        /// <summary>
        /// Chooses reindex or notes-table wording in the status, error and completion messages. It
        /// is set just before Start so the first events already see the right value.
        /// </summary>
        private bool isReindex;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Form1()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Load(object sender, EventArgs e)
        {
            init();
            var version = Assembly.GetEntryAssembly().GetName().Version;
            this.Text = "ObleRo History Database Maintenance v" + version.Major + "." + version.Minor + "." + version.Revision;
        }

        /// <summary>
        /// Requires a last-opened dispatch file whose settings have history logging enabled and a
        /// non-empty logging path. Any other case, or any exception while loading, shows a message
        /// and closes the form. Only the full-success path stores the settings and calls InitDB.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void init()
        {
            try
            {
                string lastOpenedDispatch = GetLastOpenedFile();
                if (!string.IsNullOrEmpty(lastOpenedDispatch))
                {
                    DispatchFileSettings settings = new DispatchFileSettings(lastOpenedDispatch);
                    settings.LoadSettings();

                    if (settings.settings.HistoryLogging.Enabled)
                    {
                        if (string.IsNullOrEmpty(settings.settings.HistoryLogging.Path))
                        {
                            MessageBox.Show("History Logging Path is Missing.", "Missing Requirement");
                            this.Close();
                        }
                        else
                        {
                            _fileSettings = settings;
                            InitDB();
                        }
                    }
                    else
                    {
                        MessageBox.Show("History Logging Must be Enabled.", "Missing Requirement");
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("Requires ObleRo Dispatch.", "Missing Requirement");
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error on Initialize");
                this.Close();
            }
        }

        /// <summary>
        /// Returns the registry value when it is present as a string, without checking that the
        /// file exists. Otherwise it falls back to a text file in the all-users app data folder and
        /// returns that file's contents only if they name an existing file; if neither applies it
        /// returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLastOpenedFile()
        {
            // CreateSubKey opens the key, creating it first if it is absent, so the lookup has a
            // key to read from.
            using (var software = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\BraroRio\TurboVUi_Dispatch\"))
            {
                var val = software.GetValue("lastOpened", null);

                if (val != null && val is string)
                {
                    return (string)val;
                }
            }

            var appData = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "LastOpened.txt");
            if (File.Exists(appData))
            {
                var dispatch = File.ReadAllText(appData);
                if (File.Exists(dispatch)) { return dispatch; }
            }
            return null;
        }

        /// <summary>
        /// Builds the database manager for the logging path, then reads the newest and oldest
        /// database entries to set the picker range before InitGUI enables the controls. If
        /// GetDirectories yields no entries, First throws and the catch shows the message and
        /// closes the form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDB()
        {
            try
            {
                string path = _fileSettings.settings.HistoryLogging.Path;
                dbManager = new ObleRoDBManager(path, new DBManagerLib.SQLiteDBFileFactory());

                // temp comes from the descending listing and temp2 from the ascending one; only
                // the first entry of each is used.
                var temp = DBManagerLib.DBDirectoryWalker.GetDirectories(path, DBManagerLib.OrderType.DESCENDING).First();
                var temp2 = DBManagerLib.DBDirectoryWalker.GetDirectories(path, DBManagerLib.OrderType.ASCENDING).First();

                string name = Path.GetFileNameWithoutExtension(temp.Name);
                // This leaves one day of margin on each side: an oldest entry named "d1m2y2022"
                // parses to 2022-02-01, which gives a minTime of 2022-01-31.
                maxTime = getDateFromFileName(name).AddDays(1);
                string name2 = Path.GetFileNameWithoutExtension(temp2.Name);
                minTime = getDateFromFileName(name2).AddDays(-1);
                InitGUI();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error on InitDB");
                this.Close();
            }
        }
        
        /// <summary>
        /// Reads day, month and year from a name laid out as
        /// d&lt;day&gt;m&lt;month&gt;y&lt;year&gt;. For "d5m3y2021", the text after 'y' is 2021,
        /// the text between 'm' and 'y' is 3, and the text between 'd' and 'm' is 5, giving
        /// 2021-03-05. A name without these letters makes a Split index throw, and an out-of-range
        /// part makes the DateTime constructor throw; InitDB catches both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DateTime getDateFromFileName(string name)
        {
            string yyyy = name.Split('y')[1];
            int iyyyy = DateTime.Now.Year;
            int.TryParse(yyyy, out iyyyy);

            string MM = name.Split('y')[0].Split('m')[1];
            int iMM = DateTime.Now.Month;
            int.TryParse(MM, out iMM);

            string dd = name.Split('m')[0].Split('d')[1];
            int idd = DateTime.Now.Day;
            int.TryParse(dd, out idd);

            var date = new DateTime(iyyyy, iMM, idd);
            return date;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitGUI()
        {
            try
            {
                // The bounds are set before Value because DateTimePicker rejects a Value outside
                // MinDate..MaxDate.
                startDateTimePicker.MinDate = minTime;
                startDateTimePicker.MaxDate = maxTime;
                startDateTimePicker.Value = minTime;

                endDateTimePicker.MinDate = minTime;
                endDateTimePicker.MaxDate = maxTime;
                endDateTimePicker.Value = maxTime;

                string path = _fileSettings.settings.HistoryLogging.Path;
                textHistoryDatabaseRootFolder.Text = path;
                textHistoryDatabaseRootFolder.Enabled = false;

                // The pickers and both action buttons start disabled in the designer and are
                // enabled only here, once the database range is known. The folder box stays
                // disabled and only displays the path.
                startDateTimePicker.Enabled = true;
                endDateTimePicker.Enabled = true;
                btnReindex.Enabled = true;
                btnFixMissingNotesTables.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error on InitDB");
                this.Close();
            }
        }

        /// <summary>
        /// Locks the inputs before validating so that no second job can be started while this one
        /// is set up. Every path that does not start a job calls resetUI to unlock them again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnReindex_Click(object sender, EventArgs e)
        {
            iDone = false;
            textHistoryDatabaseRootFolder.Enabled = false;
            startDateTimePicker.Enabled = false;
            endDateTimePicker.Enabled = false;
            btnReindex.Enabled = false;
            btnFixMissingNotesTables.Enabled = false;
            // Both dates are compared in UTC, the same form the query receives. Equal dates are
            // rejected as well as reversed ones.
            if (startDateTimePicker.Value.ToUniversalTime() < endDateTimePicker.Value.ToUniversalTime())
            {
                DBManagerLib.SQLiteDatabaseQuery q = new DBManagerLib.SQLiteDatabaseQuery(startDateTimePicker.Value.ToUniversalTime(), endDateTimePicker.Value.ToUniversalTime(), false, false, new string[0], new List<Type>());
                reindexFix = dbManager.ReindexDatabases(q);
                // A count of zero means no database file falls in the range, so no events are
                // wired and nothing is started.
                if (reindexFix.Count > 0)
                {
                    // Handlers are wired before Start so that no event from the job is missed.
                    // Cancel and stopReindexFix later remove the completion and error handlers but
                    // leave the per-file one, which iDone silences instead.
                    reindexFix.OnReindexFixComplete += new DBManagerLib.ReindexFixComplete(ReindexFix_OnReindexFixComplete);
                    reindexFix.OnOneFileComplete += new DBManagerLib.ReindexOneFileComplete(ReindexFix_OnOneFileComplete);
                    reindexFix.OnReindexFixErrorOccurred += new DBManagerLib.ReindexFixErrorOccurred(ReindexFix_OnReindexFixErrorOccurred);
                    progressBar1.Minimum = 0;
                    progressBar1.Maximum = reindexFix.Count;
                    // Value starts at 1 and each finished file steps it by one (Step is 1 in the
                    // designer), clamped at Maximum: with 3 files it reads 1, 2, 3, 3.
                    progressBar1.Value = 1;
                    updateStatus("Initializing Reindex...", true);
                    progressBar1.Visible = true;
                    btnCancel.Visible = true;
                    btnCancel.Enabled = true;
                    isReindex = true;
                    reindexFix.Start();
                }
                else
                {
                    MessageBox.Show("No Database Files to Reindex", "Unable to Reindex");
                    resetUI();
                }
            }
            else
            {
                MessageBox.Show("Start Date must be Before End Date", "Unable to Reindex");
                resetUI();
            }
        }

        /// <summary>
        /// Ends the job on the first reported error. iDone stops later per-file updates, the cancel
        /// button is disabled, and the full exception text is shown. stopReindexFix then cancels
        /// the job and removes its handlers, and because success is false it hides the status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReindexFix_OnReindexFixErrorOccurred(DBManagerLib.DatabaseReindexFixResult result, FileInfo fileInfo, Exception e)
        {
            iDone = true;
            disableCancelButton();
            if (isReindex)
            {
                MessageBox.Show(e.ToString(), "Reindex Error");
            }
            else
            {
                MessageBox.Show(e.ToString(), "Missing Notes Fix Error");
            }
            stopReindexFix(true, true, false);
        }

        /// <summary>
        /// Shows the final file count and passes success as true, so stopReindexFix leaves this
        /// message visible after the controls are reset. doCancel is true here as well, so
        /// CancelReindex is called on the finished job.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReindexFix_OnReindexFixComplete(DBManagerLib.DatabaseReindexFixResult result)
        {
            iDone = true;
            disableCancelButton();
            if (isReindex)
            {
                string sComplete = "Complete. " + reindexFix.Count + " database files were successfully re-indexed.";
                updateStatus(sComplete, true);
            }
            else
            {
                string sComplete = "Complete. " + reindexFix.Count + " database files were checked for a missing Notes Table.";
                updateStatus(sComplete, true);
            }
            stopReindexFix(true, true, true);
        }
        
        /// <summary>
        /// Runs on a thread-pool task so the UI thread keeps responding. It optionally removes the
        /// completion and error handlers (a new delegate for the same method and target matches the
        /// one subscribed), optionally cancels the job, forces two garbage collections with
        /// finalizers around a five-second pause, and then drops the result. The controls therefore
        /// stay locked for at least five seconds. The task calls updateStatus and resetUI directly
        /// because both marshal back to the UI thread themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void stopReindexFix(bool doCancel, bool removeHandlers, bool success)
        {
            Task uiTask = Task.Run(() =>
            {
                if (removeHandlers)
                {
                    reindexFix.OnReindexFixComplete -= new DBManagerLib.ReindexFixComplete(ReindexFix_OnReindexFixComplete);
                    reindexFix.OnReindexFixErrorOccurred -= new DBManagerLib.ReindexFixErrorOccurred(ReindexFix_OnReindexFixErrorOccurred);
                }

                if (doCancel)
                {
                    reindexFix.CancelReindex();
                }

                GC.Collect();
                GC.WaitForPendingFinalizers();
                Thread.Sleep(5000);
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // reindexFix is cleared only after the pause, so until then btnCancel_Click still
                // sees the old job.
                reindexFix = null;
                if (!success)
                {
                    updateStatus("", false);
                }

                resetUI();
            });
        }
        
        /// <summary>
        /// Re-invokes itself on the button's thread when called from another thread, then disables
        /// the button so the job cannot be cancelled a second time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void disableCancelButton()
        {
            if (btnCancel.InvokeRequired)
            {
                btnCancel.Invoke(new MethodInvoker(delegate { disableCancelButton(); }));
                return;
            }
            btnCancel.Enabled = false;
        }
        
        /// <summary>
        /// Re-enables the pickers and both action buttons and hides the progress bar and the cancel
        /// button. The status label and its text are left as they are, and the folder box stays
        /// disabled. The picker's InvokeRequired is checked for all of these controls, since they
        /// share the form's thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void resetUI()
        {
            if (startDateTimePicker.InvokeRequired)
            {
                startDateTimePicker.Invoke(new MethodInvoker(delegate { resetUI(); }));
                return;
            }

            startDateTimePicker.Enabled = true;
            endDateTimePicker.Enabled = true;
            btnReindex.Enabled = true;
            btnFixMissingNotesTables.Enabled = true;
            progressBar1.Visible = false;
            btnCancel.Visible = false;
        }

        /// <summary>
        /// Runs once for each finished file. Passing -1 tells updateProgressBar to step rather than
        /// set a value, and the status names the file with wording chosen by isReindex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReindexFix_OnOneFileComplete(FileInfo fileInfo)
        {
            if (!iDone)
            {
                updateProgressBar(-1, true);

                updateStatus(String.Format("database file '{0}' {1}.", fileInfo.Name, isReindex ? "reindexed" : "notes table fixed"), true);
            }
        }
        
        /// <summary>
        /// Hiding the label leaves its text unchanged, so updateStatus("", false) only hides it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateStatus(string s, bool isVisible)
        {
            if (lblStatus.InvokeRequired)
            {
                this.lblStatus.Invoke(new MethodInvoker(delegate { updateStatus(s, isVisible); }));
                return;
            }
            this.lblStatus.Visible = isVisible;
            if (isVisible)
            {
                this.lblStatus.Text = s;
            }
        }
        
        /// <summary>
        /// A negative newValue means PerformStep, while zero or more sets Value directly. When
        /// isVisible is false the bar is hidden and its value is left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateProgressBar(int newValue, bool isVisible)
        {
            if (progressBar1.InvokeRequired)
            {
                progressBar1.Invoke(new MethodInvoker(delegate { updateProgressBar(newValue, isVisible); }));
                return;
            }

            progressBar1.Visible = isVisible;
            if (isVisible)
            {
                if (newValue >= 0)
                {
                    progressBar1.Value = newValue;
                }
                else
                {
                    progressBar1.PerformStep();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as btnReindex_Click, except that FixMissingNotesTables builds the
        /// job and isReindex is false, so the shared handlers use notes-table wording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnFixMissingNotesTables_Click(object sender, EventArgs e)
        {
            iDone = false;
            textHistoryDatabaseRootFolder.Enabled = false;
            startDateTimePicker.Enabled = false;
            endDateTimePicker.Enabled = false;
            btnReindex.Enabled = false;
            btnFixMissingNotesTables.Enabled = false;
            if (startDateTimePicker.Value.ToUniversalTime() < endDateTimePicker.Value.ToUniversalTime())
            {
                DBManagerLib.SQLiteDatabaseQuery q = new DBManagerLib.SQLiteDatabaseQuery(startDateTimePicker.Value.ToUniversalTime(), endDateTimePicker.Value.ToUniversalTime(), false, false, new string[0], new List<Type>());
                reindexFix = dbManager.FixMissingNotesTables(q);
                if (reindexFix.Count > 0)
                {
                    reindexFix.OnReindexFixComplete += new DBManagerLib.ReindexFixComplete(ReindexFix_OnReindexFixComplete);
                    reindexFix.OnOneFileComplete += new DBManagerLib.ReindexOneFileComplete(ReindexFix_OnOneFileComplete);
                    reindexFix.OnReindexFixErrorOccurred += new DBManagerLib.ReindexFixErrorOccurred(ReindexFix_OnReindexFixErrorOccurred);
                    progressBar1.Minimum = 0;
                    progressBar1.Maximum = reindexFix.Count;
                    progressBar1.Value = 1;
                    updateStatus("Initializing Notes Table Fix...", true);
                    progressBar1.Visible = true;
                    btnCancel.Visible = true;
                    btnCancel.Enabled = true;
                    isReindex = false;
                    // Start the Notes Table Fixer
                    reindexFix.Start();
                }
                else
                {
                    MessageBox.Show("No Database Files to Fix.", "Unable to Fix Notes Tables");
                    resetUI();
                }
            }
            else
            {
                MessageBox.Show("Start Date must occur before End Date.", "Unable to Fix Notes Tables");
                resetUI();
            }
        }

        /// <summary>
        /// Cancels the job here rather than in stopReindexFix. It removes the completion and error
        /// handlers, so a completion or error raised after this point goes unhandled, and then
        /// calls CancelReindex. Both flags are passed as false, so stopReindexFix neither cancels
        /// nor unsubscribes again and reads nothing from reindexFix, which keeps this path working
        /// when reindexFix is already null. The status is hidden after the pause.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, EventArgs e)
        {
            iDone = true;
            disableCancelButton();
            if (reindexFix != null)
            {
                string ret = isReindex ? "Reindex" : "notes table fix";
                updateStatus("Cancelling " + ret + "...", true);
                reindexFix.OnReindexFixComplete -= new DBManagerLib.ReindexFixComplete(ReindexFix_OnReindexFixComplete);
                reindexFix.OnReindexFixErrorOccurred -= new DBManagerLib.ReindexFixErrorOccurred(ReindexFix_OnReindexFixErrorOccurred);
                reindexFix.CancelReindex();
            }
            stopReindexFix(false, false, false);
        }

        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
