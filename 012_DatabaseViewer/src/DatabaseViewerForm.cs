/*
 * Lets a user open a history database directory, choose a time window, event-type filters and
 * keywords, run a paged search, and inspect each result in a table with a detail pane below it.
 * The constructor wires the controls, builds the interval menu and selects the "today" interval.
 * Search builds an SQLiteDatabaseQuery from the ribbon state and starts an asynchronous
 * DatabaseQueryResult; its page and completion callbacks are marshalled onto the UI thread with
 * Invoke and ignored once a newer query replaces this.result. Clicking a page number loads that
 * page's records through LoadData, and the checked rows of each page are kept in
 * selectedHistoryItems for the CSV export dialog. Selecting a row swaps the map, audio player or
 * text box into the lower split panel, and the list of recent databases (at most 10) is saved to a
 * text file when the form closes.
 */
using CustomScrollTest;
using DBManagerLib;
using FileLogLib;
using GMap.NET;
using GPSDisplay;
using GPSDisplay.MapGUI;
using GPSHandler;
using Selravel.GUI;
using Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TurboVUi;
using SelvoRix;
using Microsoft.Win32;
using XPTable.Events;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;
using MultiLanguageSupportLib;
using GMap.NET.MapProviders;

namespace DatabaseViewer
{
	public partial class DatabaseViewerForm : Form
	{
		/// <summary>
		/// Checked primary keys per page index. An entry is written when the user leaves a page or
		/// exports, read back when the page is shown again, and the whole map is cleared on every
		/// new search or database change.
		/// </summary>
		private Dictionary<int, List<long>> selectedHistoryItems = new Dictionary<int, List<long>>();

		/// <summary>
		/// Backing field of DatabaseManager. The constructor sets it through the property setter,
		/// while OpenDatabase assigns it directly and repeats the setter's reset steps itself.
		/// </summary>
		private DBManager manager;

		public const string LOG_FILE = "dbviewer.log";

		public const string APP_TITLE = "Archive Viewer";

		/// <summary>
		/// Full path of the recent-databases text file, computed once in the static constructor
		/// from the all-users application data directory.
		/// </summary>
		private static readonly string RECENT_DB_PATH;

		/// <summary>
		/// The query currently shown. The callbacks compare their argument with this field so that
		/// results from a replaced query are dropped or cancelled.
		/// </summary>
		private DatabaseQueryResult result;

		/// <summary>
		/// Cleared when a query starts or the database changes; the first page-complete callback
		/// sets it after selecting page 1, so that setup runs once per query.
		/// </summary>
		private bool firstPageLoaded;

		/// <summary>
		/// Splitter distances remembered separately for the text and map detail views. Zero means
		/// nothing is saved yet, and the selection handler then uses 60% of the container height.
		/// </summary>
		private int textMsgSplitterPos, mapsSplitterPos;

		/// <summary>
		/// The event shown in the detail pane before the current selection; SaveSplitterPosition
		/// uses its type to decide which remembered distance to update.
		/// </summary>
		private HistoryEventV2 lastHistoryEvent;

		/// <summary>
		/// Recent database paths, newest first. The list object also serves as the lock for every
		/// method that edits it, and it stays null until SetRecentDocs runs in the constructor.
		/// </summary>
		private List<string> recentDocs;

		/// <summary>
		/// Calculator behind the interval drop-down. Search evaluates it at the moment of the
		/// search, so relative intervals such as "last hour" move with the clock.
		/// </summary>
		private TimeIntervalCalculator timeInterval;

		private DateTime startSearch;

		/// <summary>
		/// Interval menu entries in display order, separators included; the menu's Opening handler
		/// walks this list to refresh the wrapper captions.
		/// </summary>
		private List<KryptonContextMenuItemBase> timeIntervalMenuItems = new List<KryptonContextMenuItemBase>();

		/// <summary>
		/// Either the license passed to the constructor or one built from the installed license
		/// file. If it is still null when the form is shown, the Shown handler reports it and
		/// closes the form.
		/// </summary>
		private DispatchLicenseSettings licenseSettings;

		/// <summary>
		/// True only after OpenDatabase has created a manager itself; the closing handler shuts
		/// down only such a manager and leaves one handed in by the caller running.
		/// </summary>
		private bool didCreateDbManager;

		/// <summary>
		/// Holds the reverse-geocoding setting; the geocoder it offers is the static
		/// ReverseGeocodeContainer.geocoder, which is shared and read in several places here.
		/// </summary>
		private ReverseGeocodeContainer reverseGeocodeContainer;
		private DBViewerMockGpsControl _dbViewerMockGpsControl;
		/// <summary>
		/// Set once a real geocoder has been placed into reverseGeocodeWrapper, after which
		/// UseReverseGeocode stops retrying the lookup.
		/// </summary>
		private bool _mockGpsGeocoderSet = false;
		private ReverseGeocodeWrapper reverseGeocodeWrapper;

		static DatabaseViewerForm()
		{
			// Runs before any instance exists, so both the instance methods and the static loaders
			// see a ready path.
			DatabaseViewerForm.RECENT_DB_PATH = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "Archive Viewer recent db.dat");
		}

		#region Reverse Geocoding Support
		/// <summary>
		/// Returns the shared geocoder when the container is present, enabled and has one, and a
		/// NullReverseGeocoder otherwise, so callers never receive null. A real geocoder is also
		/// pushed into reverseGeocodeWrapper and _mockGpsGeocoderSet is raised.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IReverseGeocoder tryGetDbViewerMockGpsControlGeocoder()
		{
			IReverseGeocoder geocoder = null;
			if (reverseGeocodeContainer != null && reverseGeocodeContainer.UseReverseGeocoding && ReverseGeocodeContainer.geocoder != null)
			{
				geocoder = ReverseGeocodeContainer.geocoder;
			}

			if (geocoder == null)
			{
				geocoder = new NullReverseGeocoder();
			}

			// During construction the wrapper does not exist yet, so the flag stays false there
			// and UseReverseGeocode repeats this lookup later, once the wrapper has been built.
			if (!(geocoder is NullReverseGeocoder) && reverseGeocodeWrapper != null)
			{
				_mockGpsGeocoderSet = true;
				reverseGeocodeWrapper.Geocoder = geocoder;
			}

			return geocoder;
		}
		#endregion

