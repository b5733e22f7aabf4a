/*
 * Drives the Archive Viewer window on its own thread through FormThread, reaching its private
 * fields and handlers by reflection, as a user's clicks would. The constructor writes a two-day
 * archive with SimpleDatabaseBuilder, then adds console records and their recordings through a
 * second manager that it shuts down before any window opens. Open gives the window a fresh
 * DBManager on the same folder. OnForm, Field and Call run code on the window's thread, and
 * Search, ShowPage, Select and Export are built from them. Dispose answers the window's Exit
 * question, disposes every manager, and puts back the recent-database file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using DatabaseViewer;
using DBManagerLib;
using GeoAddressStore;
using Microsoft.Win32;
using NAudio.Wave;
using SelvoRix;
using TurboVUi;
using XPTable.Models;
using Tests.GeoAddressStore;
using Xunit;

namespace Tests.DatabaseViewer
{
    /// <summary>
    /// The Archive Viewer as its user runs it, on an archive of two days that the builder writes,
    /// with a text, two recorded calls and a geofence condition written as the console writes them.
    /// Behind the licence check the window is built with a licence object of the test's own.
    /// </summary>
    public class ArchiveViewerTests : IDisposable
    {
        /// <summary>
        /// The limit for every wait on the window, its dialogs and its queries.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        /// <summary>
        /// UTC midnight; the builder writes this day and the next, and the pickers are given its
        /// local time.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Twenty hours into the second day, so the console's records are in the second day's file
        /// and on the second page of a search.
        /// </summary>
        private static readonly DateTime Console = Day1.AddDays(1).AddHours(20);

        /// <summary>
        /// Each test instance gets its own folder under the temp path, and Dispose deletes it
        /// whole.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
        private readonly string archive;
        /// <summary>
        /// The recent-database file's text before the test, or null if there was none; Dispose
        /// writes it back or deletes the file.
        /// </summary>
        private readonly string recentBefore;
        /// <summary>
        /// The wave files of the two console calls, in call order, so the call with seconds 1000 is
        /// at index 0.
        /// </summary>
        private readonly List<string> recordings = new List<string>();
        /// <summary>
        /// Every manager the viewer holds, including one it opens itself from the recent list;
        /// Dispose disposes them all.
        /// </summary>
        private readonly List<DBManager> managers = new List<DBManager>();
        /// <summary>
        /// Null until Open; Dispose only closes a window that was opened and is still open.
        /// </summary>
        private FormThread window;

        public ArchiveViewerTests()
        {
            archive = Path.Combine(root, "history");
            // Read before anything the viewer does writes the file.
            recentBefore = File.Exists(DatabaseViewerForm.GetRecentDatabasePath()) ? File.ReadAllText(DatabaseViewerForm.GetRecentDatabasePath()) : null;
            // Per day this is 60 + 20 + 10 + 120 + 5 = 215 records, as
            // TheBuilderWritesEachKindOnEveryDay checks.
            SimpleDatabaseBuilder builder = new SimpleDatabaseBuilder(archive, Day1, Day1.AddDays(2))
            {
                numCalls = 60, numTexts = 20, numCallAlerts = 10, numGPS = 120, numEmergencies = 5
            };
            builder.Generate();

            // Written with the DispatchCore manager, so the console's records are stored as the
            // console stores them.
            using (DBManager manager = new DispatchCore.ObleRoDBManager(archive, new SQLiteDBFileFactory()))
            {
                // Id 100 and the name Pearl are what the tests look for in rows and export lines,
                // such as "[RADIO],Pearl,100,".
                User pearl = new User(100, "Pearl") { isMototrboRadio = true };
                // The only record with "bridge", "flat" or "tire"; the keyword searches count on
                // that.
                manager.Insert(Console, new TextHistoryEventV2 { timestamp = Console, user = pearl, toUser = new User(200, "Greg"), text = "flat tire on the bridge" });
                for (int i = 0; i < 2; i++)
                {
                    // Calls one and two minutes after Console, with seconds 1000 and 1001; the
                    // tests pick these rows by seconds of 1000 or more, and the export names their
                    // files 100_1000_0.wav and 100_1001_1.wav.
                    AudioHistoryEventV2 call = new AudioHistoryEventV2 { timestamp = Console.AddMinutes(1 + i), user = pearl, toUser = new User(300, "Bob"), audio_id = new AudioID(pearl, (ushort)i, 1000UL + (ulong)i) };
                    manager.Insert(call.timestamp, call);
                    // The recording goes where the viewer looks for it, the path this call derives
                    // from the manager and the event.
                    string recording = DispatchController.GetDBPathFromAudioEvent(manager, call);
                    // 11025 Hz, 16-bit mono: 22050 bytes are 11025 samples, one second, so two
                    // joined calls are 2 * 22050 bytes.
                    using (WaveFileWriter writer = new WaveFileWriter(recording, new WaveFormat(11025, 16, 1)))
                        writer.Write(new byte[22050], 0, 22050);
                    recordings.Add(recording);
                }
                // Five minutes after Console; its region's first corner is the map position that
                // ARowShowsItsTextPositionOrRecording expects.
                GeoFenceConditionHistoryEvent fence = new GeoFenceConditionHistoryEvent(Console.AddMinutes(5), pearl) { Name = "Depot", CondionMetFor = TimeSpan.FromMinutes(7) };
                fence.Region.Lat1 = 39.1;
                fence.Region.Lng1 = -84.5;
                manager.Insert(fence.timestamp, fence);
                // The queued inserts are written to the day files before the manager shuts down
                // and the viewer's own manager reads the folder.
                manager.FlushQueue();
                manager.Shutdown();
            }
        }

        public void Dispose()
        {
            // The detail controls are disposed on the window's thread while it is still running.
            if (window != null && !window.IsClosed)
            {
                // The detail pane's controls leave the window when another kind of row is shown,
                // so closing it does not dispose them; the tests do, while the display is there.
                OnForm(f => { foreach (string name in new[] { "map", "audioPlayer", "txtTextMsg" }) Field<Control>(f, name).Dispose(); return 0; });
                // Close asks the Exit question, which blocks, so it is posted and the question is
                // answered Yes from this thread.
                window.Form.BeginInvoke(new Action(window.Form.Close));
                window.Answer("Exit", "Yes", Wait);
                window.WaitClosed(Wait);
            }
            // The viewer leaves its databases open until it exits; the tests close them here.
            managers.ForEach(m => m.Dispose());
            // Put back the recent-database file as it was before the test, so the user's own list
            // is kept.
            if (recentBefore == null)
                File.Delete(DatabaseViewerForm.GetRecentDatabasePath());
            else
                File.WriteAllText(DatabaseViewerForm.GetRecentDatabasePath(), recentBefore);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// A null licence makes the window report a missing licence and close, as
        /// WithoutALicenceItSaysSoAndCloses shows.
        /// </summary>
        private void Open(DispatchLicenseSettings license)
        {
            DBManager manager = new DBManager(archive, new SQLiteDBFileFactory());
            managers.Add(manager);
            // FormThread.Start builds the form on a thread of its own and runs it there.
            window = FormThread.Start(() => new DatabaseViewerForm(manager, new GPSMapSettings(), license));
        }

        private void OpenLicensed()
        {
            // A licence that the window accepts; every test but the unlicensed one opens with it.
            Open(new DispatchLicenseSettings("test", false, 4, true, 100, true, true, true, 0, null));
        }

        /// <summary>
        /// Reads a private instance field declared on the owner's own type; a wrong name makes
        /// GetField return null and the read throw NullReferenceException.
        /// </summary>
        private T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private object Call(object owner, string method, params object[] args)
        {
            // Invokes a private instance method by name; an exception inside it reaches the caller
            // wrapped in TargetInvocationException.
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        private T OnForm<T>(Func<DatabaseViewerForm, T> function)
        {
            // Controls may only be touched on their own thread, so every read and change of the
            // form goes through here.
            return window.Invoke(() => function((DatabaseViewerForm)window.Form));
        }

        private HistoryEventTable TableOf(DatabaseViewerForm form)
        {
            return Field<HistoryEventListControl>(form, "lstDatabaseView").Table;
        }

        /// <summary>
        /// Picks the interval item whose calculator is of this kind, as the interval menu does.
        /// </summary>
        private void PickInterval(string kind)
        {
            // First throws if no menu item is an interval wrapper whose public interval field
            // holds a calculator of that class name.
            OnForm(f => Call(f, "wrapper_Click", Field<List<KryptonContextMenuItemBase>>(f, "timeIntervalMenuItems")
                .First(i => i.GetType().Name == "ToolStripItemIntervalWrapper" && ((TimeIntervalCalculator)i.GetType().GetField("interval").GetValue(i)).GetType().Name == kind), EventArgs.Empty));
        }

        /// <summary>
        /// A custom interval over the two days, only these filters on, the keywords typed, then
        /// Search; returns the records found once the search is done.
        /// </summary>
        private int Search(string keywords, bool allMustMatch, bool notesOnly, params string[] filters)
        {
            // Custom enables the date and time pickers, so the values set below are used.
            PickInterval("CustomInterval");
            OnForm(f =>
            {
                // The pickers take local time: the date pickers get the local date only, the time
                // pickers the whole local time.
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartDate").Value = Day1.ToLocalTime().Date;
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartTime").Value = Day1.ToLocalTime();
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeEndDate").Value = Day1.AddDays(2).ToLocalTime().Date;
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeEndTime").Value = Day1.AddDays(2).ToLocalTime();
                // Only the named filter buttons stay checked; every other one is unchecked,
                // whatever an earlier search left.
                foreach (string button in new[] { "btnAlert", "btnAudio", "btnEmergency", "btnGPS", "btnText", "btnGeoFence" })
                    Field<KryptonRibbonGroupButton>(f, button).Checked = filters.Contains(button);
                // Both radio buttons are set, so the choice does not depend on how they are
                // linked.
                Field<KryptonRibbonGroupRadioButton>(f, "radAllMustMatch").Checked = allMustMatch;
                Field<KryptonRibbonGroupRadioButton>(f, "radAtLeastOneMatch").Checked = !allMustMatch;
                Field<KryptonRibbonGroupButton>(f, "btnNotesOnly").Checked = notesOnly;
                Field<KryptonTextBox>(f, "txtSearch").Text = keywords;
                // The handler is called directly on the window's thread; a search that shows a
                // message would block it.
                return Call(f, "btnSearch_Click", null, EventArgs.Empty);
            });
            DatabaseQueryResult result = null;
            // Waits until the form holds a query result and that query has ended.
            Assert.True(FormThread.Until(() => (result = OnForm(f => Field<DatabaseQueryResult>(f, "result"))) != null && !result.IsRunning(), Wait));
            // Rows arrive after the query ends; with nothing found there are none to wait for, and
            // a timeout here is not asserted.
            FormThread.Until(() => result.RecordsFound == 0 || Rows().Any(), Wait);
            return (int)result.RecordsFound;
        }

        private TurboVuiRow[] Rows()
        {
            // Only TurboVuiRow rows are returned; any other rows in the model are left out.
            return OnForm(f => TableOf(f).TableModel.Rows.OfType<TurboVuiRow>().ToArray());
        }

        /// <summary>
        /// Shows the page and waits until its rows are there.
        /// </summary>
        private void ShowPage(int page, int rows)
        {
            // Setting the page panel's number loads that page; pages count from 1.
            OnForm(f => { Field<CustomScrollTest.CustomScroller>(f, "pagePanel").SelectedNum = page; return 0; });
            // The row count shows the page is loaded, since the previous page may have held a
            // different number.
            Assert.True(FormThread.Until(() => Rows().Length == rows, Wait));
        }

        /// <summary>
        /// Clicks the first row of the page whose event is this one, as the list does; a double
        /// click is a click and then the double click.
        /// </summary>
        private TurboVuiRow Select(Func<HistoryEventV2, bool> which, bool doubleClick = false)
        {
            return OnForm(f =>
            {
                // First throws if no row on the current page matches.
                TurboVuiRow row = TableOf(f).TableModel.Rows.OfType<TurboVuiRow>().First(r => which(r.HistoryEvent));
                // Selecting the third cell is what a click on the row does in the list.
                Call(Field<HistoryEventListControl>(f, "lstDatabaseView"), "selectCell", row.Cells[2], false);
                if (doubleClick)
                    Call(f, "Table_CellDoubleClick", null, new XPTable.Events.CellMouseEventArgs(row.Cells[2], row.Index, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                return row;
            });
        }

        /// <summary>
        /// Export... with these options ticked and OK, until its message; gives the files of the
        /// folder written to.
        /// </summary>
        private string[] Export(string[] options, bool streetAddress)
        {
            // The folder name is the option count and the first option, for example
            // export2radSelectedRecords, so each export writes apart; the test passes radAllPages
            // twice to get export3radAllPages.
            string csv = Path.Combine(root, "export" + options.Length + options[0], "calls.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(csv));
            // The handler shows a modal dialog, so it is posted and this thread goes on to fill
            // the dialog.
            OnForm(f => { f.BeginInvoke(new Action(() => Call(f, "itmExportCSV_Click", null, EventArgs.Empty))); return 0; });
            ExportDataForm dialog = window.WaitForForm<ExportDataForm>();
            Assert.NotNull(dialog);
            window.Invoke(() =>
            {
                dialog.Controls.Find("txtExportPath", true)[0].Text = csv;
                ((KryptonCheckBox)dialog.Controls.Find("chkAddStreetAddressColumn", true)[0]).Checked = streetAddress;
                foreach (string option in options)
                    ((KryptonRadioButton)dialog.Controls.Find(option, true)[0]).Checked = true;
                ((KryptonButton)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                return 0;
            });
            // The export ends with a Success message; OK is clicked before the files are listed.
            Assert.True(window.Answer("Success", "OK", Wait));
            Assert.True(FormThread.Until(() => window.Invoke(() => !Application.OpenForms.OfType<ExportDataForm>().Any()), Wait));
            // Names only, sorted, so the tests compare a fixed order.
            return Directory.GetFiles(Path.GetDirectoryName(csv)).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void WithoutALicenceItSaysSoAndCloses()
        {
            Open(null);
            // The Missing License message comes first, then the Exit question that closes the
            // window.
            Assert.True(window.CloseMessageBox("Missing License", Wait));
            Assert.True(window.Answer("Exit", "Yes", Wait));
            Assert.True(window.WaitClosed(Wait));
        }

        [Fact]
        public void RecentDatabasesOpenAndOneThatIsGoneIsRemoved()
        {
            // This folder is never created, so opening it from the recent list fails.
            string gone = Path.Combine(root, "gone");
            OpenLicensed();
            // The archive is taken out first so the list is exactly these two, the missing folder
            // first.
            OnForm(f => { f.RemoveRecentDocument(archive); Call(f, "SetRecentDocs", new List<string> { gone, archive }); return 0; });
            // Finds the recent item by its FilePath property, read by reflection.
            Func<string, object> item = path => OnForm(f => Field<KryptonRibbon>(f, "kryptonRibbon1").RibbonAppButton.AppButtonRecentDocs.Cast<object>()
                .First(d => (string)d.GetType().GetProperty("FilePath").GetValue(d) == path));
            object goneItem = item(gone), archiveItem = item(archive);

            // Posted because the click asks a modal question.
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "itm_Click", goneItem, EventArgs.Empty)));
            // Yes removes the missing folder from the recent list.
            Assert.True(window.Answer("Missing Directory", "Yes", Wait));
            // The item goes once the question has returned.
            Assert.True(FormThread.Until(() => OnForm(f => Field<KryptonRibbon>(f, "kryptonRibbon1").RibbonAppButton.AppButtonRecentDocs.Count) == 1, Wait));
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "itm_Click", archiveItem, EventArgs.Empty)));
            // The title shows the opened path once the database is loaded.
            Assert.True(FormThread.Until(() => OnForm(f => f.Text) == "Archive Viewer - " + archive, Wait));
            DBManager opened = OnForm(f => f.DatabaseManager);
            // Kept so Dispose disposes it even if the exit below fails.
            managers.Add(opened);

            // Exit shuts down the database that the window opened.
            window.Form.BeginInvoke(new Action(window.Form.Close));
            Assert.True(window.Answer("Exit", "Yes", Wait));
            Assert.True(window.WaitClosed(Wait));
            // Insert throws after exit, which shows the window shut down the manager it opened.
            Assert.Throws<DatabaseException>(() => opened.Insert(new DBObject[0]));
            // Only the archive is left in the recent list once the window has closed.
            Assert.Equal(new[] { archive }, File.ReadAllLines(DatabaseViewerForm.GetRecentDatabasePath()));
        }

        [Fact]
        public void AnIntervalFillsTheTimesAndCustomLetsThemBeSet()
        {
            OpenLicensed();
            // Yesterday fills the dates with yesterday and today and disables the pickers.
            PickInterval("YesterdayInterval");
            Assert.Equal(DateTime.Today.AddDays(-1), OnForm(f => Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartDate").Value));
            Assert.Equal(DateTime.Today, OnForm(f => Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeEndDate").Value));
            Assert.False(OnForm(f => Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartDate").Enabled));
            PickInterval("CustomInterval");
            Assert.True(OnForm(f => Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartDate").Enabled));

            // Enter in the search box searches as the button does, and a start after the end is refused.
            OnForm(f =>
            {
                // The start is set two days after the end.
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartDate").Value = Day1.AddDays(2).ToLocalTime().Date;
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeStartTime").Value = Day1.AddDays(2).ToLocalTime();
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeEndDate").Value = Day1.ToLocalTime().Date;
                Field<KryptonRibbonGroupDateTimePicker>(f, "dateTimeEndTime").Value = Day1.ToLocalTime();
                return 0;
            });
            // Posted because the refusal is a modal message.
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "txtSearch_KeyUp", null, new KeyEventArgs(Keys.Return))));
            Assert.True(window.Answer("Invalid Time Range", "OK", Wait));
        }

        [Fact]
        public void SearchesByTypeAndKeywordsInPages()
        {
            OpenLicensed();
            string[] all = { "btnAlert", "btnAudio", "btnEmergency", "btnGPS", "btnText", "btnGeoFence" };

            // Each day is three pages of 100, 100 and 15; Next goes to the second page.
            Assert.Equal(2 * 215 + 4, Search("", false, false, all));
            // The first page holds 100 rows.
            Assert.Equal(100, Rows().Length);
            window.Invoke(() => { ((Button)window.Form.Controls.Find("btnNext", true)[0]).PerformClick(); return 0; });
            // The second page's first row is later than five hours into the first day.
            Assert.True(FormThread.Until(() => Rows().First().DBObject.Timestamp > Day1.AddHours(5), Wait));
            Assert.Equal(100, Rows().Length);

            // 20 texts a day from the builder over two days, plus the console's text: 41.
            Assert.Equal(41, Search("", false, false, "btnText"));
            // Only the console's text holds "bridge".
            Assert.Equal(1, Search("bridge", false, false, all));
            // All must match: "flat" and "bridge" are both in it.
            Assert.Equal(1, Search("flat bridge", true, false, all));
            // "garage" is in no record, so all-must-match finds nothing.
            Assert.Equal(0, Search("flat garage", true, false, all));
            // At least one match: "flat" alone is enough.
            Assert.Equal(1, Search("flat garage", false, false, all));
            // Notes only finds nothing, since no record has a note yet.
            Assert.Equal(0, Search("", false, true, all));
        }

        [Fact]
        public void ARowShowsItsTextPositionOrRecording()
        {
            OpenLicensed();
            // The second day is the second page: 80 of the builder, 4 of the console.
            Search("", false, false, "btnText", "btnAudio", "btnGeoFence");
            // Page two is the second day.
            ShowPage(2, 84);

            Select(e => e is TextHistoryEventV2 t && t.text.Contains("bridge"));
            // The message box shows the text after a part that closes with ")".
            Assert.EndsWith(") flat tire on the bridge", window.Get("txtTextMsg", c => c.Text));

            Select(e => e is GeoFenceConditionHistoryEvent);
            // Selecting the geofence row moves the map to its region.
            GMap.NET.PointLatLng position = OnForm(f => Field<global::GPSDisplay.FullGPSControl>(f, "map").Map.Position);
            Assert.Equal(39.1, position.Lat, 5);
            Assert.Equal(-84.5, position.Lng, 5);

            // A double click on the call with seconds 1000 plays recordings[0].
            Select(e => e is AudioHistoryEventV2 a && a.audio_id.seconds >= 1000, true);
            AudioFilePlayer player = OnForm(f => Field<AudioFilePlayer>(f, "audioPlayer"));
            Assert.Equal(recordings[0], window.Invoke(() => Field<string>(player, "filepath")));
            Assert.True(window.Invoke(() => player.Visible && Field<bool>(player, "isPlaying")));
        }

        [Fact]
        public void ANoteIsStoredShownAndFound()
        {
            OpenLicensed();
            Search("bridge", false, false, "btnText");
            TurboVuiRow row = Select(e => e is TextHistoryEventV2);
            // The note item is the form's private nested type, built around the row; posted
            // because the handler opens a modal dialog.
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "AddNoteItem_Click", Activator.CreateInstance(typeof(DatabaseViewerForm).GetNestedType("AddNoteItem", BindingFlags.NonPublic), row), EventArgs.Empty)));
            AddNoteForm dialog = window.WaitForForm<AddNoteForm>();
            Assert.NotNull(dialog);
            window.Invoke(() =>
            {
                dialog.Controls.Find("txtNote", true)[0].Text = "towed to the garage";
                ((KryptonButton)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                return 0;
            });

            // A second sub row appears once the note is stored and shown.
            Assert.True(FormThread.Until(() => window.Invoke(() => row.SubRows.Count) == 2, Wait));
            window.Invoke(() => { dialog.Dispose(); return 0; });
            // The note's sub row holds the Note object in its third cell.
            Assert.Equal("towed to the garage", window.Invoke(() => ((Note)row.SubRows[1].Cells[2].Data).Value));
            // Notes only with "garage" finds the text only by its note.
            Assert.Equal(1, Search("garage", false, true, "btnText"));
            Assert.Equal("towed to the garage", Rows()[0].DBObject.GetNotes().Single().Note);
            // Read back, the note keeps the time it was added, not its record's.
            Assert.InRange(Rows()[0].DBObject.GetNotes().Single().Timestamp, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);
        }

        [Fact]
        public void ExportsSelectedCurrentOrAllWithTheRecordingsEachWay()
        {
            OpenLicensed();
            // Audio only: 60 calls a day from the builder plus the console's two, 122 in all.
            Search("", false, false, "btnAudio");
            Func<string[], string[]> export = options => Export(options, false);

            // The two calls of the console are on the second page (the second day), with their
            // check boxes ticked.
            ShowPage(2, 62);
            // The first cell's check box marks a row for a selected-records export.
            OnForm(f => { foreach (TurboVuiRow r in TableOf(f).TableModel.Rows.OfType<TurboVuiRow>().Where(r => ((AudioHistoryEventV2)r.HistoryEvent).audio_id.seconds >= 1000)) r.Cells[0].Checked = true; return 0; });

            // The selected calls: the csv and one wave file each, named from the user id, the
            // seconds and the number given to AudioID.
            Assert.Equal(new[] { "100_1000_0.wav", "100_1001_1.wav", "calls.csv" }, export(new[] { "radSelectedRecords", "radExportIndividualAudioFiles" }));
            string[] selected = File.ReadAllLines(Path.Combine(root, "export2radSelectedRecords", "calls.csv"));
            // A header and one line per selected call.
            Assert.Equal(3, selected.Length);
            Assert.StartsWith("Radio Type,Username,ID,Gateway", selected[0]);
            Assert.StartsWith("[RADIO],Pearl,100,", selected[1]);

            Assert.Equal(new[] { "calls.csv" }, export(new[] { "radCurrentPage", "radNoAudioExport" }));
            // A header and the 62 rows of the current page.
            Assert.Equal(1 + 62, File.ReadAllLines(Path.Combine(root, "export2radCurrentPage", "calls.csv")).Length);

            Assert.Equal(new[] { "calls.csv", "calls.wav" }, export(new[] { "radAllPages", "radExportCombinedAudioFile", "radAllPages" }));
            string folder = Path.Combine(root, "export3radAllPages");
            // A header and all 122 calls of both pages.
            Assert.Equal(1 + 122, File.ReadAllLines(Path.Combine(folder, "calls.csv")).Length);
            using (WaveFileReader wav = new WaveFileReader(Path.Combine(folder, "calls.wav")))
            {
                Assert.Equal(11025, wav.WaveFormat.SampleRate);
                // Both one-second recordings of 22050 bytes, joined into one file.
                Assert.Equal(2 * 22050, wav.Length);
            }
        }

        [Fact]
        public void AboutShowsTheVersionAndExitAsksFirst()
        {
            OpenLicensed();
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "btnAbout_Click", null, EventArgs.Empty)));
            // Posted because About is shown as a modal dialog.
            AboutDabaseViewerForm about = window.WaitForForm<AboutDabaseViewerForm>();
            Assert.NotNull(about);
            Assert.Equal("Version " + Application.ProductVersion, window.Invoke(() => about.Controls.Find("lblVersion", true)[0].Text));
            window.Invoke(() => { about.Close(); about.Dispose(); return 0; });

            window.Form.BeginInvoke(new Action(() => Call(window.Form, "itmExit_Click", null, EventArgs.Empty)));
            // No keeps the window open; it is still open a second later.
            Assert.True(window.Answer("Exit", "No", Wait));
            Assert.False(window.WaitClosed(TimeSpan.FromSeconds(1)));
            window.Form.BeginInvoke(new Action(() => Call(window.Form, "itmExit_Click", null, EventArgs.Empty)));
            Assert.True(window.Answer("Exit", "Yes", Wait));
            Assert.True(window.WaitClosed(Wait));
        }

        /// <summary>
        /// With the address store chosen in the console's settings, at the server and database the
        /// viewer names (127.0.0.1:27017, ObleRo), a GPS row shown with the street address column
        /// gets its address, and the export offers and fills that column.
        /// </summary>
        [Fact]
        public void GpsRowsGetTheirStreetAddressFromTheAddressStore()
        {
            // The registry value lastOpened under this key names the settings file the viewer
            // reads; it is set here and put back at the end.
            const string KEY = @"SOFTWARE\BraroRio\TurboVUi_Dispatch\";
            string settingsFile = Path.Combine(root, "Dispatch.settings");
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            // The settings file chooses the MongoDB address store.
            settings.gpsSettings.ReverseGeocoding.SelectedReverseGeocoderType = ReverseGeocoderType.MONGODB;
            settings.SaveSettings();
            using (DBManager manager = new DispatchCore.ObleRoDBManager(archive, new SQLiteDBFileFactory()))
            {
                // A GPS record for Pearl at Console; ShowLast finds it by user 100 and speed 20.
                manager.Insert(Console, new GPSHistoryEventV2(Console, new User(100, "Pearl"), 1, 1, 39.1003f, -84.5098f, 20));
                manager.FlushQueue();
                manager.Shutdown();
            }
            object lastOpened;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                lastOpened = key.GetValue("lastOpened");
                key.SetValue("lastOpened", settingsFile);
            }
            Process server = new Process();
            try
            {
                // The address store's server is started on port 27017, the port the viewer uses.
                AddressStoreTests.StartServer(server, 27017);
                MongoDbSetupEngine engine = new MongoDbSetupEngine("127.0.0.1", 27017, "ObleRo", Path.Combine(root, "app"));
                engine.OnAcceptLicenses += (s, e) => e.LicenseAccepted = true;
                // Imports the address data that AddressStoreTests writes and loads it for lookups.
                engine.ImportFromFile(AddressStoreTests.WriteArchive(root), AddressStoreTests.Password, AddressStoreTests.License);
                engine.ReloadAllAddressAssets(AddressStoreTests.Password);

                OpenLicensed();
                // Waits until the form uses reverse geocoding and the store answers.
                Assert.True(FormThread.Until(() => OnForm(f => Field<ReverseGeocodeContainer>(f, "reverseGeocodeContainer").UseReverseGeocoding) && ReverseGeocodeContainer.ReverseGeocodingAvailable == true, Wait));
                // The street address column is shown in the list.
                OnForm(f => Field<HistoryEventListControl>(f, "lstDatabaseView").VisibleStreetAddress = true);
                string address = "101 Main St";
                // 2 * 120 builder GPS records plus this one: 241; the search is repeated until the
                // address appears in the row's fourth cell.
                Assert.True(FormThread.Until(() => Search("", false, false, "btnGPS") == 241 && ShowLast(3).Contains(address), Wait));

                // Exports the current page with the street address column ticked.
                Export(new[] { "radCurrentPage", "radNoAudioExport" }, true);
                string[] csv = File.ReadAllLines(Path.Combine(root, "export2radCurrentPage", "calls.csv"));
                Assert.EndsWith(",Street Address", csv[0]);
                Assert.Contains(csv, line => line.Contains("Pearl,100,") && line.Contains(address));
            }
            finally
            {
                // The server is killed if it is still running, even when an assert failed.
                if (!server.HasExited)
                    server.Kill();
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                {
                    // lastOpened is deleted when the test created it, otherwise put back.
                    if (lastOpened == null)
                        key.DeleteValue("lastOpened", false);
                    else
                        key.SetValue("lastOpened", lastOpened);
                }
            }
        }

        /// <summary>
        /// The cell of the console's GPS row on the last page, after going there.
        /// </summary>
        private string ShowLast(int cell)
        {
            // The last page's number is the result's page count.
            OnForm(f => { Field<CustomScrollTest.CustomScroller>(f, "pagePanel").SelectedNum = Field<DatabaseQueryResult>(f, "result").PageCount; return 0; });
            TurboVuiRow row = Rows().FirstOrDefault(r => r.HistoryEvent.user.id == 100 && ((GPSHistoryEventV2)r.HistoryEvent).speed == 20);
            // An empty string when the row is not there yet, so the waiting loop tries again.
            return row == null ? "" : window.Invoke(() => row.Cells[cell].Text);
        }

        [Fact]
        public void TheBuilderWritesEachKindOnEveryDay()
        {
            // Opens the archive directly, without the viewer.
            using (DBManager manager = new DBManager(archive, new SQLiteDBFileFactory()))
            {
                // One tick short of the next midnight, so only the first day is read; an empty
                // type list keeps every kind.
                DatabaseQueryResult result = manager.QueryDatabase(new SQLiteDatabaseQuery(Day1, Day1.AddDays(1).AddTicks(-1), false, false, new string[0], new List<Type>()));
                result.Start();
                Assert.True(FormThread.Until(() => !result.IsRunning(), Wait));
                // Pages count from 1 to PageCount.
                List<DBObject> records = Enumerable.Range(1, result.PageCount).SelectMany(p => result.GetPage(p).Records).ToList();
                var kinds = records.GroupBy(r => r.Data.GetType().Name).ToDictionary(g => g.Key, g => g.Count());
                Assert.Equal(new Dictionary<string, int> { { "AudioHistoryEventV2", 60 }, { "TextHistoryEventV2", 20 }, { "CallAlertHistoryEventV2", 10 }, { "GPSHistoryEventV2", 120 }, { "EmergencyHistoryEventV2", 5 } }, kinds);
                // The builder's GPS positions all lie between latitudes 39 and 49.
                Assert.All(records.Select(r => r.Data).OfType<GPSHistoryEventV2>(), g => Assert.InRange(g.lat, 39, 49));
                manager.Shutdown();
            }
        }
    }
}
