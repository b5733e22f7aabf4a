/*
 * A modal dialog that exports database query results to a text file and, optionally, their audio,
 * running the export on a worker thread. Pressing OK starts ExecuteExport on a new thread.
 * ExecuteExport picks one of three routes (selected records, all pages or the current page). Each
 * route writes a header and then pages of history events through the IExportWriter, and copies
 * audio through an IAudioExporter. The worker and the UI thread share the active flag and the
 * pagesExported counter. Two 250 ms timers run on the UI thread: pollExport shows progress from
 * those fields, and timer1 waits for reverse geocoding to report whether it is available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using ComponentFactory.Krypton.Toolkit;
using FileLogLib;
using TurboVUi;
using System.IO;
using DBManagerLib;
using SelvoRix;
using Shared;

namespace DatabaseViewer
{
    /// <summary>
    /// Background work reports failures through UIHandler.Instance.Invoke, so message boxes are
    /// shown from the UI thread rather than the worker.
    /// </summary>
    public class ExportDataForm : System.Windows.Forms.Form
    {
        private IExportWriter writer = null;
        private DatabaseQueryResult result;
        /// <summary>
        /// Read only by pollExport_Tick; while it is null the day label keeps the date that
        /// btnOK_Click put there.
        /// </summary>
        private DateTime? lastDayExported;
        /// <summary>
        /// Written by the worker thread and read by pollExport_Tick to drive the page count and the
        /// progress bar.
        /// </summary>
        private int pagesExported = 0;
        private Thread thread;
        /// <summary>
        /// Set true just before the worker starts. Clearing it from the UI thread (Cancel, closing,
        /// completion) makes the all-pages loop stop before its next page.
        /// </summary>
        private bool active = false;
        private int maxPages;
        private int currentPage;
        DBManager dbManager = null;
        /// <summary>
        /// Maps a page number to the primary keys selected on that page; it is used both to count
        /// the selection and as the filter for exporting selected records.
        /// </summary>
        private Dictionary<int, List<long>> primaryKeyDictionary = null;
        private bool allowAddStreetAddress = false;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel exportpanel;
        private KryptonRadioButton radAllPages;
        private KryptonRadioButton radCurrentPage;
        private KryptonLabel lblWarningAllPages;
        private KryptonLabel kryptonLabel1;
        private KryptonTextBox txtExportPath;
        private KryptonButton btnBrowse;
        private KryptonPanel ProgressPanel;
        private KryptonLabel lblExportInfoDay;
        private KryptonLabel kryptonLabel3;
        private KryptonLabel kryptonLabel2;
        private KryptonLabel lblExportInfoNumRecords;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Timer pollExport;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private KryptonRadioButton radSelectedRecords;
        private KryptonRadioButton radExportCombinedAudioFile;
        private KryptonRadioButton radExportIndividualAudioFiles;
        private KryptonRadioButton radNoAudioExport;
        private KryptonLabel lblAudioExport;
        private KryptonPanel audioExportPanel;
        private KryptonPanel pnlAddStreetAddressColumn;
        private KryptonLabel lblWarningReverseGeocoding;
        private KryptonCheckBox chkAddStreetAddressColumn;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// The export writer, query result and page numbers are kept for the worker thread, and the
        /// constructor then sets the initial state of the radio buttons.
        /// </summary>
        public ExportDataForm(IExportWriter writer, DatabaseQueryResult result, int currentPage, int maxPages, DBManager manager, Dictionary<int, List<long>> primaryKeyDictionary, bool allowAddStreetAddress)
        {
            InitializeComponent();

            this.maxPages = maxPages;
            this.currentPage = currentPage;
            this.writer = writer;
            this.result = result;
            this.lastDayExported = null;
            pagesExported = 0;
            active = false;
            dbManager = manager;

            this.allowAddStreetAddress = allowAddStreetAddress;
            // While reverse geocoding availability is unknown, the street-address checkbox stays
            // disabled and timer1 polls until an answer arrives.
            if (allowAddStreetAddress)
            {
                pnlAddStreetAddressColumn.Visible = true;
                this.chkAddStreetAddressColumn.Checked = false;
                this.chkAddStreetAddressColumn.Enabled = false;
                this.timer1.Enabled = true;
            }
            else
            {
                pnlAddStreetAddressColumn.Visible = false;
                this.chkAddStreetAddressColumn.Checked = false;
            }

            this.primaryKeyDictionary = primaryKeyDictionary;
            int numSelectedRecords = 0;
            // Sums the key lists across all pages and skips null lists. For example, {1: [5, 6],
            // 4: [9], 7: null} gives 3.
            if (this.primaryKeyDictionary != null && this.primaryKeyDictionary.Count > 0)
            {
                foreach (var list in this.primaryKeyDictionary.Values)
                {
                    if (list != null)
                    {
                        numSelectedRecords += list.Count;
                    }
                }
            }

            // This overrides the designer default, which checks radSelectedRecords. With no
            // selection the option is disabled and the current page becomes the default.
            if (numSelectedRecords > 0)
            {
                this.radSelectedRecords.Text = String.Format("Export selected records [{0}]", numSelectedRecords);
                this.radSelectedRecords.Enabled = true;
                this.radSelectedRecords.Checked = true;
            }
            else
            {
                this.radSelectedRecords.Text = "Export selected records";
                this.radSelectedRecords.Enabled = false;
                this.radSelectedRecords.Checked = false;
                this.radCurrentPage.Checked = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            active = false;
            Close();
        }

        /// <summary>
        /// Runs on the UI thread. Everything the worker needs from the writer is set here before
        /// the thread starts.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.allowAddStreetAddress)
            {
                this.writer.AddStreetAddressColumn = this.chkAddStreetAddressColumn.Checked;
            }
            else
            {
                this.writer.AddStreetAddressColumn = false;
            }

            // The save dialog has its overwrite prompt turned off, so this check is the only
            // confirmation before StreamWriter truncates an existing file.
            if (File.Exists(txtExportPath.Text))
            {
                if (KryptonMessageBox.Show(this, "File exists. Do you want to overwrite?", "File Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }

            lblExportInfoDay.Text = DateTime.Now.Date.ToShortDateString();
            lblExportInfoNumRecords.Text = "0";
            ProgressPanel.Dock = DockStyle.Fill;
            ProgressPanel.Visible = true;
            ProgressPanel.BringToFront();
            // Refresh forces the progress panel to paint now, before the worker begins.
            this.Refresh();
            active = true;

            thread = new Thread(new ThreadStart(ExecuteExport));
            thread.Start();
            pollExport.Enabled = true;
        }

        // throws Exception
        IAudioExporter GetAudioExporter()
        {
            // For a combined file the WAV sits beside the export with the same base name, so
            // "C:\out\export.csv" gives "C:\out\export.wav". Individual files are copied into the
            // export's directory. Anything else yields a NullAudioExporter, so callers never get
            // null from this method.
            if (radExportIndividualAudioFiles.Checked || radExportCombinedAudioFile.Checked)
            {
                if (radExportCombinedAudioFile.Checked)
                {
                    string exportPath = this.txtExportPath.Text;
                    string audioDir = Path.GetDirectoryName(exportPath);
                    string audioFileName = exportPath = Path.GetFileNameWithoutExtension(exportPath);
                    exportPath = Path.Combine(audioDir, audioFileName + ".wav");
                    return new CombineInSingleFileAudioExporter(dbManager, exportPath);
                }
                else
                {
                    string audioDir = string.Empty;
                    audioDir = Path.GetDirectoryName(this.txtExportPath.Text);
                    return new OneToOneFileCopyAudioExporter(dbManager, audioDir);
                }
            }
            else
            {
                return new NullAudioExporter();
            }
        }

        /// <summary>
        /// Returns null after showing an error, which exportAllPages treats as a reason to stop
        /// before opening the text file.
        /// </summary>
        IAudioExporter GetAudioExporterSafely()
        {
            try
            {
                return GetAudioExporter();
            }
            catch (Exception)
            {
                UIHandler.Instance.Invoke((MethodInvoker)delegate()
                {
                    KryptonMessageBox.Show(this, "Failed to export. Ensure there are sufficient privelages to access destination location.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }

            return null;
        }

        /// <summary>
        /// Returns null either when GetStream throws (with a message) or when the path is empty
        /// (silently, because GetStream returns null without throwing).
        /// </summary>
        TextWriter GetTextWriterSafely()
        {
            try
            {
                return GetStream();
            }
            catch
            {
                UIHandler.Instance.Invoke((MethodInvoker)delegate()
                {
                    KryptonMessageBox.Show(this, "Failed to export. Ensure this file is not in use and there are sufficient privelages.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }

            return null;
        }

        /// <summary>
        /// Selected-records export is the all-pages loop with a filter, so only pages that appear
        /// in the dictionary are read.
        /// </summary>
        bool exportSelectedRecords(Dictionary<int, List<long>> selectedRecordsFilter)
        {
            return exportAllPages(selectedRecordsFilter);
        }

        bool exportAllPages()
        {
            return exportAllPages(null);
        }

        /// <summary>
        /// Resources are acquired in order: audio exporter, text writer, header. Each failure
        /// disposes what was already created and returns false, so no page is read after a failed
        /// setup.
        /// </summary>
        bool exportAllPages(Dictionary<int, List<long>> selectedRecordsFilter)
        {
            bool error = false;

            IAudioExporter audioExporter = GetAudioExporterSafely();
            if (audioExporter == null)
            {
                return false;
            }

            TextWriter textWriter = GetTextWriterSafely();
            if (textWriter == null)
            {
                audioExporter.Dispose();
                return false;
            }

            try
            {
                writer.WriteHeader(textWriter);
            }
            catch (Exception)
            {
                UIHandler.Instance.Invoke((MethodInvoker)delegate()
                {
                    KryptonMessageBox.Show(this, "Unable to write to location.", "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                });

                audioExporter.Dispose();
                return false;
            }

            // The loop also checks active, so cancelling takes effect between pages; a page
            // already being written is finished first.
            for (int i = 1; i <= maxPages && active == true && error == false && textWriter != null; ++i)
            {
                bool shouldExportPage = true;
                List<long> selectedPrimaryKeysFilter = null;
                // A page is exported only if the filter has its key with a non-empty list. With
                // maxPages 3 and filter {2: [10, 11], 3: []}, page 1 is skipped (no key), page 2
                // is read with keys 10 and 11, and page 3 is skipped (empty list).
                if (selectedRecordsFilter != null)
                {
                    if (selectedRecordsFilter.ContainsKey(i))
                    {
                        if (selectedRecordsFilter.TryGetValue(i, out selectedPrimaryKeysFilter))
                        {
                            if (selectedPrimaryKeysFilter == null || selectedPrimaryKeysFilter.Count == 0)
                            {
                                shouldExportPage = false;
                            }
                        }
                    }
                    else
                    {
                        shouldExportPage = false;
                    }
                }

                // Passing null keys to GetPage in the unfiltered case asks for the whole page.
                if (shouldExportPage)
                {
                    DatabasePageInfo info = result.GetPage(i, selectedPrimaryKeysFilter);
                    if (info != null)
                    {
                        List<DBObject> modelList = info.Records;

                        // The conversion returns a materialised list, so it can be enumerated
                        // twice: once by WriteData and again by CopyAudioFiles.
                        IEnumerable<HistoryEventWrapper> enumerableList = DBObjectToHistoryEventWrapper(modelList);
                        try
                        {
                            writer.WriteData(textWriter, enumerableList);
                        }
                        catch (Exception ex)
                        {
                            FileLog.Error("ExportDataForm.ExecuteExport(): While exporting full query, unable to export page, " + ex);

                            UIHandler.Instance.Invoke((MethodInvoker)delegate()
                            {
                                KryptonMessageBox.Show(this, "Export failed. Lost access to file.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            });

                            error = true;
                        }

                        // Audio for a page is copied only after its text rows were written
                        // successfully.
                        if (!error)
                        {
                            error = CopyAudioFiles(audioExporter, enumerableList);
                        }

                        pagesExported = i;
                    }
                    else
                    {
                        UIHandler.Instance.Invoke((MethodInvoker)delegate()
                            {
                                KryptonMessageBox.Show(this, "Export failed. Unable to read from database file.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            });

                        error = true;
                    }
                }
                else
                {
                    // Skipped pages still advance the counter, so the progress bar moves through
                    // pages outside the selection.
                    pagesExported = i;
                }
            }

            audioExporter.Dispose();

            // The writer is flushed and closed only when every page succeeded.
            if (textWriter != null && error == false)
            {
                textWriter.Flush();
                textWriter.Close();
            }

            return (error == false);
        }

        string GetPathToAudioFile(AudioHistoryEventV2 audioEvt)
        {
            string audioFile = DispatchController.GetDBPathFromAudioEvent(this.dbManager, audioEvt);
            return audioFile;
        }

        /// <summary>
        /// Note the inverted sense: this returns true on failure, unlike the export methods, which
        /// return true on success. The first failing event stops the remaining copies for this
        /// page.
        /// </summary>
        bool CopyAudioFiles(IAudioExporter audioExporter, IEnumerable<HistoryEventWrapper> wrappers)
        {
            bool error = false;

            if (radExportIndividualAudioFiles.Checked || radExportCombinedAudioFile.Checked)
            {
                // Only events whose HistoryEvent is an AudioHistoryEventV2 reach the exporter;
                // other event types are ignored.
                IEnumerable<AudioHistoryEventV2> audioEvents = wrappers.Where(s => s.HistoryEvent is AudioHistoryEventV2).Select(s => s.HistoryEvent).OfType<AudioHistoryEventV2>();

                try
                {
                    foreach (var evt in audioEvents)
                    {
                        audioExporter.ExportAudio(evt);
                    }
                }
                catch (Exception ex)
                {
                    FileLog.Error("ExportDataForm: Failed copying audio, " + ex);

                    UIHandler.Instance.Invoke((MethodInvoker)delegate()
                    {
                        KryptonMessageBox.Show(this, "Failed to export audio. Ensure no audio file is in use by another program.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    });

                    error = true;
                }
            }

            return error;
        }

        /// <summary>
        /// Exports only currentPage, with no key filter. Unlike exportAllPages, exceptions from
        /// GetStream are swallowed, and a null writer (including from an empty path) shows "Unable
        /// to write to location".
        /// </summary>
        bool exportPage()
        {
            bool error = false;

            TextWriter textWriter = null;
            IAudioExporter audioExporter = null;

            try
            {
                audioExporter = GetAudioExporter();
            }
            catch (Exception)
            {
                UIHandler.Instance.Invoke((MethodInvoker)delegate()
                {
                    KryptonMessageBox.Show(this, "Failed to export audio. Ensure audio files are not in use and there are sufficient privelages.", "Audio Export Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                });

                return false;
            }

            DatabasePageInfo info = result.GetPage(currentPage);
            if (info != null)
            {
                try
                {
                    textWriter = GetStream();
                }
                catch
                {
                }

                if (textWriter != null)
                {
                    List<DBObject> modelList = info.Records;
                    IEnumerable<HistoryEventWrapper> enumerableList = DBObjectToHistoryEventWrapper(modelList);
                    try
                    {
                        // Header and data share one try, so a failure in either gives the same
                        // "Lost access to file" error.
                        writer.WriteHeader(textWriter);
                        writer.WriteData(textWriter, enumerableList);
                    }
                    catch (Exception ex)
                    {
                        FileLog.Error("ExportDataForm: Failed exporting current page, " + ex);

                        UIHandler.Instance.Invoke((MethodInvoker)delegate()
                        {
                            KryptonMessageBox.Show(this, "Export failed. Lost access to file.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        });

                        error = true;
                    }

                    if (!error)
                    {
                        error = CopyAudioFiles(audioExporter, enumerableList);
                    }
                    
                    // The counter is set to 1 regardless of how many pages the query has, so the
                    // progress bar shows 1 divided by PageCount.
                    pagesExported = 1;
                }
                else
                {
                    UIHandler.Instance.Invoke((MethodInvoker)delegate()
                    {
                        KryptonMessageBox.Show(this, "Unable to write to location.", "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    });

                    error = true;
                }
            }
            else
            {
                UIHandler.Instance.Invoke((MethodInvoker)delegate()
                {
                    KryptonMessageBox.Show(this, "Export failed. Unable to read from database file.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                });

                error = true;
            }

            audioExporter.Dispose();

            if (textWriter != null && !error)
            {
                textWriter.Flush();
                textWriter.Close();
            }

            return !error;
        }

        /// <summary>
        /// Runs on the worker thread. The radio buttons are read here rather than passed in, so
        /// their state at start-up decides the route.
        /// </summary>
        private void ExecuteExport()
        {
            bool successful = false;
            if (this.radSelectedRecords.Checked == true)
            {
                successful = exportSelectedRecords(primaryKeyDictionary);
            }
            else if (this.radAllPages.Checked == true)
            {
                successful = exportAllPages();
            }
            else
            {
                successful = exportPage();
            }

            // The final step is marshalled to the UI thread. Clearing active before Close keeps
            // FormClosing from asking whether to stop an export that has already finished.
            this.Invoke((MethodInvoker)delegate()
            {
                active = false;
                if (successful == true)
                {
                    KryptonMessageBox.Show(this, "Successfully exported data.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                this.Close();
            });
        }

        // throws Exception
        public TextWriter GetStream()
        {
            string exportPath = txtExportPath.Text;

            if (string.IsNullOrEmpty(exportPath))
            {
                return null;
            }

            return new StreamWriter(exportPath);
        }

        //throws Exception
        public IEnumerable<HistoryEventWrapper> DBObjectToHistoryEventWrapper(IEnumerable<DBObject> obj)
        {
            List<HistoryEventWrapper> wrappers = new List<HistoryEventWrapper>();
            foreach (DBObject obj2 in obj)
            {
                object data = obj2.Data;
                if (data is HistoryEvent)
                {
                    HistoryEventV2 sRec = (HistoryEventV2)data;
                    List<Note> notes = new List<Note>();
                    foreach (DBNote note in obj2.GetNotes())
                    {
                        notes.Add(new Note(note.Note, note.Timestamp));
                    }
                    HistoryEventWrapper wrapper = new HistoryEventWrapper(sRec, notes);
                    wrappers.Add(wrapper);
                }
            }
            return wrappers;
        }

        /// <summary>
        /// The warning label is shown by this handler and hidden by radCurrentPage_CheckedChanged.
        /// </summary>
        private void radAllPages_CheckedChanged(object sender, EventArgs e)
        {
            lblWarningAllPages.Visible = true;
        }

        private void radCurrentPage_CheckedChanged(object sender, EventArgs e)
        {
            lblWarningAllPages.Visible = false;
        }

        /// <summary>
        /// OverwritePrompt is off because btnOK_Click asks about overwriting itself, and
        /// CheckFileExists is off so a new file name can be chosen.
        /// </summary>
        private void btnBrowse_Click_1(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
            {
                saveFileDialog1.FileName = "export.csv";
                saveFileDialog1.Title = "Select export file...";
                saveFileDialog1.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                saveFileDialog1.CheckFileExists = false;
                saveFileDialog1.OverwritePrompt = false;

                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    string path = saveFileDialog1.FileName;
                    txtExportPath.Text = path;
                }
            }
        }

        /// <summary>
        /// Runs every 250 ms on the UI thread while the export runs, reading counters that the
        /// worker updates.
        /// </summary>
        private void pollExport_Tick(object sender, EventArgs e)
        {
            if (lastDayExported.HasValue)
            {
                lblExportInfoDay.Text = lastDayExported.Value.ToShortDateString();
            }

            string numPages = "0";
            // Zero is special-cased because the "0,0" format would render it as "00"; 1234 renders
            // as "1,234".
            if (pagesExported != 0)
            {
                numPages = String.Format("{0:0,0}", pagesExported);
            }
            lblExportInfoNumRecords.Text = numPages;

            // The percentage is capped at 100 for the progress bar. For example, 3 pages out of a
            // PageCount of 12 gives 25.
            progressBar.Value = (int)Math.Min(100, (((double)pagesExported / (double)result.PageCount) * 100.0));
        }

        /// <summary>
        /// If the export is running and the user declines to stop, the close is cancelled.
        /// </summary>
        private void ExportDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (active == true)
            {
                if (KryptonMessageBox.Show(this, "Export is in progress. Do you want to stop exporting?", "Cancel Export?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // After the user agrees to stop, a user-initiated close is still cancelled. Clearing
            // active makes the worker stop after its current page, and ExecuteExport then closes
            // the form itself.
            if (e.CloseReason == CloseReason.UserClosing && active == true)
            {
                e.Cancel = true;
            }

            active = false;

            if (thread != null)
            {
                // Waits at most 100 ms for the worker and does not block the UI any longer than
                // that.
                thread.Join(100);
            }
        }

        void txtExportPath_TextChanged(object sender, EventArgs e)
        {
            // OK stays disabled while the path is empty. This is the only check on the path before
            // export starts.
            btnOK.Enabled = txtExportPath.Text.Length > 0;
        }

        private void chkAddStreetAddressColumn_CheckedChanged(object sender, EventArgs e)
        {
            this.lblWarningReverseGeocoding.Visible = this.chkAddStreetAddressColumn.Checked;
        }

        /// <summary>
        /// ReverseGeocodingAvailable is tri-state. While it is null the timer keeps polling; true
        /// enables the checkbox, false hides the whole panel, and either answer stops the timer.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ReverseGeocodeContainer.ReverseGeocodingAvailable != null)
            {
                if (ReverseGeocodeContainer.ReverseGeocodingAvailable.Value)
                {
                    this.chkAddStreetAddressColumn.Enabled = true;
                }
                else
                {
                    this.pnlAddStreetAddressColumn.Visible = false;
                }

                this.timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Releases the designer components, which include both timers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. ProgressPanel starts hidden inside exportpanel, and btnOK starts
        /// disabled until a path is entered. "No audio export" and "Export selected records" are
        /// checked by default; the constructor may override the second.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDataForm));
            this.pollExport = new System.Windows.Forms.Timer(this.components);
            this.exportpanel = new KryptonPanel();
            this.pnlAddStreetAddressColumn = new KryptonPanel();
            this.lblWarningReverseGeocoding = new KryptonLabel();
            this.chkAddStreetAddressColumn = new KryptonCheckBox();
            this.audioExportPanel = new KryptonPanel();
            this.lblAudioExport = new KryptonLabel();
            this.radExportCombinedAudioFile = new KryptonRadioButton();
            this.radExportIndividualAudioFiles = new KryptonRadioButton();
            this.radNoAudioExport = new KryptonRadioButton();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.radSelectedRecords = new KryptonRadioButton();
            this.radAllPages = new KryptonRadioButton();
            this.radCurrentPage = new KryptonRadioButton();
            this.kryptonLabel1 = new KryptonLabel();
            this.txtExportPath = new KryptonTextBox();
            this.btnBrowse = new KryptonButton();
            this.lblWarningAllPages = new KryptonLabel();
            this.ProgressPanel = new KryptonPanel();
            this.kryptonLabel2 = new KryptonLabel();
            this.kryptonLabel3 = new KryptonLabel();
            this.lblExportInfoDay = new KryptonLabel();
            this.lblExportInfoNumRecords = new KryptonLabel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.exportpanel)).BeginInit();
            this.exportpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAddStreetAddressColumn)).BeginInit();
            this.pnlAddStreetAddressColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.audioExportPanel)).BeginInit();
            this.audioExportPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanel)).BeginInit();
            this.ProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pollExport
            // 
            this.pollExport.Interval = 250;
            this.pollExport.Tick += new System.EventHandler(this.pollExport_Tick);
            // 
            // exportpanel
            // 
            this.exportpanel.Controls.Add(this.pnlAddStreetAddressColumn);
            this.exportpanel.Controls.Add(this.audioExportPanel);
            this.exportpanel.Controls.Add(this.btnOK);
            this.exportpanel.Controls.Add(this.btnCancel);
            this.exportpanel.Controls.Add(this.radSelectedRecords);
            this.exportpanel.Controls.Add(this.radAllPages);
            this.exportpanel.Controls.Add(this.radCurrentPage);
            this.exportpanel.Controls.Add(this.kryptonLabel1);
            this.exportpanel.Controls.Add(this.txtExportPath);
            this.exportpanel.Controls.Add(this.btnBrowse);
            this.exportpanel.Controls.Add(this.lblWarningAllPages);
            this.exportpanel.Controls.Add(this.ProgressPanel);
            this.exportpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exportpanel.Location = new System.Drawing.Point(0, 0);
            this.exportpanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.exportpanel.Name = "exportpanel";
            this.exportpanel.Size = new System.Drawing.Size(581, 580);
            this.exportpanel.TabIndex = 4;
            // 
            // pnlAddStreetAddressColumn
            // 
            this.pnlAddStreetAddressColumn.Controls.Add(this.lblWarningReverseGeocoding);
            this.pnlAddStreetAddressColumn.Controls.Add(this.chkAddStreetAddressColumn);
            this.pnlAddStreetAddressColumn.Location = new System.Drawing.Point(16, 420);
            this.pnlAddStreetAddressColumn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pnlAddStreetAddressColumn.MaximumSize = new System.Drawing.Size(548, 91);
            this.pnlAddStreetAddressColumn.MinimumSize = new System.Drawing.Size(548, 91);
            this.pnlAddStreetAddressColumn.Name = "pnlAddStreetAddressColumn";
            this.pnlAddStreetAddressColumn.Size = new System.Drawing.Size(548, 91);
            this.pnlAddStreetAddressColumn.TabIndex = 2;
            // 
            // lblWarningReverseGeocoding
            // 
            this.lblWarningReverseGeocoding.AutoSize = false;
            this.lblWarningReverseGeocoding.LabelStyle = LabelStyle.BoldPanel;
            this.lblWarningReverseGeocoding.Location = new System.Drawing.Point(4, 43);
            this.lblWarningReverseGeocoding.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblWarningReverseGeocoding.Name = "lblWarningReverseGeocoding";
            this.lblWarningReverseGeocoding.Size = new System.Drawing.Size(540, 44);
            this.lblWarningReverseGeocoding.StateCommon.Image.Transparency = -1F;
            this.lblWarningReverseGeocoding.StateCommon.ShortText.MultiLine = InheritBool.True;
            this.lblWarningReverseGeocoding.StateDisabled.Image.Transparency = -1F;
            this.lblWarningReverseGeocoding.StateNormal.Image.Transparency = -1F;
            this.lblWarningReverseGeocoding.TabIndex = 11;
            this.lblWarningReverseGeocoding.Values.Text = "WARNING: Reverse Geocoding requires MapPoint and might \r\ntake some time.";
            this.lblWarningReverseGeocoding.Visible = false;
            // 
            // chkAddStreetAddressColumn
            // 
            this.chkAddStreetAddressColumn.Location = new System.Drawing.Point(16, 15);
            this.chkAddStreetAddressColumn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkAddStreetAddressColumn.Name = "chkAddStreetAddressColumn";
            this.chkAddStreetAddressColumn.OverrideFocus.Image.Transparency = -1F;
            this.chkAddStreetAddressColumn.Size = new System.Drawing.Size(213, 24);
            this.chkAddStreetAddressColumn.StateCommon.Image.Transparency = -1F;
            this.chkAddStreetAddressColumn.StateDisabled.Image.Transparency = -1F;
            this.chkAddStreetAddressColumn.StateNormal.Image.Transparency = -1F;
            this.chkAddStreetAddressColumn.TabIndex = 0;
            this.chkAddStreetAddressColumn.Values.Text = "Add Street Address Column";
            this.chkAddStreetAddressColumn.CheckedChanged += new System.EventHandler(this.chkAddStreetAddressColumn_CheckedChanged);
            // 
            // audioExportPanel
            // 
            this.audioExportPanel.Controls.Add(this.lblAudioExport);
            this.audioExportPanel.Controls.Add(this.radExportCombinedAudioFile);
            this.audioExportPanel.Controls.Add(this.radExportIndividualAudioFiles);
            this.audioExportPanel.Controls.Add(this.radNoAudioExport);
            this.audioExportPanel.Location = new System.Drawing.Point(16, 241);
            this.audioExportPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.audioExportPanel.Name = "audioExportPanel";
            this.audioExportPanel.Size = new System.Drawing.Size(549, 161);
            this.audioExportPanel.TabIndex = 2;
            // 
            // lblAudioExport
            // 
            this.lblAudioExport.Location = new System.Drawing.Point(12, 14);
            this.lblAudioExport.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblAudioExport.Name = "lblAudioExport";
            this.lblAudioExport.Size = new System.Drawing.Size(104, 24);
            this.lblAudioExport.StateCommon.Image.Transparency = -1F;
            this.lblAudioExport.StateDisabled.Image.Transparency = -1F;
            this.lblAudioExport.StateNormal.Image.Transparency = -1F;
            this.lblAudioExport.TabIndex = 3;
            this.lblAudioExport.Values.Text = "Audio export:";
            // 
            // radExportCombinedAudioFile
            // 
            this.radExportCombinedAudioFile.Location = new System.Drawing.Point(16, 110);
            this.radExportCombinedAudioFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radExportCombinedAudioFile.Name = "radExportCombinedAudioFile";
            this.radExportCombinedAudioFile.OverrideFocus.Image.Transparency = -1F;
            this.radExportCombinedAudioFile.Size = new System.Drawing.Size(207, 24);
            this.radExportCombinedAudioFile.StateCommon.Image.Transparency = -1F;
            this.radExportCombinedAudioFile.StateDisabled.Image.Transparency = -1F;
            this.radExportCombinedAudioFile.StateNormal.Image.Transparency = -1F;
            this.radExportCombinedAudioFile.TabIndex = 2;
            this.radExportCombinedAudioFile.Values.Text = "Export combined audio file";
            // 
            // radExportIndividualAudioFiles
            // 
            this.radExportIndividualAudioFiles.Location = new System.Drawing.Point(16, 76);
            this.radExportIndividualAudioFiles.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radExportIndividualAudioFiles.Name = "radExportIndividualAudioFiles";
            this.radExportIndividualAudioFiles.OverrideFocus.Image.Transparency = -1F;
            this.radExportIndividualAudioFiles.Size = new System.Drawing.Size(211, 24);
            this.radExportIndividualAudioFiles.StateCommon.Image.Transparency = -1F;
            this.radExportIndividualAudioFiles.StateDisabled.Image.Transparency = -1F;
            this.radExportIndividualAudioFiles.StateNormal.Image.Transparency = -1F;
            this.radExportIndividualAudioFiles.TabIndex = 1;
            this.radExportIndividualAudioFiles.Values.Text = "Export individual audio files";
            // 
            // radNoAudioExport
            // 
            this.radNoAudioExport.Checked = true;
            this.radNoAudioExport.Location = new System.Drawing.Point(16, 43);
            this.radNoAudioExport.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radNoAudioExport.Name = "radNoAudioExport";
            this.radNoAudioExport.OverrideFocus.Image.Transparency = -1F;
            this.radNoAudioExport.Size = new System.Drawing.Size(135, 24);
            this.radNoAudioExport.StateCommon.Image.Transparency = -1F;
            this.radNoAudioExport.StateDisabled.Image.Transparency = -1F;
            this.radNoAudioExport.StateNormal.Image.Transparency = -1F;
            this.radNoAudioExport.TabIndex = 0;
            this.radNoAudioExport.Values.Text = "No audio export";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(319, 535);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.OverrideDefault.Content.Image.Transparency = -1F;
            this.btnOK.OverrideFocus.Content.Image.Transparency = -1F;
            this.btnOK.Size = new System.Drawing.Size(120, 31);
            this.btnOK.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnOK.StateCommon.Border.Rounding = 3;
            this.btnOK.StateCommon.Content.Image.Transparency = -1F;
            this.btnOK.StateDisabled.Content.Image.Transparency = -1F;
            this.btnOK.StateNormal.Content.Image.Transparency = -1F;
            this.btnOK.StatePressed.Content.Image.Transparency = -1F;
            this.btnOK.StateTracking.Content.Image.Transparency = -1F;
            this.btnOK.TabIndex = 14;
            this.btnOK.Values.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(447, 535);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OverrideDefault.Content.Image.Transparency = -1F;
            this.btnCancel.OverrideFocus.Content.Image.Transparency = -1F;
            this.btnCancel.Size = new System.Drawing.Size(120, 31);
            this.btnCancel.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnCancel.StateCommon.Border.Rounding = 3;
            this.btnCancel.StateCommon.Content.Image.Transparency = -1F;
            this.btnCancel.StateDisabled.Content.Image.Transparency = -1F;
            this.btnCancel.StateNormal.Content.Image.Transparency = -1F;
            this.btnCancel.StatePressed.Content.Image.Transparency = -1F;
            this.btnCancel.StateTracking.Content.Image.Transparency = -1F;
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // radSelectedRecords
            // 
            this.radSelectedRecords.Checked = true;
            this.radSelectedRecords.Location = new System.Drawing.Point(16, 100);
            this.radSelectedRecords.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radSelectedRecords.Name = "radSelectedRecords";
            this.radSelectedRecords.OverrideFocus.Image.Transparency = -1F;
            this.radSelectedRecords.Size = new System.Drawing.Size(182, 24);
            this.radSelectedRecords.StateCommon.Image.Transparency = -1F;
            this.radSelectedRecords.StateDisabled.Image.Transparency = -1F;
            this.radSelectedRecords.StateNormal.Image.Transparency = -1F;
            this.radSelectedRecords.TabIndex = 12;
            this.radSelectedRecords.Values.Text = "Export selected records";
            // 
            // radAllPages
            // 
            this.radAllPages.Location = new System.Drawing.Point(16, 164);
            this.radAllPages.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radAllPages.Name = "radAllPages";
            this.radAllPages.OverrideFocus.Image.Transparency = -1F;
            this.radAllPages.Size = new System.Drawing.Size(132, 24);
            this.radAllPages.StateCommon.Image.Transparency = -1F;
            this.radAllPages.StateDisabled.Image.Transparency = -1F;
            this.radAllPages.StateNormal.Image.Transparency = -1F;
            this.radAllPages.TabIndex = 12;
            this.radAllPages.Values.Text = "Export all pages";
            this.radAllPages.CheckedChanged += new System.EventHandler(this.radAllPages_CheckedChanged);
            // 
            // radCurrentPage
            // 
            this.radCurrentPage.Location = new System.Drawing.Point(16, 132);
            this.radCurrentPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radCurrentPage.Name = "radCurrentPage";
            this.radCurrentPage.OverrideFocus.Image.Transparency = -1F;
            this.radCurrentPage.Size = new System.Drawing.Size(158, 24);
            this.radCurrentPage.StateCommon.Image.Transparency = -1F;
            this.radCurrentPage.StateDisabled.Image.Transparency = -1F;
            this.radCurrentPage.StateNormal.Image.Transparency = -1F;
            this.radCurrentPage.TabIndex = 11;
            this.radCurrentPage.Values.Text = "Export current page";
            this.radCurrentPage.CheckedChanged += new System.EventHandler(this.radCurrentPage_CheckedChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(16, 16);
            this.kryptonLabel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(117, 24);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 9;
            this.kryptonLabel1.Values.Text = "Export location:";
            // 
            // txtExportPath
            // 
            this.txtExportPath.CueBannerText = "";
            this.txtExportPath.Location = new System.Drawing.Point(16, 48);
            this.txtExportPath.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtExportPath.Name = "txtExportPath";
            this.txtExportPath.Size = new System.Drawing.Size(423, 31);
            this.txtExportPath.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.txtExportPath.StateCommon.Border.Rounding = 5;
            this.txtExportPath.TabIndex = 8;
            this.txtExportPath.TextChanged += new System.EventHandler(this.txtExportPath_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(447, 47);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.OverrideDefault.Content.Image.Transparency = -1F;
            this.btnBrowse.OverrideFocus.Content.Image.Transparency = -1F;
            this.btnBrowse.Size = new System.Drawing.Size(120, 31);
            this.btnBrowse.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.btnBrowse.StateCommon.Border.Rounding = 3;
            this.btnBrowse.StateCommon.Content.Image.Transparency = -1F;
            this.btnBrowse.StateDisabled.Content.Image.Transparency = -1F;
            this.btnBrowse.StateNormal.Content.Image.Transparency = -1F;
            this.btnBrowse.StatePressed.Content.Image.Transparency = -1F;
            this.btnBrowse.StateTracking.Content.Image.Transparency = -1F;
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Values.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click_1);
            // 
            // lblWarningAllPages
            // 
            this.lblWarningAllPages.AutoSize = false;
            this.lblWarningAllPages.LabelStyle = LabelStyle.BoldPanel;
            this.lblWarningAllPages.Location = new System.Drawing.Point(16, 194);
            this.lblWarningAllPages.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblWarningAllPages.Name = "lblWarningAllPages";
            this.lblWarningAllPages.Size = new System.Drawing.Size(551, 44);
            this.lblWarningAllPages.StateCommon.Image.Transparency = -1F;
            this.lblWarningAllPages.StateCommon.ShortText.MultiLine = InheritBool.True;
            this.lblWarningAllPages.StateDisabled.Image.Transparency = -1F;
            this.lblWarningAllPages.StateNormal.Image.Transparency = -1F;
            this.lblWarningAllPages.TabIndex = 10;
            this.lblWarningAllPages.Values.Text = "WARNING: Exporting all pages might take some time if the selection \r\nis large.";
            this.lblWarningAllPages.Visible = false;
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressPanel.Controls.Add(this.kryptonLabel2);
            this.ProgressPanel.Controls.Add(this.kryptonLabel3);
            this.ProgressPanel.Controls.Add(this.lblExportInfoDay);
            this.ProgressPanel.Controls.Add(this.lblExportInfoNumRecords);
            this.ProgressPanel.Controls.Add(this.progressBar);
            this.ProgressPanel.Location = new System.Drawing.Point(0, 0);
            this.ProgressPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(580, 528);
            this.ProgressPanel.TabIndex = 13;
            this.ProgressPanel.Visible = false;
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonLabel2.Location = new System.Drawing.Point(172, 132);
            this.kryptonLabel2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(120, 24);
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Pages Exported:";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonLabel3.Location = new System.Drawing.Point(181, 164);
            this.kryptonLabel3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(110, 24);
            this.kryptonLabel3.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel3.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel3.TabIndex = 1;
            this.kryptonLabel3.Values.Text = "Exporting Day:";
            // 
            // lblExportInfoDay
            // 
            this.lblExportInfoDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExportInfoDay.Location = new System.Drawing.Point(339, 164);
            this.lblExportInfoDay.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblExportInfoDay.Name = "lblExportInfoDay";
            this.lblExportInfoDay.Size = new System.Drawing.Size(57, 24);
            this.lblExportInfoDay.StateCommon.Image.Transparency = -1F;
            this.lblExportInfoDay.StateDisabled.Image.Transparency = -1F;
            this.lblExportInfoDay.StateNormal.Image.Transparency = -1F;
            this.lblExportInfoDay.TabIndex = 1;
            this.lblExportInfoDay.Values.Text = "[NUM]";
            // 
            // lblExportInfoNumRecords
            // 
            this.lblExportInfoNumRecords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExportInfoNumRecords.Location = new System.Drawing.Point(339, 132);
            this.lblExportInfoNumRecords.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblExportInfoNumRecords.Name = "lblExportInfoNumRecords";
            this.lblExportInfoNumRecords.Size = new System.Drawing.Size(57, 24);
            this.lblExportInfoNumRecords.StateCommon.Image.Transparency = -1F;
            this.lblExportInfoNumRecords.StateDisabled.Image.Transparency = -1F;
            this.lblExportInfoNumRecords.StateNormal.Image.Transparency = -1F;
            this.lblExportInfoNumRecords.TabIndex = 1;
            this.lblExportInfoNumRecords.Values.Text = "[NUM]";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(16, 210);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(548, 28);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ExportDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 580);
            this.Controls.Add(this.exportpanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportDataForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportDataForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.exportpanel)).EndInit();
            this.exportpanel.ResumeLayout(false);
            this.exportpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAddStreetAddressColumn)).EndInit();
            this.pnlAddStreetAddressColumn.ResumeLayout(false);
            this.pnlAddStreetAddressColumn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.audioExportPanel)).EndInit();
            this.audioExportPanel.ResumeLayout(false);
            this.audioExportPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanel)).EndInit();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