		/// <summary>
		/// Builds the form in an order the code depends on: controls first, then geocoder and
		/// license settings, branding, the mock GPS plumbing for the map, the recent list, the
		/// database manager and finally the interval menu, with "today" selected by a simulated
		/// click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DatabaseViewerForm(DBManager dbManager, GPSMapSettings mapSettings, DispatchLicenseSettings license)
		{	
			// Any failure while setting the synchronization context is swallowed, so construction
			// continues without it.
			try
			{
				UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
			}
			catch { }

			InitializeComponent();

			map.ShowQuickReports = false;

			ReverseGeocoderType reverseGeocoderType = ReverseGeocoderType.MAPPOINT;
			// Path of the last opened dispatch setup, from the registry or a fallback file; when
			// it is null, the default geocoder type is used and no user display styles are loaded.
			string dispatchRegistryPath = GetLastOpenedFile();

			if (!string.IsNullOrEmpty(dispatchRegistryPath))
			{
				DispatchFileSettings dispatchFileSettings = new DispatchFileSettings(dispatchRegistryPath);
				if (dispatchFileSettings != null)
				{
					dispatchFileSettings.LoadSettings();

					if (dispatchFileSettings.gpsSettings != null && dispatchFileSettings.gpsSettings != null)
					{
						reverseGeocoderType = dispatchFileSettings.gpsSettings.ReverseGeocoding.SelectedReverseGeocoderType;
						CachedStyleMap.LoadGpsUserDisplayStyles(dispatchFileSettings.gpsSettings.LicenseSubscribers);
					}
				}
			}
			else
			{
				reverseGeocoderType = ReverseGeocoderType.MAPPOINT;
			}

			// The geocoder type chosen above decides which geocoder the container offers; the
			// remaining arguments are passed through unchanged.
			reverseGeocodeContainer = new ReverseGeocodeContainer(reverseGeocoderType, "127.0.0.1", 27017, "ObleRo");

			licenseSettings = license;
			// Without a license from the caller, one is built from the installed software license
			// parameters; if those are missing too, licenseSettings stays null and the Shown
			// handler closes the form.
			if (licenseSettings == null)
			{
				SoftwareLicenseFile softwareLicenseParameters = DispatchLicenseManager.GetSoftwareLicenseParameters();

				if (softwareLicenseParameters != null)
				{
					licenseSettings = new DispatchLicenseSettings(softwareLicenseParameters.SerialNumber.ToString(), false, (int)softwareLicenseParameters.MaxGatewayConnections,
						softwareLicenseParameters.Telemetry, (int)softwareLicenseParameters.GPSSubscribers, softwareLicenseParameters.ReverseGeocoding, softwareLicenseParameters.Voice,
						softwareLicenseParameters.TextMessaging, (int)softwareLicenseParameters.CallboxSubscribers, softwareLicenseParameters.ExpirationDate);
				}
			}

			// Must run before any search, because buttons hidden here are also unchecked and
			// disabled, and GetSelectedFilters ignores disabled buttons.
			checkBranding(licenseSettings);

			splitContainer.SplitterWidth = 5;

			// A second closing handler beside the designer's Form1_FormClosing. It stops playback
			// even when the user later answers "No" and the close is cancelled.
			FormClosing += new FormClosingEventHandler(DatabaseViewerForm_FormClosing);

			// The geocoder is looked up before the wrapper exists, so the wrapper starts with
			// whatever geocoder the lookup returns, possibly the null one.
			IReverseGeocoder geocoder = tryGetDbViewerMockGpsControlGeocoder();
			reverseGeocodeWrapper = new ReverseGeocodeWrapper(geocoder);
			_dbViewerMockGpsControl = new DBViewerMockGpsControl(reverseGeocodeWrapper);

			lstDatabaseView.Table.CellClick += new CellMouseEventHandler(Table_CellClick);

			_dbViewerMockGpsControl.DistanceConversion = DistanceConvertUtil.GetConvertFor(mapSettings.DistanceUnit);
			// The map gets a NullDispatchControl wrapping the mock GPS control, so the TrackStatus
			// and ResolveAddress calls in the selection handler go through that mock control.
			map.DispatchController = new NullDispatchControl(_dbViewerMockGpsControl);
			map.Map.ShowLastUpdated = false;

			// The table reuses the map's distance unit to format speeds, matching the conversion
			// given to the mock control above.
			lstDatabaseView.SpeedUnits = mapSettings.DistanceUnit;

			// Must come before DatabaseManager is set: the setter calls AddRecentDoc, which does
			// nothing while recentDocs is still null.
			SetRecentDocs(DatabaseViewerForm.LoadRecentDatabases());

			this.itmExportCSV.Click += new EventHandler(this.itmExportCSV_Click);

			this.itmOpen.Click += new EventHandler(this.itmOpen_Click);

			this.itmExit.Click += new EventHandler(this.itmExit_Click);

			this.btnAbout.Click += new EventHandler(this.btnAbout_Click);

			this.textMsgSplitterPos = 0;

			this.mapsSplitterPos = 0;

			this.lastHistoryEvent = null;

			this.lstDatabaseView.Table.CellDoubleClick += new CellMouseEventHandler(this.Table_CellDoubleClick);

			// The ribbon application menu gets Open, CSV export and Exit; the designer's
			// "Export..." parent item is not added here.
			this.kryptonRibbon1.RibbonAppButton.AppButtonMenuItems.Add(this.itmOpen);
			this.kryptonRibbon1.RibbonAppButton.AppButtonMenuItems.Add(this.itmExportCSV);
			this.kryptonRibbon1.RibbonAppButton.AppButtonMenuItems.Add(this.itmExit);

			this.kryptonRibbon1.QATLocation = QATLocation.Above;
			this.kryptonRibbon1.QATLocation = QATLocation.Hidden;

			// The detail pane stays hidden until a row is selected.
			splitContainer.Panel2Collapsed = true;

			// The setter reads dbManager.RootPath, so a null manager fails here; it also resets
			// the search state, adds the path to the recent list and sets the window title.
			DatabaseManager = dbManager;

			// The custom interval reads the four ribbon pickers live, so a search with it uses
			// whatever dates and times the user has entered.
			DatabaseViewerForm.CustomInterval customInterval = new DatabaseViewerForm.CustomInterval(dateTimeStartDate, dateTimeStartTime, dateTimeEndDate, dateTimeEndTime);
			addInterval(timeIntervalMenuItems, customInterval);

            timeIntervalMenuItems.Add(new KryptonContextMenuSeparator());

            addInterval(timeIntervalMenuItems, new ThisHourInterval());
            addInterval(timeIntervalMenuItems, new LastHourInterval());

            timeIntervalMenuItems.Add(new KryptonContextMenuSeparator());

            TodayInterval todayInterval = new TodayInterval();
			// The "today" wrapper is kept so it can be passed to wrapper_Click at the end of the
			// constructor, exactly as if the user had chosen it.
			DatabaseViewerForm.ToolStripItemIntervalWrapper todayMenuItem = addInterval(timeIntervalMenuItems, todayInterval);
			timeInterval = todayInterval;
			addInterval(timeIntervalMenuItems, new YesterdayInterval());

			timeIntervalMenuItems.Add(new KryptonContextMenuSeparator());

			addInterval(timeIntervalMenuItems, new ThisWeekInterval());
			addInterval(timeIntervalMenuItems, new LastWeekInterval());

			timeIntervalMenuItems.Add(new KryptonContextMenuSeparator());

			addInterval(timeIntervalMenuItems, new ThisMonthInterval());
			addInterval(timeIntervalMenuItems, new LastMonthInterval());

			timeIntervalMenuItems.Add(new KryptonContextMenuSeparator());

			addInterval(timeIntervalMenuItems, new ThisYearInterval());
			addInterval(timeIntervalMenuItems, new LastYearInterval());

			// All entries go into one KryptonContextMenuItems group, which becomes the drop-down
			// of the interval button.
			KryptonContextMenuItems myItems = new KryptonContextMenuItems(timeIntervalMenuItems.ToArray());


			cmbTimeInterval.Items.Add(myItems);
			btnTimeIntervalSelector.KryptonContextMenu = cmbTimeInterval;

			cmbTimeInterval.Opening += new CancelEventHandler(cmbTimeInterval_Opening);
			// Page numbers are the only path that loads records into the table, through
			// pagePanel_NumberClicked.
			this.pagePanel.NumberClicked += new CustomScroller.OnNumberClicked(pagePanel_NumberClicked);
			map.Map.Mode = AccessMode.ServerAndCache;
			map.Map.MapProvider = GoogleMapProvider.Instance;
			lstDatabaseView.HistoryEventSelected += new OnHistoryEventSelected(lstDatabaseView_HistoryEventSelected);

			// The designer images are replaced with the shared common images for each event type.
			btnText.ImageLarge = CommonImages.GetImage(CommonImageEnum.SendTextMessage);
			btnAlert.ImageLarge = CommonImages.GetImage(CommonImageEnum.CallAlert);
			btnGPS.ImageLarge = CommonImages.GetImage(CommonImageEnum.GPSLocate);
			btnEmergency.ImageLarge = CommonImages.GetImage(CommonImageEnum.TransmitEmergency);
			btnAudio.ImageLarge = CommonImages.GetImage(CommonImageEnum.TransmitAudioCall);
			btnNotesOnly.ImageLarge = CommonImages.GetImage(CommonImageEnum.HistoryEventNote);
			btnGeoFence.ImageLarge = CommonImages.GetImage(CommonImageEnum.GeoFenceCondition);

			// Selecting "today" sets timeInterval and the button caption, disables the four
			// pickers and fills them with today's bounds.
			wrapper_Click(todayMenuItem, null);

			map.Map.ShowStatusToolbar = true;
			map.SelectedMapType = mapSettings.SelectedMapType;
			map.MapTypes = mapSettings.MapTypes;

			map.ViewPresets = mapSettings.ViewPresets;
		}

		/// <summary>
		/// Reads the "lastOpened" string value from the current user's registry; CreateSubKey opens
		/// the key, creating it if absent. A registry value is returned without a file check,
		/// whereas a path read from LastOpened.txt is returned only if that file exists. The result
		/// is null when neither source gives a path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetLastOpenedFile()
		{
			object lastOpenedPathValue = Registry.CurrentUser
				.CreateSubKey(@"SOFTWARE\BraroRio\TurboVUi_Dispatch\")
				.GetValue(@"lastOpened");
			if (lastOpenedPathValue != null && lastOpenedPathValue is string)
			{
				return (string)lastOpenedPathValue;
			}

			string lastOpenedFile = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "LastOpened.txt");
			if (File.Exists(lastOpenedFile))
			{
				string lastKnownSetupLocation = File.ReadAllText(lastOpenedFile);
				if (File.Exists(lastKnownSetupLocation))
				{
					return lastKnownSetupLocation;
				}
			}

			return null;
		}

		/// <summary>
		/// Leaves every button as designed when the license is null. Each missing option hides,
		/// disables and unchecks its buttons, and the GPS option governs both the GPS and the
		/// geo-fence buttons.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void checkBranding(DispatchLicenseSettings licenseSettings)
		{
			if (licenseSettings != null)
			{
				if (!licenseSettings.TextOption)
				{
					btnText.Enabled = false;
					btnText.Checked = false;
					btnText.Visible = false;
				}

				if (!licenseSettings.GPSOption)
				{
                    btnGeoFence.Enabled = false;
                    btnGeoFence.Checked = false;
                    btnGeoFence.Visible = false;

                    btnGPS.Enabled = false;
					btnGPS.Checked = false;
					btnGPS.Visible = false;
				}

				if (!licenseSettings.VoiceOption)
				{
					btnAudio.Enabled = false;
					btnAudio.Visible = false;
					btnAudio.Checked = false;
				}
            }
        }

		/// <summary>
		/// Plays the audio of a double-clicked audio row from position 0. The file was already
		/// opened by the selection handler; a cell whose row is not a TurboVuiRow throws on the
		/// cast, which sets failed, so nothing plays.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Table_CellDoubleClick(object sender, CellMouseEventArgs e)
		{
			TurboVuiRow row = null;
			bool failed = false;
			try
			{
				row = (TurboVuiRow)e.Cell.Row;
			}
			catch (Exception)
			{
				failed = true;
			}

			if (!failed && row != null && row.HistoryEvent is AudioHistoryEventV2)
			{
				audioPlayer.Play(0.0f);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DatabaseViewerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			audioPlayer.Stop();
		}

		#region Intervals
		/// <summary>
		/// Refreshes every interval caption just before the menu appears and copies the current
		/// interval's name onto the ribbon button.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cmbTimeInterval_Opening(object sender, CancelEventArgs e)
		{
			for (int i = 0; i < this.timeIntervalMenuItems.Count; i++)
			{
				if (this.timeIntervalMenuItems[i] is DatabaseViewerForm.ToolStripItemIntervalWrapper)
				{
					DatabaseViewerForm.ToolStripItemIntervalWrapper toolStripItemIntervalWrapper = (DatabaseViewerForm.ToolStripItemIntervalWrapper)((object)this.timeIntervalMenuItems[i]);
					toolStripItemIntervalWrapper.UpdateText();
				}
			}

			this.btnTimeIntervalSelector.TextLine1 = this.timeInterval.ToString();
		}
		#endregion

		/// <summary>
		/// On a right click, rebuilds the note menu with a single AddNoteItem for the table's
		/// selected row and shows it at the click point relative to the list. Rows without a
		/// DBObject get no menu.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Table_CellClick(object sender, CellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TurboVuiRow row = lstDatabaseView.SelectedRow;
				if (row != null && row.DBObject != null)
				{
					menuAddNote.Items.Clear();
					DatabaseViewerForm.AddNoteItem item = new DatabaseViewerForm.AddNoteItem(row);
					menuAddNote.Items.Add(item);
					item.Click += AddNoteItem_Click;
					menuAddNote.Show(lstDatabaseView, e.Location);
				}
			}
		}

		/// <summary>
		/// Shows the note dialog for the row carried by the menu item. Only an OK result produces
		/// text. The note, stamped with the current UTC time, is attached to the DBObject, the
		/// object is inserted again and the manager queue flushed, then the row gets the same note
		/// and is redrawn. The cast of dbObject.Data to HistoryEventV2 throws if the data is
		/// another type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddNoteItem_Click(object sender, EventArgs e)
		{
			string noteText = null;
			if (sender != null && sender is DatabaseViewerForm.AddNoteItem)
			{
				DatabaseViewerForm.AddNoteItem menuItem = (DatabaseViewerForm.AddNoteItem)sender;
				TurboVuiRow row = menuItem.row;
				if (row != null)
				{
					DBObject dbObject = menuItem.row.DBObject;
					if (dbObject != null)
					{
						AddNoteForm dlg = new AddNoteForm((HistoryEventV2)dbObject.Data);
						if (dlg.ShowDialog(this) == DialogResult.OK)
						{
							noteText = dlg.NoteText;
						}
						if (noteText != null)
						{
							DBNote note = new DBNote(DateTime.UtcNow, noteText);
							dbObject.AddNote(note, false);
							this.manager.Insert(dbObject);
							this.manager.FlushQueue();
							row.InsertNote(new Note(note.Note, note.Timestamp));
							row.SelectRow();
							this.lstDatabaseView.Invalidate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves one page forward, stopping at MaxNumber; with MaxNumber still 0 before any page
		/// arrives, nothing changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void btnNext_Click(object sender, EventArgs e)
		{
			if (pagePanel.SelectedNum < pagePanel.MaxNumber)
			{
				pagePanel.SelectedNum = pagePanel.SelectedNum + 1;
			}
		}

		/// <summary>
		/// Moves one page back, stopping at page 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnPrevious_Click(object sender, EventArgs e)
		{
			if (pagePanel.SelectedNum > 1)
			{
				pagePanel.SelectedNum--;
			}
		}

		/// <summary>
		/// Any ArgumentException raised while searching is reported to the user as a start time
		/// that is not before the end time.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSearch_Click(object sender, EventArgs e)
		{
			try
			{
				Search();
			}
			catch (ArgumentException)
			{
				KryptonMessageBox.Show(this, "Start time must be before end time.", "Invalid Time Range", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

        #region Search Related Functions
        /// <summary>
        /// Splits the search text into terms. Quoted phrases are kept whole, quotes included. For
        /// the input alpha "two words" beta, the quotes at indexes 6 and 16 give a length of 16 − 6
        /// + 1 = 11, so the first term is "two words" with its quotes. Removing it leaves alpha and
        /// beta, and the result is ["two words", alpha, beta]. A quote with no partner never
        /// completes a phrase; it is stripped later and its words become single terms. Empty input
        /// gives an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private string[] GetUserQuery(string query)
		{
			List<string> terms = new List<string>();

			query = query.Trim();
			int start = -1;
			bool startFound = false;
			for (int i = 0; i < query.Length; i++)
			{
				Char qc = query[i];
				if (qc == '\"')
				{
					if (startFound == true)
					{
						int termLength = (i - start) + 1;

						if (termLength > 0)
						{
							terms.Add(query.Substring(start, termLength));
							startFound = false;
							start = -1;
						}
					}
					else
					{
						startFound = true;
						start = i;
					}
				}
			}

			foreach (string term2 in terms)
			{
				// Replace removes every occurrence of the phrase, so a phrase typed twice still
				// yields only the one term already added.
				query = query.Replace(term2, "");
			}

			query = query.Replace("\"", "");
			string[] splitKeywords = query.Trim().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
			terms.AddRange(splitKeywords);
			return terms.ToArray();
		}

		/// <summary>
		/// Rejects a query containing the word "or" with a space on each side, compared in lower
		/// case. "a OR b" is rejected, but "or b" at the very start is not, because the text is not
		/// padded first. On a hit, the search GUI is reset and the message is shown before true is
		/// returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool containsInvalidWords(string userquery)
		{
			string[] invalidWords = new string[]
			{
				" or "
			};
			string[] array = invalidWords;
			for (int i = 0; i < array.Length; i++)
			{
				string term = array[i];
				if (userquery.ToLower().Contains(term))
				{
					this.ResetSearchGUI();
					KryptonMessageBox.Show(this, "Invalid search term: '" + term.Trim() + "'. Please remove this search term.", "Missing Filters", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps each ribbon toggle that is both checked and enabled to the history-event types it
		/// stands for. GPS adds two types. An empty list makes Search stop with a message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private List<Type> GetSelectedFilters()
		{
			List<Type> filters = new List<Type>();
			if (btnAlert.Checked && btnAlert.Enabled)
			{
				filters.Add(typeof(CallAlertHistoryEventV2));
			}
			if (btnAudio.Checked && btnAudio.Enabled)
			{
				filters.Add(typeof(AudioHistoryEventV2));
			}
			if (btnGPS.Checked && btnGPS.Enabled)
			{
				filters.Add(typeof(GPSHistoryEventV2));
				filters.Add(typeof(StopHistoryEvent));
			}
			if (btnEmergency.Checked && btnEmergency.Enabled)
			{
				filters.Add(typeof(EmergencyHistoryEventV2));
			}
			if (btnText.Checked && btnText.Enabled)
			{
				filters.Add(typeof(TextHistoryEventV2));
			}
			if (btnGeoFence.Checked && btnGeoFence.Enabled)
			{
				filters.Add(typeof(GeoFenceConditionHistoryEvent));
			}
			return filters;
		}

        /// <summary>
        /// Runs a new query. The steps are: drop saved checks; verify the database root; detach and
        /// cancel the old result; validate filters and words; evaluate the interval and show it in
        /// the pickers; convert it to UTC; build the query; and, only if QueryDatabase succeeds,
        /// clear the table, attach handlers and start. An early return leaves the old, already
        /// cancelled result in this.result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Search()
        {
            this.clearSelectedHistoryItems();


            if (!DBManager.IsDatabaseRootDirectory(manager.RootPath))
            {
                KryptonMessageBox.Show(this, "Unable to locate database.", "Missing Database", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Handlers are removed before the cancel, so the old query's callbacks no longer reach
            // this form.
            if (result != null)
            {
                result.OnQueryPageComplete -= new QueryPageComplete(result_OnQueryPageComplete);
                result.OnQueryComplete -= new QueryComplete(queryCompleted);
            }

            pagePanel.MaxNumber = 0;

            if (result != null)
            {
                result.CancelQuery();
            }

            startSearch = DateTime.Now;

            var selectedFilters = GetSelectedFilters();
            if (selectedFilters.Count == 0)
			{
				this.ResetSearchGUI();
				KryptonMessageBox.Show(this, "No filters selected. At least one filter must be selected to search.", "Missing Filters", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string searchText = txtSearch.Text;
			if (containsInvalidWords(searchText))
			{
				return;
			}
			DateTime now = DateTime.Now;
			// The interval is evaluated at the moment of the search; for the custom interval this
			// reproduces the pickers' own values.
			TimeInterval timeInterval = this.timeInterval.GetTimeInterval(now);
			DateTime end = timeInterval.End;
			DateTime start = timeInterval.Start;
			dateTimeEndDate.Value   = end.Date;
			dateTimeEndTime.Value   = end;
			dateTimeStartDate.Value = start.Date;
			dateTimeStartTime.Value = start;
			// Resets the counter, and the timer (250 ms in the designer) keeps polling
			// RecordsFound until queryCompleted or ResetSearchGUI stops it.
			lblRecordsSearched.Text = "0";
			timerSearch.Enabled = true;
			panelSearchInfo.Visible = true;
			loadingIcon.Active = true;
			lblSearchInactive.Visible = false;
			splitContainer.Panel2Collapsed = true;
			bool allMustMatch = radAllMustMatch.Checked;
			bool onlyNotes = btnNotesOnly.Checked;

			string[] quotedString = GetUserQuery(searchText);
			var queryStrings = quotedString;
			// The pickers hold local time, while the query is built with the UTC values of the
			// same bounds.
			DateTime utcStart = start.ToUniversalTime();
			DateTime utcEnd = end.ToUniversalTime();

			SQLiteDatabaseQuery databaseQuery = new SQLiteDatabaseQuery(utcStart, utcEnd, allMustMatch, onlyNotes, queryStrings, selectedFilters);

			var didFail = true;
			try
			{
				// Pending writes in the manager's queue, such as re-inserted noted objects, are
				// flushed before the query is created.
				manager.FlushQueue();
				result = manager.QueryDatabase(databaseQuery);
				didFail = false;
			}
			catch (DatabaseUnavailableException)
			{
				KryptonMessageBox.Show(this, "Database does not exist.", "Database Unavilable", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			if (!didFail)
			{
				audioPlayer.Stop();
				lstDatabaseView.Clear();
				this.firstPageLoaded = false;
				// Both handlers are attached before Start, so callbacks from the first pages
				// cannot fire before the form is listening.
				result.OnQueryComplete += new QueryComplete(queryCompleted);
				result.OnQueryPageComplete += new QueryPageComplete(result_OnQueryPageComplete);
				result.Start();
			}
		}

		/// <summary>
		/// Called for each page the query produces, on whatever thread raises it, so every change
		/// to pagePanel goes through Invoke. The first callback for which page 1 is available sets
		/// page 1 as selected and shows the panel. Each callback then raises MaxNumber to the
		/// newest page index, so pages 1, 2, 3 arriving push MaxNumber to 1, 2, 3. A callback from
		/// a query that is no longer this.result cancels that query.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void result_OnQueryPageComplete(DatabaseQueryResult result, DatabasePage newPage)
		{
			if (this.result != null && this.result == result)
			{
				if (!this.firstPageLoaded)
				{
					DatabasePageInfo info = result.GetPage(1);
					if (info != null)
					{
						pagePanel.Invoke(new MethodInvoker(()
							=>
						{
							pagePanel.MaxNumber = newPage.PageIndex;
							pagePanel.SelectedNum = 1;
							pagePanel.Visible = true;
							var records = info.Records;
							firstPageLoaded = true;
						}));
					}
				}
				pagePanel.Invoke(new MethodInvoker(() => pagePanel.MaxNumber = newPage.PageIndex));
				return;
			}
			result.CancelQuery();
		}

		/// <summary>
		/// True only when reverse geocoding is enabled and the shared geocoder is a real one. As
		/// long as no real geocoder has been installed, each read repeats the lookup and also hands
		/// the result to the mock GPS control.
		/// </summary>
		private bool UseReverseGeocode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.reverseGeocodeContainer != null && this.reverseGeocodeContainer.UseReverseGeocoding)
				{
					if(!_mockGpsGeocoderSet)
					{
						IReverseGeocoder geocoder = tryGetDbViewerMockGpsControlGeocoder();
						_dbViewerMockGpsControl.Geocoder = geocoder;
					}

					if (ReverseGeocodeContainer.geocoder != null && !(ReverseGeocodeContainer.geocoder is NullReverseGeocoder))
					{
						return true;
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Replaces the table contents with one page of records. The geocoding decision is made
		/// once for the whole page, and the detail pane is reset, saving its splitter position
		/// first. Records are sorted with DBObjectComparer before insertion, and objects whose data
		/// is not a HistoryEventV2 are skipped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadData(IEnumerable<DBObject> objects)
		{
			bool flag = this.UseReverseGeocode && this.lstDatabaseView.VisibleStreetAddress;
			this.ResetHistoryEventControls();
			this.lstDatabaseView.Table.ClearAllData();
			List<DBObject> list = new List<DBObject>(objects);
			list.Sort(new DBObjectComparer());

			foreach (DBObject dbObject in list)
			{
				object data = dbObject.Data;
				if (data is HistoryEventV2)
				{
					HistoryEventV2 historyEvent = (HistoryEventV2)data;
					var notes = dbObject.GetNotes();
					List<Note> list2 = new List<Note>();
					// Database notes are converted to the table's Note type, keeping text and
					// timestamp.
					foreach (DBNote dbnote in notes)
					{
						list2.Add(new Note(dbnote.Note, dbnote.Timestamp));
					}
					var v2 = historyEvent as GPSHistoryEventV2;

					// An address is looked up only for GPS events that have none, and only while
					// street addresses are shown. The result is written onto the event object
					// itself.
					if (flag && historyEvent is GPSHistoryEventV2 && v2 != null && string.IsNullOrEmpty(v2.address))
					{
						v2.address = this.getAddressForLatLng(v2.lat, v2.lon, "");
					}
					this.lstDatabaseView.Table.AddEvent(dbObject, historyEvent, list2);
				}
				
			}
		}

		/// <summary>
		/// Reverse-geocodes a position into a formatted address. A zero latitude or longitude
		/// counts as no position: 12.5 with 0.0 returns defaultValue without a lookup. A null
		/// address from the geocoder also returns defaultValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string getAddressForLatLng(float lat, float lon, string defaultValue)
		{
			string text = defaultValue;
			if(lat != 0.0 && lon != 0.0)
			{
				GPSHandler.Location location = new GPSHandler.Location((double)lat, (double)lon);
				Address address = ReverseGeocodeContainer.geocoder.LocationToAddress(GeocodeAccuracyHint.Precise, location);
				if(address != null)
				{
					text = AddressFormatter.Format(address);
				}
			}
			return text;
		}

		/// <summary>
		/// Runs when a query finishes, possibly off the UI thread. For the current result only, it
		/// stops the spinner and timer through Invoke and writes the final record count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void queryCompleted(DatabaseQueryResult result)
		{
			if (this.result != null && this.result == result)
			{
				loadingIcon.Invoke(new MethodInvoker(() =>
				{
					loadingIcon.Active = false;
					lblSearchInactive.Visible = true;
					timerSearch.Enabled = false;
					UpdateRecordsSearchedLabel();
				}));
			}
		}

		/// <summary>
		/// The same UI reset as queryCompleted but without Invoke, for callers already on the UI
		/// thread, such as validation failures and database changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetSearchGUI()
		{
			loadingIcon.Active = false;
			lblSearchInactive.Visible = true;
			timerSearch.Enabled = false;
			UpdateRecordsSearchedLabel();
		}

		/// <summary>
		/// The Return key runs the same path as the Search button, including its time-range error
		/// message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void txtSearch_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				btnSearch_Click(sender, e);
			}
		}
		#endregion

		/// <summary>
		/// Asks for confirmation. On Yes, a manager this form created is shut down, the running
		/// query is cancelled and the recent list is saved; on No, the close is cancelled.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (KryptonMessageBox.Show(this, "Do you want to close this window?", "Exit", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
			{
				if (manager != null && didCreateDbManager)
				{
					manager.Shutdown();
				}
				if (result != null)
				{
					result.CancelQuery();
				}
				SaveRecentDocs();
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Toggles all six event filters. Neighbouring buttons are compared only where both are
		/// enabled. If every compared pair agrees, all buttons flip, so six checked become six
		/// unchecked; otherwise all become checked. Disabled buttons are flipped too, but
		/// GetSelectedFilters ignores them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			bool allValuesAgree = true;
			KryptonRibbonGroupButton[] arr = { btnAlert, btnAudio, btnEmergency, btnGPS, btnText, btnGeoFence};

			for (int i = 0; i < arr.Length - 1 && allValuesAgree; i++)
			{
				if (arr[i].Enabled && arr[i + 1].Enabled)
				{
					allValuesAgree = arr[i].Checked == arr[i + 1].Checked;
				}
			}

			if (allValuesAgree)
			{
				foreach (KryptonRibbonGroupButton btn in arr)
				{
					btn.Checked = !btn.Checked;
				}
			}
			else
			{
				foreach (KryptonRibbonGroupButton btn in arr)
				{
					btn.Checked = true;
				}
			}
		}

		/// <summary>
		/// Shows the current result's RecordsFound. Without a result, the label shows 0 and the
		/// record panel is hidden.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateRecordsSearchedLabel()
		{
			if(this.result != null)
			{
				int num = this.result.RecordsFound;
				lblRecordsSearched.Text = string.Format("{0}", num);
				if (num == 0)
				{
					this.lblRecordsSearched.Text = "0";
					return;
				}
			}
			else
			{
				this.lblRecordsSearched.Text = "0";
				this.panelSearchInfo.Visible = false;
			}
		}

		/// <summary>
		/// Keeps only letters, digits, whitespace, '*' and '"', so a-b's becomes abs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string SanitizeString(string str)
		{
			string text = "";
			string text2 = str;
			for (int i = 0; i < text2.Length; i++)
			{
				char c = text2[i];
				if (char.IsLetter(c) || char.IsNumber(c) || char.IsWhiteSpace(c) || c == '*' || c == '"')
				{
					text += c.ToString();
				}
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void timerSearch_Tick(object sender, EventArgs e)
		{
			UpdateRecordsSearchedLabel();
		}

		/// <summary>
		/// Removes disallowed characters as they are typed and moves the caret back by the number
		/// removed. Typing "-" after abc gives abc- with the caret at 4; one character is removed,
		/// so the caret goes to 3. Setting Text raises this handler again, but the second pass
		/// finds nothing to change.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void txtSearch_TextChanged(object sender, EventArgs e)
		{
			string text = txtSearch.Text;
			text = SanitizeString(text);
			if (text != txtSearch.Text)
			{
				int num = Math.Abs(txtSearch.Text.Length - text.Length);
				int selectionStart = txtSearch.SelectionStart - num;
				txtSearch.Text = text;
				txtSearch.SelectionStart = selectionStart;
			}
		}

		#region Map Display /  Positions

		/// <summary>
		/// Stores the current splitter distance under the type of the previously shown event. Only
		/// text and GPS events keep a position; all other types store nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveSplitterPosition()
		{
			if (this.lastHistoryEvent != null)
			{
				if (this.lastHistoryEvent is TextHistoryEventV2)
				{
					this.textMsgSplitterPos = this.splitContainer.SplitterDistance;
					return;
				}
				if (this.lastHistoryEvent is GPSHistoryEventV2)
				{
					this.mapsSplitterPos = this.splitContainer.SplitterDistance;
				}
			}
		}

		/// <summary>
		/// Called before the table is refilled, so no detail view from the old page stays visible.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetHistoryEventControls()
		{
			this.SaveSplitterPosition();
			this.splitContainer.Panel2.Controls.Clear();
			this.splitContainer.Panel2Collapsed = true;
		}

		/// <summary>
		/// The first map display zooms to level 18; later displays keep whatever zoom the user has
		/// set.
		/// </summary>
		private bool initialZoomSet = false;

		/// <summary>
		/// Shows the detail view for the selected row's event type after saving the splitter
		/// position for the view being left. The map and text views restore a saved distance or use
		/// 60% of the height, so a 358-pixel container gives 214. The audio view uses a fixed
		/// splitter at height minus 75 (283 for 358), with Panel2 fixed so the player keeps its
		/// size. Other event types collapse the pane.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void lstDatabaseView_HistoryEventSelected(HistoryEventWrapper evt)
		{
			SaveSplitterPosition();
			if (evt.HistoryEvent is GPSHistoryEventV2)
			{
				splitContainer.Panel2Collapsed = false;
				splitContainer.IsSplitterFixed = false;

				// The map and its splitter are reset only when the map is not already in the pane,
				// so moving between GPS rows keeps the user's splitter.
				if (splitContainer.Panel2.Controls.Count == 0 || splitContainer.Panel2.Controls[0] != map)
				{
					splitContainer.Panel2.Controls.Clear();
					splitContainer.Panel2.Controls.Add(map);
					int num = mapsSplitterPos;
					if (num == 0)
					{
						num = (int)((double)splitContainer.Height * 0.6);
					}
					splitContainer.SplitterDistance = num;
					splitContainer.Panel2.Size = new Size(splitContainer.Panel2.Size.Width, num);
					splitContainer.FixedPanel = FixedPanel.None;
				}
				GPSHistoryEventV2 gpsHistoryEventV2 = (GPSHistoryEventV2)evt.HistoryEvent;

				map.Map.ClearUsers();

				List<HistoryEventV2> historyPath = new List<HistoryEventV2>() { gpsHistoryEventV2 };

				// The event is fed to the mock GPS control's status manager, and an address is
				// resolved only while a real reverse geocoder is available.
				map.DispatchController.GPSController.SubscriberGPSStatusManager.TrackStatus(gpsHistoryEventV2);

				if(gpsHistoryEventV2 != null && UseReverseGeocode) 
				{
					map.DispatchController.GPSController.SubscriberGPSStatusManager.ResolveAddress(gpsHistoryEventV2.user);
				}

				checkZoomCenterMapUser(new PointLatLng(gpsHistoryEventV2.lat, gpsHistoryEventV2.lon), gpsHistoryEventV2.user, historyPath);
			}
			else if (evt.HistoryEvent is AudioHistoryEventV2)
			{
				splitContainer.Panel2.Controls.Clear();

				audioPlayer.ResetPlaybackPosition();
				audioPlayer.Enabled = true;

				splitContainer.Panel2.Controls.Add(audioPlayer);
				splitContainer.Panel2Collapsed = false;
				splitContainer.IsSplitterFixed = true;
				splitContainer.SplitterDistance = splitContainer.Height - 75;
				splitContainer.Panel2.Size = new Size(splitContainer.Panel2.Size.Width, 200);
				splitContainer.FixedPanel = FixedPanel.Panel2;

				AudioHistoryEventV2 audioHistoryEventV2 = (AudioHistoryEventV2)evt.HistoryEvent;
				// The audio file is located from the manager and the event. If it cannot be
				// opened, the player is disabled instead of the error propagating.
				string audiofilePath = DispatchController.GetDBPathFromAudioEvent(manager, audioHistoryEventV2);
				try
				{
					audioPlayer.OpenFile(audiofilePath);
				}
				catch
				{
					audioPlayer.Enabled = false;
				}
			}
			else if (evt.HistoryEvent is TextHistoryEventV2)
			{
				this.splitContainer.FixedPanel = FixedPanel.None;
				this.splitContainer.Panel2Collapsed = false;
				this.splitContainer.IsSplitterFixed = false;
				this.splitContainer.Panel2.Controls.Clear();

				this.splitContainer.Panel2.Controls.Add(this.txtTextMsg);
				TextHistoryEventV2 textHistoryEvent = (TextHistoryEventV2)evt.HistoryEvent;
				// The message is prefixed with its timestamp in parentheses.
				this.txtTextMsg.Text = "(" + textHistoryEvent.timestamp.ToString() + ") " + textHistoryEvent.text;

				int num2 = this.textMsgSplitterPos;
				if (num2 == 0)
				{
					num2 = (int)((double)this.splitContainer.Height * 0.6);
				}

				this.splitContainer.SplitterDistance = num2;
				this.splitContainer.Panel2.Size = new Size(this.splitContainer.Panel2.Size.Width, num2);
			}
			else if (evt.HistoryEvent is GeoFenceConditionHistoryEvent)
			{
				splitContainer.Panel2Collapsed = false;
				splitContainer.IsSplitterFixed = false;

				if (splitContainer.Panel2.Controls.Count == 0 || splitContainer.Panel2.Controls[0] != map)
				{
					splitContainer.Panel2.Controls.Clear();
					splitContainer.Panel2.Controls.Add(map);
					int num = mapsSplitterPos;
					if (num == 0)
					{
						num = (int)((double)splitContainer.Height * 0.6);
					}
					splitContainer.SplitterDistance = num;
					splitContainer.Panel2.Size = new Size(splitContainer.Panel2.Size.Width, num);
					splitContainer.FixedPanel = FixedPanel.None;
				}

				GeoFenceConditionHistoryEvent historyEvent = (GeoFenceConditionHistoryEvent)evt.HistoryEvent;
				// A geo-fence event is drawn at the first corner of its region, using a GPS event
				// built on the spot from the fence event's user, channel and zone, with a trailing
				// zero argument.
				var pointLatLng = new PointLatLng(historyEvent.Region.Lat1, historyEvent.Region.Lng1);
				map.Map.Position = pointLatLng;

				map.Map.ClearUsers();



				List<HistoryEventV2> historyPath = new List<HistoryEventV2>() { new  GPSHistoryEventV2(
				historyEvent.timestamp,
				historyEvent.user,
				historyEvent.chan,
				historyEvent.zone,
				(float)pointLatLng.Lat,
				(float)pointLatLng.Lng,
				0.0f
				) };
				checkZoomCenterMapUser(pointLatLng, historyEvent.user, historyPath);

			}
			else
			{
				splitContainer.Panel2.Controls.Clear();
				splitContainer.Panel2Collapsed = true;
			}

            lastHistoryEvent = evt.HistoryEvent;
		}

		/// <summary>
		/// Adds the user and its one-event path to the map as archived, selects it and centres on
		/// the point, zooming only on the first call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void checkZoomCenterMapUser(PointLatLng pointLatLng, User user, List<HistoryEventV2> historyEventV2s)
		{
			this.map.Map.AddArchivedUser(user, historyEventV2s);
			this.map.Map.SelectedUser = user;
			if (!this.initialZoomSet)
			{
				this.map.Map.Zoom = 18.0;
				initialZoomSet = true;
			}
			this.map.Map.Position = pointLatLng;
		}
		#endregion


		/// <summary>
		/// Verifies that the database can be read and closes the form with a logged error if it
		/// cannot. The missing-license check runs only when that first check has not already closed
		/// the form.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DatabaseViewerForm_Shown(object sender, EventArgs e)
		{
			bool closeNow = false;
			if (DatabaseManager != null)
			{
				try
				{
					DatabaseManager.TestDatabaseCanRead();
				}
				catch (Exception ex)
				{
					KryptonMessageBox.Show(this, "Unable to read files from this database location.", "Insufficient Permissions", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					string path = DatabaseManager != null ? DatabaseManager.RootPath : "<null>";
					FileLog.Error("Database cannot read from location '" + path + "' : " + ex);
					this.Close();
					closeNow = true;
				}
			}

			if (!closeNow && licenseSettings == null)
			{
				KryptonMessageBox.Show(this, "Missing software license. Please launch dispatch and import a software license.", "Missing License", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Close();
			}
		}

		#region List View Display Styles

		/// <summary>
		/// Clicking the magnifier label toggles the table between its small and large display
		/// sizes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void lblSearchInactive_MouseClick(object sender, MouseEventArgs e)
		{
			if (lstDatabaseView.Table.DisplaySize == TableDisplaySize.SMALL)
			{
				lstDatabaseView.Table.DisplaySize = TableDisplaySize.LARGE;
			}
			else
			{
				lstDatabaseView.Table.DisplaySize = TableDisplaySize.SMALL;
			}
		}
		#endregion

		#region Persist / Restore Settings on Table
		/// <summary>
		/// Overwrites any earlier entry for the page with the table's currently checked keys.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void storeSelectedHistoryItems(int pageIndex)
		{
			this.selectedHistoryItems[pageIndex] = this.lstDatabaseView.AllCheckedPrimaryKeys;
		}

		/// <summary>
		/// Restores checks only for pages that have a stored entry; other pages keep the state
		/// LoadData left.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void repopulateSelectedHistoryItems(int pageIndex)
		{
			if (this.selectedHistoryItems.ContainsKey(pageIndex))
			{
				List<long> list = null;
				if (this.selectedHistoryItems.TryGetValue(pageIndex, out list))
				{
					this.lstDatabaseView.AllCheckedPrimaryKeys = list;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void clearSelectedHistoryItems()
		{
			this.selectedHistoryItems.Clear();
		}
		#endregion

		/// <summary>
		/// Replacing the manager cancels the running query, hides the detail pane, search info and
		/// page panel, clears checks and the table, adds the root path to the recent list and shows
		/// it in the title. Since it reads value.RootPath, the value must not be null.
		/// </summary>
		public DBManager DatabaseManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.manager;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.manager = value;
				if (result != null)
				{
					result.CancelQuery();
				}
				result = null;
				this.splitContainer.Panel2Collapsed = true;
				this.ResetSearchGUI();
				this.pagePanel.Visible = false;
				this.firstPageLoaded = false;
				this.clearSelectedHistoryItems();
				this.lstDatabaseView.Clear();
				this.AddRecentDoc(this.manager.RootPath);
				this.Text = "Archive Viewer - " + this.manager.RootPath;
			}
		}

		#region Open Database Related Methods
		/// <summary>
		/// Lets the user pick a folder and opens it as a database; cancelling the dialog changes
		/// nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void itmOpen_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				string selectedPath = dialog.SelectedPath;
				this.OpenDatabase(selectedPath);
			}
		}

		/// <summary>
		/// Opens a directory only if IsValidDirectory accepts it. It creates an SQLite-backed
		/// manager marked as owned by this form and then repeats the DatabaseManager setter's reset
		/// steps.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenDatabase(string dirpath)
		{
			if (this.IsValidDirectory(dirpath))
			{
				this.manager = new DBManager(dirpath, new SQLiteDBFileFactory());
				this.didCreateDbManager = true;

				if (this.result != null)
				{
					this.result.CancelQuery();
				}
				this.result = null;
				this.splitContainer.Panel2Collapsed = true;
				this.ResetSearchGUI();
				this.pagePanel.Visible = false;
				this.firstPageLoaded = false;
				this.clearSelectedHistoryItems();
				this.lstDatabaseView.Clear();
				this.AddRecentDoc(dirpath);
				this.Text = "Archive Viewer - " + dirpath;
			}
		}

		/// <summary>
		/// Rebuilds the ribbon's recent-document entries from docs and keeps that same list object
		/// as recentDocs. The add and remove methods pass recentDocs itself after editing it in
		/// place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetRecentDocs(List<string> docs)
		{
			this.kryptonRibbon1.RibbonAppButton.AppButtonRecentDocs.Clear();
			this.recentDocs = docs;
			lock (this.recentDocs)
			{
				foreach (string text in this.recentDocs)
				{
					DatabaseViewerForm.RecentDBDocItem recentDBDocItem = new DatabaseViewerForm.RecentDBDocItem(text, text);
					recentDBDocItem.Click += new EventHandler(this.itm_Click);
					this.kryptonRibbon1.RibbonAppButton.AppButtonRecentDocs.Add(recentDBDocItem);
				}
			}
		}

		/// <summary>
		/// Opens a recent entry when its directory still exists; otherwise the user is asked
		/// whether to drop it from the list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void itm_Click(object sender, EventArgs e)
		{
			if (sender is DatabaseViewerForm.RecentDBDocItem)
			{
				DatabaseViewerForm.RecentDBDocItem recentDBDocItem = (DatabaseViewerForm.RecentDBDocItem)sender;
				string filePath = recentDBDocItem.FilePath;
				if (Directory.Exists(recentDBDocItem.FilePath))
				{
					this.OpenDatabase(filePath);
					return;
				}
				if (KryptonMessageBox.Show(this, "Unable to locate directory. Remove from recent documents?", "Missing Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.RemoveRecentDocument(filePath);
				}
			}
		}

		/// <summary>
		/// Removes the path if present and rebuilds the ribbon entries; a path not in the list
		/// leaves it unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveRecentDocument(string absPath)
		{
			if (this.recentDocs != null)
			{
				lock (this.recentDocs)
				{
					this.recentDocs.Remove(absPath);
				}
				this.SetRecentDocs(this.recentDocs);
			}
		}

		/// <summary>
		/// Moves an existing path to the front, or inserts a new one at the front and drops the
		/// last entry once the list passes 10. With 10 entries, a new path makes 11, so the oldest
		/// is removed. Empty paths and a null list are ignored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddRecentDoc(string absPath)
		{
			if (!string.IsNullOrEmpty(absPath) && this.recentDocs != null)
			{
				lock (this.recentDocs)
				{
					bool flag = false;
					for (int i = 0; i < this.recentDocs.Count && !flag; i++)
					{
						if (!string.IsNullOrEmpty(this.recentDocs[i]) && this.recentDocs[i] == absPath)
						{
							this.recentDocs.Remove(absPath);
							this.recentDocs.Insert(0, absPath);
							flag = true;
						}
					}
					if (!flag)
					{
						this.recentDocs.Insert(0, absPath);
						if (this.recentDocs.Count > 10)
						{
							this.recentDocs.Remove(this.recentDocs[this.recentDocs.Count - 1]);
						}
					}
				}
				this.SetRecentDocs(this.recentDocs);
			}
		}

		/// <summary>
		/// Rewrites the recent file from scratch with one path per line, skipping blanks. The
		/// writer is flushed after each line so the text reaches the file stream before the finally
		/// block closes it. Failures are logged and printed but not rethrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveRecentDocs()
		{
			if (this.recentDocs != null)
			{
				lock (this.recentDocs)
				{
					FileStream fileStream = null;
					try
					{
						fileStream = File.Create(DatabaseViewerForm.RECENT_DB_PATH);
						StreamWriter streamWriter = new StreamWriter(fileStream);
						foreach (string text in this.recentDocs)
						{
							if (!string.IsNullOrEmpty(text))
							{
								streamWriter.WriteLine(text);
								streamWriter.Flush();
							}
						}
					}
					catch (Exception ex)
					{
						string message = "DatabaseViewerForm.SaveRecentDocs(): Unable to save recent docs, " + ((ex == null) ? null : ex.ToString());
						FileLog.Error(message);
						Console.WriteLine(message);
					}
					finally
					{
						if (fileStream != null)
						{
							fileStream.Close();
							fileStream.Dispose();
							fileStream = null;
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetRecentDatabasePath()
		{
			return DatabaseViewerForm.RECENT_DB_PATH;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> LoadRecentDatabases()
		{
			return DatabaseViewerForm.LoadRecentDocs(DatabaseViewerForm.GetRecentDatabasePath());
		}

		/// <summary>
		/// Reads up to 10 non-empty lines in file order. A missing or unreadable file is logged and
		/// yields the lines read so far, an empty list when nothing was read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> LoadRecentDocs(string filepath)
		{
			List<string> list = new List<string>();
			StreamReader streamReader = null;
			try
			{
				streamReader = new StreamReader(filepath);
				while (list.Count < 10 && !streamReader.EndOfStream)
				{
					string text = streamReader.ReadLine();
					if (!string.IsNullOrEmpty(text))
					{
						list.Add(text);
					}
				}
			}
			catch (Exception ex)
			{
				string message = "DatabaseViewerForm.LoadRecentDocs(): Unable to load recent docs, " + ((ex == null) ? null : ex.ToString());
				FileLog.Error(message);
				Console.WriteLine(message);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();
					streamReader.Dispose();
					streamReader = null;
				}
			}
			return list;
		}

		/// <summary>
		/// Returns true for a null or empty path and for a directory that DBManager accepts as a
		/// database root. Otherwise it shows a message, offering removal when the path is in the
		/// recent list, and returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsValidDirectory(string directory)
		{
			if (!string.IsNullOrEmpty(directory))
			{
				string text = "";
				if (!DBManager.IsDatabaseRootDirectory(directory))
				{
					bool flag = this.recentDocs.Contains(directory);
					text = "Unable to locate a database under this directory.";
					if (flag)
					{
						text += " Remove from recent history?";
						if (KryptonMessageBox.Show(this, text, "No Database", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
						{
							this.RemoveRecentDocument(directory);
							return text == "";
						}
					}
					else
					{
						KryptonMessageBox.Show(this, text, "No Database", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
				return text == "";
			}
			return true;
		}
		#endregion

		#region Event Type Filters
		/// <summary>
		/// Pairs an event type with a display name; ToString returns the name so the wrapper shows
		/// as that name in list controls.
		/// </summary>
		private class TypeFilterWrapper
		{
			public Type type;
			public string displayName;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public TypeFilterWrapper(Type type, string displayName)
			{
				this.displayName = displayName;
				this.type = type;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return this.displayName;
			}
		}
		#endregion

		#region End of View Window
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAbout_Click(object sender, EventArgs e)
		{
			AboutDabaseViewerForm aboutDabaseViewerForm = new AboutDabaseViewerForm();
			aboutDabaseViewerForm.ShowDialog(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void itmExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Export Data
		/// <summary>
		/// Exports with a CSV writer built over a TypeModelMap.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void itmExportCSV_Click(object sender, EventArgs e)
		{
            var writer = new HistoryEventCSVWriter(new TypeModelMap());
            this.ExportData(writer);
		}

		/// <summary>
		/// Without a result, the user is told to search first. Otherwise the checks of the page now
		/// shown are saved first, so the export dialog receives current selections along with the
		/// selected page, the page count, the manager and the geocoding flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportData(IExportWriter writer)
		{
			if (this.result != null)
			{
				this.storeSelectedHistoryItems(this.previousPageIndex);
				using (ExportDataForm exportDataForm = new ExportDataForm(writer, this.result, this.pagePanel.SelectedNum, this.pagePanel.MaxNumber, manager, selectedHistoryItems, this.reverseGeocodeContainer.UseReverseGeocoding))
				{
					exportDataForm.ShowDialog(this);
				}
				return;
			}
			KryptonMessageBox.Show(this, "A search must be executed before data can be exported.", "No Data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		#endregion

		/// <summary>
		/// The page last requested through the page panel, starting at 1; it is the key under which
		/// the table's checks are saved when the user leaves it.
		/// </summary>
		private int previousPageIndex = 1;

		/// <summary>
		/// Saves the checks of the page being left, loads the clicked page's records and restores
		/// that page's checks. A page the query has not produced yet loads nothing, but
		/// previousPageIndex still moves to it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void pagePanel_NumberClicked(object sender, int pageIndex)
		{
			if (this.result != null)
			{
				DatabasePageInfo page = this.result.GetPage(pageIndex);
				if (page != null)
				{
					this.storeSelectedHistoryItems(this.previousPageIndex);
					this.LoadData(page.Records);
					this.repopulateSelectedHistoryItems(pageIndex);
				}
			}
			this.previousPageIndex = pageIndex;
		}

		#region Intervals
		/// <summary>
		/// Wraps a calculator in a menu item whose click runs wrapper_Click, appends it to the list
		/// when one is given and returns it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DatabaseViewerForm.ToolStripItemIntervalWrapper addInterval(List<KryptonContextMenuItemBase> list, TimeIntervalCalculator interval)
		{
			DatabaseViewerForm.ToolStripItemIntervalWrapper toolStripItemIntervalWrapper = new DatabaseViewerForm.ToolStripItemIntervalWrapper(interval);
			toolStripItemIntervalWrapper.Click += new EventHandler(this.wrapper_Click);
			if (list != null)
			{
				list.Add(toolStripItemIntervalWrapper);
			}
			return toolStripItemIntervalWrapper;
		}

		/// <summary>
		/// Expects a ToolStripItemIntervalWrapper as sender, since the cast throws otherwise. The
		/// custom interval enables the four pickers and keeps their values; any other interval
		/// disables them and fills them with its bounds evaluated now.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void wrapper_Click(object sender, EventArgs e)
		{
			DatabaseViewerForm.ToolStripItemIntervalWrapper toolStripItemIntervalWrapper = (DatabaseViewerForm.ToolStripItemIntervalWrapper)sender;
			this.timeInterval = toolStripItemIntervalWrapper.interval;
			this.btnTimeIntervalSelector.TextLine1 = this.timeInterval.ToString();
			if (this.timeInterval is DatabaseViewerForm.CustomInterval)
			{
				this.dateTimeEndDate.Enabled = true;
				this.dateTimeEndTime.Enabled = true;
				this.dateTimeStartDate.Enabled = true;
				this.dateTimeStartTime.Enabled = true;
				return;
			}
			this.dateTimeEndDate.Enabled = false;
			this.dateTimeEndTime.Enabled = false;
			this.dateTimeStartDate.Enabled = false;
			this.dateTimeStartTime.Enabled = false;
			TimeInterval timeInterval = this.timeInterval.GetTimeInterval(DateTime.Now);
			DateTime end = timeInterval.End;
			DateTime start = timeInterval.Start;
			this.dateTimeEndDate.Value = end.Date;
			this.dateTimeEndTime.Value = end;
			this.dateTimeStartDate.Value = start.Date;
			this.dateTimeStartTime.Value = start;
		}

		/// <summary>
		/// An interval taken from the ribbon pickers: the date part of each date picker plus the
		/// time of day of its time picker. A start date picker on day D and a start time picker at
		/// 14:30:00 give D at 14:30:00; the argument passed in is ignored.
		/// </summary>
		private class CustomInterval : AbstractTimeIntervalCalculator, TimeIntervalCalculator
		{
			private KryptonRibbonGroupDateTimePicker startDate;
			private KryptonRibbonGroupDateTimePicker startTime;
			private KryptonRibbonGroupDateTimePicker endDate;
			private KryptonRibbonGroupDateTimePicker endTime;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CustomInterval(KryptonRibbonGroupDateTimePicker startDate, KryptonRibbonGroupDateTimePicker startTime, KryptonRibbonGroupDateTimePicker endDate, KryptonRibbonGroupDateTimePicker endTime)
			{
				this.startDate = startDate;
				this.startTime = startTime;
				this.endDate = endDate;
				this.endTime = endTime;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override DateTime getStart(DateTime start)
			{
				start = this.startDate.Value.Date;
				TimeSpan timeOfDay = this.startTime.Value.TimeOfDay;
				start = start.Add(timeOfDay);
				return start;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override DateTime getEnd(DateTime end)
			{
				end = this.endDate.Value.Date;
				TimeSpan timeOfDay = this.endTime.Value.TimeOfDay;
				end = end.Add(timeOfDay);
				return end;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				// The caption goes through the translation table, so it follows the active
				// language.
				return TranslationTable.Translate("Custom Interval");
			}
		}

		private partial class ToolStripItemIntervalWrapper : KryptonContextMenuItem
		{
			public TimeIntervalCalculator interval;

			/// <summary>
			/// The caption is set at creation, so the item has text before the menu is first
			/// opened.
			/// </summary>
			public ToolStripItemIntervalWrapper(TimeIntervalCalculator interval)
			{
				this.interval = interval;
				this.UpdateText();
			}

			/// <summary>
			/// Copies the interval's ToString into the menu caption; the Opening handler calls this
			/// each time the menu is shown.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void UpdateText()
			{
				TimeInterval timeInterval = this.interval.GetTimeInterval(DateTime.Now);
				base.Text = this.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return this.interval.ToString();
			}
		}
		#endregion

		/// <summary>
		/// A menu item with the caption "Add Note" that carries the table row it was created for,
		/// so the click handler knows which record to annotate.
		/// </summary>
		private class AddNoteItem : ToolStripMenuItem
		{
			public TurboVuiRow row;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public AddNoteItem(TurboVuiRow row) : base("Add Note")
			{
				this.row = row;
			}
		}

		/// <summary>
		/// A recent-document entry whose FilePath is the directory to open and whose Text is what
		/// the ribbon shows; SetRecentDocs passes the same path for both.
		/// </summary>
		private class RecentDBDocItem : KryptonRibbonRecentDoc
		{
			private string _FilePath;

			public string FilePath
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this._FilePath;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					this._FilePath = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public RecentDBDocItem(string path, string shorthand)
			{
				this.FilePath = path;
				this.Text = shorthand;
			}
		}
	}
}
