/*
 * Looks up a typed street address, or fills the address fields from a latitude and longitude, and
 * lists how far each visible subscriber's last GPS position is from the found point. Each lookup
 * runs as a task item on a single-thread pool. Its completion callback hides the spinner, fills
 * the fields, stores AddressLocation and rebuilds the distance table through
 * UIHandler.Instance.Invoke. GPS status and visibility events from the injected managers keep the
 * rows current, and location and selection changes end in RaiseEvent, which fires
 * OnAddressLocationChange. Static Last* fields carry the typed address from one form instance to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GPSHandler;
using XPTable.Models;
using ComponentFactory.Krypton.Toolkit;
using XPTable.Renderers;
using FileLogLib;
using XPTable.Events;
using Shared;
using SelvoRix;
using TurboVUi;
using Selravel.GUI;

namespace GPSDisplay
{
	public class AddressLookupForm : Form
	{
		/// <summary>
		/// These Last* fields are static, so they are shared by all instances. A newly opened form
		/// starts with the address saved by the last lookup or button search in any earlier form.
		/// </summary>
		private static string LastStreet = "";

		private static string LastState = "";

		private static string LastCity = "";

		private static string LastZip = "";

		private static CountryEnum LastCountry = CountryEnum.US;

		/// <summary>
		/// Listeners are expected to read AddressLocation, SelectedUser or SelectedDistance when
		/// this fires. It fires after lookups finish, on ClearForm, on row selection and visibility
		/// changes, and on GPS updates for the selected user.
		/// </summary>
		public event Action OnAddressLocationChange;

        private readonly IReverseGeocoder iReverseGeocoder;
        private readonly SubscriberGPSStatusManager gpsStatusManager;
        private readonly IDistanceConvert distanceConverter;
        private readonly IThreadPool threadPool;
        private readonly SubscriberGPSVisibilityManager visibilityManager;

        /// <summary>
        /// Only builds the controls. The service fields stay null, so lookups and GPS handling need
        /// the constructor below.
        /// </summary>
        public AddressLookupForm()
		{
            InitializeComponent();
		}

        public AddressLookupForm(IReverseGeocoder iReverseGeocoder, SubscriberGPSStatusManager gpsStatusManager, IDistanceConvert distanceConverter, SubscriberGPSVisibilityManager visibilityManager)
            : this()
        {
            if (iReverseGeocoder == null)
            {
                throw new ArgumentNullException("iReverseGeocoder");
            }
            if (gpsStatusManager == null)
            {
                throw new ArgumentNullException("gpsStatusManager");
            }
            if (distanceConverter == null)
            {
                throw new ArgumentNullException("distanceConverter");
            }
            if (visibilityManager == null)
            {
                throw new ArgumentNullException("visibilityManager");
            }
            // The designer marks the distance column unsortable. This turns sorting back on with
            // DistanceCompare, which the Sort(1, …) calls elsewhere rely on to order rows nearest
            // first.
            columnModel.Columns[1].Comparer = typeof(DistanceCompare);
            columnModel.Columns[1].Sortable = true;
            // One pool per form, so lookups queued from this form run one after another. It is
            // disposed in AddressLookupForm_FormClosed.
            threadPool = new SingleThreadPool();
            this.distanceConverter = distanceConverter;
            this.iReverseGeocoder = iReverseGeocoder;
            this.gpsStatusManager = gpsStatusManager;
            gpsStatusManager.OnStatusChanged += gpsStatusManager_OnStatusChanged;
            this.visibilityManager = visibilityManager;
            visibilityManager.OnGPSVisibilityChanged += visibilityManager_OnGPSVisibilityChanged;
            cmbCountry.Items.Add(new CountryItem("USA", CountryEnum.US));
            cmbCountry.Items.Add(new CountryItem("Canada", CountryEnum.Canada));
            // Selects USA before GetFieldsLastValue runs, so the combo always has a selection.
            // CountryEnumUI's getter indexes Items by SelectedIndex and would fail at -1.
            cmbCountry.SelectedIndex = 0;
            GetFieldsLastValue();
            // These values replace the designer's spinner settings of 8, 9 and 24 spokes.
            loadingCircle1.InnerCircleRadius = 18;
            loadingCircle1.OuterCircleRadius = 20;
            loadingCircle1.RotationSpeed = 20;
            loadingCircle1.NumberSpoke = 50;
            FormClosed += AddressLookupForm_FormClosed;
        }

        private void gpsStatusManager_OnStatusChanged(SubscriberGPSStatusEventArgs result)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                // addressUserFound is set inside the loop but depends only on result.User. It
                // therefore becomes true only when the reporting user is the selected one and the
                // table holds at least one row.
                bool sortNeeded = false;
                bool addressUserFound = false;
                foreach (SubscriberDistanceRow row in tableModel.Rows)
                {
                    if (row.ToUser.IsEqualTo(result.User))
                    {
                        // The row keeps its own address location, so only the subscriber's new
                        // coordinates are passed in to recompute the distance.
                        row.UpdateDistance(result.Lat, result.Lon);
                        sortNeeded = true;
                    }
                    if (result.User.IsEqualTo(SelectedUser))
                    {
                        addressUserFound = true;
                    }
                }
                if (sortNeeded)
                {
                    // Resorts after any distance change so the nearest subscriber stays at the
                    // top.
                    table1.Sort(1, SortOrder.Ascending, true);
                }
                if (addressUserFound)
                {
                    RaiseEvent();
                }
            }));
        }

        private void visibilityManager_OnGPSVisibilityChanged(object sender, GPSVisibleChangedEvent e)
        {
            // With no resolved address there are no rows to rebuild, but listeners are still told,
            // because visibility affects what they show.
            if (AddressLocation != null)
            {
                ReCreateDistanceRows(AddressLocation);
            }
            RaiseEvent();
        }

        private void AddressLookupForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing stops the long-lived managers from calling into a closed form and
            // keeping it alive.
            threadPool.Dispose();
            gpsStatusManager.OnStatusChanged -= gpsStatusManager_OnStatusChanged;
            visibilityManager.OnGPSVisibilityChanged -= visibilityManager_OnGPSVisibilityChanged;
        }

		private void OnAddressToPointFinished(TaskResult item)
		{
			// Hides the spinner before the result is examined, so it also disappears when Finish
			// throws.
			UIHandler.Instance.Invoke(new MethodInvoker(() => { loadingCircle1.Visible = false; }));
			Location a = null;
			try
			{
				AddressToPointTask addressToPointTask = (AddressToPointTask)item.Finish();
				a = addressToPointTask.Location;
				if (addressToPointTask.Address_Has_Changed)
				{
					// BeginInvoke queues the corrected fields without waiting. UpdateUIForLocation
					// below uses Invoke, so the location may be applied before the field text
					// changes.
					UIHandler.Instance.BeginInvoke(new MethodInvoker(() =>
					{
						Street = addressToPointTask.Street_Change;
						City = addressToPointTask.City_Change;
						State = addressToPointTask.State_Change;
						Zipcode = addressToPointTask.Zipcode_Change;
					}));
				}
			}
			catch (Exception ex)
			{
				FileLog.Error("Exception resolving Address to Point: " + ((ex == null) ? null : ex.ToString()));
			}
			// a stays null if Finish threw, which leads to the "Could not get location" message.
			UpdateUIForLocation(a);
		}

		private void OnPointToAddressResolved(TaskResult item)
		{
			UIHandler.Instance.Invoke(new MethodInvoker(() => { loadingCircle1.Visible = false; }));
			// PointToAddressTask turns a GeocodingException into a null Address, so it reaches
			// the message box like other failures.
			Address address = null;
			try
			{
				PointToAddressTask pointToAddressTask = (PointToAddressTask)item.Finish();
				address = pointToAddressTask.Address;
			}
			catch (Exception ex)
			{
				FileLog.Error("Exception resolving Point to Address : " + ((ex == null) ? null : ex.ToString()));
			}
			UpdateUIForAddress(address);
		}

        private void UpdateUIForAddress(Address address)
        {
            if (InvokeRequired)
            {
                UIHandler.Instance.Invoke(new MethodInvoker(() =>
                {
                    UpdateUIForAddress(address);
                }));
                return;
            }
            if (address == null)
            {
                KryptonMessageBox.Show(this, "Could not get address at the specified location.", "Address Lookup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                Street = address.Street;
                City = address.City;
                // Prefers the full state name and falls back to the abbreviation when the name is
                // null or empty.
                State = (!string.IsNullOrEmpty(address.State) ? address.State : address.StateAbbreviated);
                Zipcode = address.PostalCode;
                // Any country string without "UnitedStates" selects Canada, for example "Canada"
                // or an empty string. A null Country would throw here.
                CountryEnumUI = address.Country.Contains("UnitedStates") ? CountryEnum.US : CountryEnum.Canada;
                AddressLocation = new Location(address.Latitude, address.Longitude);
                ReCreateDistanceRows(AddressLocation);
                // A resolved reverse lookup becomes the remembered address for the next form.
                SetFieldsLastValue();
            }
            RaiseEvent();
        }

        private void UpdateUIForLocation(Location location)
		{
			if (InvokeRequired)
			{
				UIHandler.Instance.Invoke(new MethodInvoker(() =>
				{
					UpdateUIForLocation(location);
				}));
				return;
			}
			// Assigned before the null check, so a failed lookup also drops any previous location.
			AddressLocation = location;
			if (AddressLocation == null)
			{
				KryptonMessageBox.Show(this, "Could not get location of address.", "Address Lookup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				ReCreateDistanceRows(AddressLocation);
			}
			RaiseEvent();
		}

		public string Street
		{
			get
			{
				return streetTxt.Text;
			}
			set
			{
				streetTxt.Text = value;
			}
		}

		public string City
		{
			get
			{
				return cityTxt.Text;
			}
			set
			{
				cityTxt.Text = value;
			}
		}

		public string State
		{
			get
			{
				return stateTxt.Text;
			}
			set
			{
				stateTxt.Text = value;
			}
		}

		public string Country
		{
			get
			{
				// Returns the same names as the CountryItem entries. These strings are what
				// AddressToPointTask sends to the geocoder.
				if (cmbCountry.SelectedIndex <= -1) return "";
				if ((cmbCountry.Items[cmbCountry.SelectedIndex] as CountryItem).Country == CountryEnum.US)
				{
					return "USA";
				}
				return "Canada";
			}
		}

		public string Zipcode
		{
			get
			{
				return zipTxt.Text;
			}
			set
			{
				zipTxt.Text = value;
			}
		}

        /// <summary>
        /// Set only by the lookup callbacks and ClearForm. Null means no address is currently
        /// resolved.
        /// </summary>
        public Location AddressLocation
        {
            get;
            private set;
        }

		public TurboVUi.User SelectedUser
		{
			get
			{
				// With FullRowSelect the first selected item is the chosen subscriber row. An
				// empty selection gives null.
				if (table1.SelectedItems.Length != 0)
				{
					return (table1.SelectedItems[0] as SubscriberDistanceRow).ToUser;
				}
				return null;
			}
			set
			{
				if (value != null)
				{
					foreach (object obj in tableModel.Rows)
					{
						if (((SubscriberDistanceRow)obj).ToUser.IsEqualTo(value))
						{
							int index = tableModel.Rows.IndexOf((SubscriberDistanceRow)obj);
							tableModel.Selections.Clear();
							// Selects all cells of the matching row. If several rows match, the
							// last one stays selected because each match clears the earlier
							// selection.
							tableModel.Selections.AddCells(index, 0, index, 2);
						}
					}
					return;
				}
				tableModel.Selections.Clear();
			}
		}

		public string SelectedDistance
		{
			get
			{
				if (table1.SelectedItems.Length != 0)
				{
					// Cells[1] holds the distance text the row formatted, not a number.
					return (table1.SelectedItems[0] as SubscriberDistanceRow).Cells[1].Text;
				}
				return "";
			}
		}

		public void ClearForm()
		{
			// Unlike the Clear button, this also forgets AddressLocation and notifies listeners.
			ClearUI();
			AddressLocation = null;
			RaiseEvent();
		}

		private void SetFieldsLastValue()
		{
			LastStreet = Street;
			LastCity = City;
			LastState = State;
			LastZip = Zipcode;
			LastCountry = CountryEnumUI;
		}

		private CountryEnum CountryEnumUI
		{
			get
			{
				// Requires a selected item. The combo is DropDownList and index 0 is set in the
				// constructor.
				return (cmbCountry.Items[cmbCountry.SelectedIndex] as CountryItem).Country;
			}
			set
			{
				// A value not in the list leaves the current selection unchanged.
				for (int i = 0; i < cmbCountry.Items.Count; i++)
				{
					if ((cmbCountry.Items[i] as CountryItem).Country == value)
					{
						cmbCountry.SelectedIndex = i;
						return;
					}
				}
			}
		}

		private void GetFieldsLastValue()
		{
			Street = LastStreet;
			City = LastCity;
			State = LastState;
			Zipcode = LastZip;
			CountryEnumUI = LastCountry;
		}

		private void findAddressBtn_Click(object sender, EventArgs e)
        {
            // The button saves the typed fields before searching. Enter in a text box searches
            // without saving.
            SetFieldsLastValue();
            FindLocationForAddress();
		}

		private void FindLocationForAddress()
		{
			loadingCircle1.Visible = true;
			AddressToPointTask item = new AddressToPointTask(iReverseGeocoder, Street, City, Zipcode, State, Country);
			threadPool.QueueUserWorkItem(item, OnAddressToPointFinished);
		}

		public void FindAddressForLocation(double lat, double lon)
		{
			// Clearing first raises the event with a null location, so listeners drop the old
			// point while the reverse lookup runs.
			ClearForm();
			loadingCircle1.Visible = true;
			PointToAddressTask item = new PointToAddressTask(iReverseGeocoder, lat, lon);
			threadPool.QueueUserWorkItem(item, OnPointToAddressResolved);
		}

		private void ReCreateDistanceRows(Location location)
		{
			UIHandler.Instance.Invoke(new MethodInvoker(() =>
			{
				// Rows are rebuilt from the full GPS status list, keeping only subscribers the
				// visibility manager reports as visible, then sorted by distance.
				tableModel.Rows.Clear();
				foreach (SubscriberGPSStatusEventArgs arg in gpsStatusManager.GetAllGPSStatus())
				{
					if (visibilityManager.IsVisible(arg.User))
					{
						SubscriberDistanceRow item = new SubscriberDistanceRow(location, distanceConverter, arg.User, arg.Lat, arg.Lon);
						tableModel.Rows.Add(item);
					}
				}
				table1.Sort(1, SortOrder.Ascending, true);
			}));
		}

		private void RaiseEvent()
		{
			if (InvokeRequired)
			{
				// Re-enters itself through UIHandler so that handlers run after the InvokeRequired
				// check passes.
				UIHandler.Instance.Invoke(new MethodInvoker(RaiseEvent));
			}
			else
			{
				Console.WriteLine("OnAddressLocationChange");
				if (OnAddressLocationChange != null)
				{
					OnAddressLocationChange();
				}
			}
		}

		private void HandleKeyEvent(KeyEventArgs args)
		{
            // Only the Return key triggers a lookup. Other keys are ignored.
            if (args.KeyCode != Keys.Return) return;
            FindLocationForAddress();
		}

		private void streetTxt_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyEvent(e);
		}

		private void stateTxt_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyEvent(e);
		}

		private void cityTxt_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyEvent(e);
		}

		private void zipTxt_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyEvent(e);
		}

		private void AddressLookupForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Clearing on close raises the event with a null location, so listeners stop showing
			// this form's address.
			ClearForm();
		}

		private void ClearUI()
		{
			cityTxt.Text = "";
			stateTxt.Text = "";
			streetTxt.Text = "";
			zipTxt.Text = "";
			tableModel.Rows.Clear();
			streetTxt.Focus();
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			// Clears only the fields and rows. AddressLocation is kept and no event is raised.
			ClearUI();
		}

		private void table1_Resize(object sender, EventArgs e)
		{
			// Takes 30 pixels off the width for the scrollbar and borders and splits the rest
			// evenly. At 470 wide, each column gets (470 − 30) / 2 = 220.
			int num = 30;
			int num2 = table1.Width - num;
			table1.ColumnModel.Columns[0].Width = num2 / 2;
			table1.ColumnModel.Columns[1].Width = num2 / 2;
		}

		private void table1_SelectionChanged(object sender, SelectionEventArgs e)
		{
			RaiseEvent();
		}

		private IContainer components;

		private KryptonPanel kryptonPanel1;

		private TableLayoutPanel tableLayoutPanel1;

		private KryptonLabel kryptonLabel1;

		private KryptonLabel kryptonLabel2;

		private Table table1;

		private TableModel tableModel;

		private KryptonButton findAddressBtn;

		private KryptonTextBox streetTxt;

		private KryptonLabel kryptonLabel4;

		private KryptonTextBox zipTxt;

		private KryptonTextBox cityTxt;

		private KryptonLabel kryptonLabel3;

		private KryptonTextBox stateTxt;

		private ColumnModel columnModel;

		private TextColumn textColumn1;

		private TextColumn textColumn2;

		private KryptonButton btnClear;

		private LoadingCircle loadingCircle1;

		private Label label1;

		private ComboBox cmbCountry;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DataSourceColumnBinder dataSourceColumnBinder1 = new DataSourceColumnBinder();
			DragDropRenderer dragDropRenderer1 = new DragDropRenderer();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AddressLookupForm));
			kryptonPanel1 = new KryptonPanel();
			loadingCircle1 = new LoadingCircle();
			btnClear = new KryptonButton();
			table1 = new Table();
			columnModel = new ColumnModel();
			textColumn1 = new TextColumn();
			textColumn2 = new TextColumn();
			tableModel = new TableModel();
			tableLayoutPanel1 = new TableLayoutPanel();
			kryptonLabel1 = new KryptonLabel();
			streetTxt = new KryptonTextBox();
			kryptonLabel4 = new KryptonLabel();
			findAddressBtn = new KryptonButton();
			zipTxt = new KryptonTextBox();
			kryptonLabel2 = new KryptonLabel();
			cityTxt = new KryptonTextBox();
			kryptonLabel3 = new KryptonLabel();
			stateTxt = new KryptonTextBox();
			label1 = new Label();
			cmbCountry = new ComboBox();
			((ISupportInitialize)kryptonPanel1).BeginInit();
			kryptonPanel1.SuspendLayout();
			((ISupportInitialize)table1).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			kryptonPanel1.Controls.Add(loadingCircle1);
			kryptonPanel1.Controls.Add(btnClear);
			kryptonPanel1.Controls.Add(table1);
			kryptonPanel1.Controls.Add(tableLayoutPanel1);
			kryptonPanel1.Dock = DockStyle.Fill;
			kryptonPanel1.Location = new Point(0, 0);
			kryptonPanel1.Name = "kryptonPanel1";
			kryptonPanel1.Size = new Size(494, 331);
			kryptonPanel1.TabIndex = 0;
			loadingCircle1.Active = true;
			loadingCircle1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			loadingCircle1.BackColor = Color.Transparent;
			loadingCircle1.Color = Color.DarkGray;
			loadingCircle1.InnerCircleRadius = 8;
			loadingCircle1.Location = new Point(430, 97);
			loadingCircle1.Name = "loadingCircle1";
			loadingCircle1.NumberSpoke = 24;
			loadingCircle1.OuterCircleRadius = 9;
			loadingCircle1.RotationSpeed = 20;
			loadingCircle1.Size = new Size(48, 43);
			loadingCircle1.SpokeThickness = 4;
			loadingCircle1.StylePreset = LoadingCircle.StylePresets.IE7;
			loadingCircle1.TabIndex = 6;
			loadingCircle1.Visible = false;
			btnClear.Location = new Point(12, 99);
			btnClear.Name = "btnClear";
			btnClear.OverrideDefault.Content.Image.Transparency = -1f;
			btnClear.OverrideFocus.Content.Image.Transparency = -1f;
			btnClear.Size = new Size(88, 39);
			btnClear.StateCommon.Content.Image.Transparency = -1f;
			btnClear.StateDisabled.Content.Image.Transparency = -1f;
			btnClear.StateNormal.Content.Image.Transparency = -1f;
			btnClear.StatePressed.Content.Image.Transparency = -1f;
			btnClear.StateTracking.Content.Image.Transparency = -1f;
			btnClear.TabIndex = 6;
			btnClear.Values.Text = "Clear";
			btnClear.Click += new EventHandler(btnClear_Click);
			table1.AlternatingRowColor = Color.WhiteSmoke;
			table1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			table1.AutoCalculateRowHeights = true;
			table1.BorderColor = Color.Black;
			table1.ColumnModel = columnModel;
			table1.DataMember = null;
			table1.DataSourceColumnBinder = dataSourceColumnBinder1;
			dragDropRenderer1.ForeColor = Color.Red;
			table1.DragDropRenderer = dragDropRenderer1;
			table1.ExternalDropRemovesRows = false;
			table1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			table1.FullRowSelect = true;
			table1.GridLinesContrainedToData = false;
			table1.HeaderFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			table1.Location = new Point(12, 144);
			table1.Name = "table1";
			table1.NoItemsText = "";
			table1.ShowHScroll = true;
			table1.ShowSelectionRectangle = false;
			table1.Size = new Size(470, 175);
			table1.SortedColumnBackColor = Color.Transparent;
			table1.TabIndex = 7;
			table1.TableModel = tableModel;
			table1.TabStop = false;
			table1.Text = "table1";
			table1.UnfocusedBorderColor = Color.Black;
			table1.UnfocusedSelectionBackColor = SystemColors.Highlight;
			table1.UnfocusedSelectionForeColor = SystemColors.HighlightText;
			table1.SelectionChanged += new SelectionEventHandler(table1_SelectionChanged);
			table1.Resize += new EventHandler(table1_Resize);
			columnModel.Columns.AddRange(new Column[] { textColumn1, textColumn2 });
			textColumn1.Editable = false;
			textColumn1.IsTextTrimmed = false;
			textColumn1.Resizable = false;
			textColumn1.Sortable = false;
			textColumn1.Text = "Subscriber";
			textColumn1.Width = 200;
			textColumn2.Editable = false;
			textColumn2.IsTextTrimmed = false;
			textColumn2.Resizable = false;
			textColumn2.Sortable = false;
			textColumn2.Text = "Distance From Address";
			textColumn2.Width = 200;
			tableModel.RowHeight = 30;
			tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel1.BackColor = Color.Transparent;
			tableLayoutPanel1.ColumnCount = 5;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 70f));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 59.61123f));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 70f));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 40.38877f));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 103f));
			tableLayoutPanel1.Controls.Add(kryptonLabel1, 0, 0);
			tableLayoutPanel1.Controls.Add(streetTxt, 1, 0);
			tableLayoutPanel1.Controls.Add(kryptonLabel4, 2, 1);
			tableLayoutPanel1.Controls.Add(findAddressBtn, 4, 0);
			tableLayoutPanel1.Controls.Add(zipTxt, 3, 1);
			tableLayoutPanel1.Controls.Add(kryptonLabel2, 0, 1);
			tableLayoutPanel1.Controls.Add(cityTxt, 1, 1);
			tableLayoutPanel1.Controls.Add(kryptonLabel3, 2, 0);
			tableLayoutPanel1.Controls.Add(stateTxt, 3, 0);
			tableLayoutPanel1.Controls.Add(label1, 0, 2);
			tableLayoutPanel1.Controls.Add(cmbCountry, 1, 2);
			tableLayoutPanel1.Location = new Point(12, 12);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 33.33333f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 33.33333f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 33.33333f));
			tableLayoutPanel1.Size = new Size(470, 79);
			tableLayoutPanel1.TabIndex = 0;
			kryptonLabel1.Anchor = AnchorStyles.Right;
			kryptonLabel1.Location = new Point(24, 3);
			kryptonLabel1.Name = "kryptonLabel1";
			kryptonLabel1.Size = new Size(43, 20);
			kryptonLabel1.StateCommon.Image.Transparency = -1f;
			kryptonLabel1.StateDisabled.Image.Transparency = -1f;
			kryptonLabel1.StateNormal.Image.Transparency = -1f;
			kryptonLabel1.TabIndex = 0;
			kryptonLabel1.Values.Text = "Street";
			streetTxt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			streetTxt.CueBannerText = "";
			streetTxt.Location = new Point(73, 3);
			streetTxt.Name = "streetTxt";
			streetTxt.Size = new Size(129, 20);
			streetTxt.TabIndex = 1;
			streetTxt.KeyUp += new KeyEventHandler(streetTxt_KeyUp);
			kryptonLabel4.Anchor = AnchorStyles.Right;
			kryptonLabel4.Location = new Point(218, 29);
			kryptonLabel4.Name = "kryptonLabel4";
			kryptonLabel4.Size = new Size(54, 20);
			kryptonLabel4.StateCommon.Image.Transparency = -1f;
			kryptonLabel4.StateDisabled.Image.Transparency = -1f;
			kryptonLabel4.StateNormal.Image.Transparency = -1f;
			kryptonLabel4.TabIndex = 0;
			kryptonLabel4.Values.Text = "Zipcode";
			findAddressBtn.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
			findAddressBtn.Dock = DockStyle.Fill;
			findAddressBtn.Location = new Point(369, 3);
			findAddressBtn.Name = "findAddressBtn";
			findAddressBtn.OverrideDefault.Content.Image.Transparency = -1f;
			findAddressBtn.OverrideFocus.Content.Image.Transparency = -1f;
			tableLayoutPanel1.SetRowSpan(findAddressBtn, 3);
			findAddressBtn.Size = new Size(98, 73);
			findAddressBtn.StateCommon.Content.Image.Transparency = -1f;
			findAddressBtn.StateDisabled.Content.Image.Transparency = -1f;
			findAddressBtn.StateNormal.Content.Image.Transparency = -1f;
			findAddressBtn.StatePressed.Content.Image.Transparency = -1f;
			findAddressBtn.StateTracking.Content.Image.Transparency = -1f;
			findAddressBtn.TabIndex = 5;
			findAddressBtn.Values.Image = (Image)resources.GetObject("findAddressBtn.Values.Image");
			findAddressBtn.Values.Text = "";
			findAddressBtn.Click += new EventHandler(findAddressBtn_Click);
			zipTxt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			zipTxt.CueBannerText = "";
			zipTxt.Location = new Point(278, 29);
			zipTxt.Name = "zipTxt";
			zipTxt.Size = new Size(85, 20);
			zipTxt.TabIndex = 4;
			zipTxt.KeyUp += new KeyEventHandler(zipTxt_KeyUp);
			kryptonLabel2.Anchor = AnchorStyles.Right;
			kryptonLabel2.Location = new Point(36, 29);
			kryptonLabel2.Name = "kryptonLabel2";
			kryptonLabel2.Size = new Size(31, 20);
			kryptonLabel2.StateCommon.Image.Transparency = -1f;
			kryptonLabel2.StateDisabled.Image.Transparency = -1f;
			kryptonLabel2.StateNormal.Image.Transparency = -1f;
			kryptonLabel2.TabIndex = 0;
			kryptonLabel2.Values.Text = "City";
			cityTxt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			cityTxt.CueBannerText = "";
			cityTxt.Location = new Point(73, 29);
			cityTxt.Name = "cityTxt";
			cityTxt.Size = new Size(129, 20);
			cityTxt.TabIndex = 2;
			cityTxt.KeyUp += new KeyEventHandler(cityTxt_KeyUp);
			kryptonLabel3.Anchor = AnchorStyles.Right;
			kryptonLabel3.Location = new Point(234, 3);
			kryptonLabel3.Name = "kryptonLabel3";
			kryptonLabel3.Size = new Size(38, 20);
			kryptonLabel3.StateCommon.Image.Transparency = -1f;
			kryptonLabel3.StateDisabled.Image.Transparency = -1f;
			kryptonLabel3.StateNormal.Image.Transparency = -1f;
			kryptonLabel3.TabIndex = 0;
			kryptonLabel3.Values.Text = "State";
			stateTxt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			stateTxt.CueBannerText = "";
			stateTxt.Location = new Point(278, 3);
			stateTxt.Name = "stateTxt";
			stateTxt.Size = new Size(85, 20);
			stateTxt.TabIndex = 3;
			stateTxt.KeyUp += new KeyEventHandler(stateTxt_KeyUp);
			label1.Location = new Point(3, 52);
			label1.Name = "label1";
			label1.Size = new Size(64, 23);
			label1.TabIndex = 6;
			label1.Text = "Country";
			label1.TextAlign = ContentAlignment.MiddleRight;
			cmbCountry.Dock = DockStyle.Fill;
			cmbCountry.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbCountry.FormattingEnabled = true;
			cmbCountry.Location = new Point(73, 55);
			cmbCountry.Name = "cmbCountry";
			cmbCountry.Size = new Size(129, 21);
			cmbCountry.TabIndex = 7;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(494, 331);
			Controls.Add(kryptonPanel1);
			MinimumSize = new Size(449, 315);
			Name = "AddressLookupForm";
			Text = "Address Lookup";
			FormClosing += new FormClosingEventHandler(AddressLookupForm_FormClosing);
			((ISupportInitialize)kryptonPanel1).EndInit();
			kryptonPanel1.ResumeLayout(false);
			((ISupportInitialize)table1).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// Task item that reverse-geocodes one coordinate pair on the pool thread and exposes the
		/// result as Address for OnPointToAddressResolved.
		/// </summary>
		private class PointToAddressTask : ITaskItem
		{
			private readonly IReverseGeocoder geocoder;

			private readonly double lat;

			private readonly double lon;

			public Address Address { get; private set; }

			public PointToAddressTask(IReverseGeocoder geocoder, double lat, double lon)
			{
				if (geocoder == null)
				{
					throw new ArgumentNullException("Geocoder cannot be null");
				}
				this.geocoder = geocoder;
				this.lat = lat;
				this.lon = lon;
			}

			/// <summary>
			/// Cancel does nothing, so a queued lookup still runs to completion.
			/// </summary>
			public void Cancel()
			{
			}

			public void AsyncProcessTask()
			{
				try
				{
					// Asks the geocoder for a precise match at the given coordinates.
					Address address = geocoder.LocationToAddress(GeocodeAccuracyHint.Precise, new Location(lat, lon));
					Address = address;
				}
				catch (GeocodingException)
				{
					Address = null;
				}
			}
		}

		private class AddressToPointTask : ITaskItem
		{
			private readonly IReverseGeocoder geocoder;

			private readonly string Street;

			private readonly string City;

			private readonly string Zipcode;

			private readonly string State;

			private readonly string Country;

			public AddressToPointTask(IReverseGeocoder geocoder, string street, string city, string zipcode, string state, string country)
			{
				if (geocoder == null)
				{
					throw new ArgumentNullException("Geocoder cannot be null");
				}
				this.geocoder = geocoder;
				// Null inputs become empty strings, so the Address built in FindAddress never
				// carries null parts.
				Street = (street ?? "");
				State = (state ?? "");
				City = (city ?? "");
				Zipcode = (zipcode ?? "");
				Country = (country ?? "");
			}

			public void AsyncProcessTask()
			{
				FindAddress();
			}

			public void Cancel()
			{
			}

			public void FindAddress()
			{
				var address = new Address
				{
				    Street = Street,
				    City = City,
				    State = State,
				    PostalCode = Zipcode,
				    Country = Country
				};
				// The geocoder sets this through ref when it altered the address to find a match.
				// The caller then rewrites the form's fields from the *_Change properties.
				bool addressCorrected = false;
				Address address2 = geocoder.AddressToLocation(address, ref addressCorrected);
				// Location is taken from the returned address whether or not it was corrected.
				// Exceptions from AddressToLocation are not caught here, unlike in
				// PointToAddressTask.
				Location = new Location(address2.Latitude, address2.Longitude);
				Address_Has_Changed = addressCorrected;
				if (addressCorrected)
				{
					Street_Change = address2.Street;
					City_Change = address2.City;
					State_Change = address2.State;
					Zipcode_Change = address2.PostalCode;
				}
			}

            public Location Location { get; private set; }

			public bool Address_Has_Changed { get; private set; }

			public string Street_Change { get; private set; }

			public string City_Change { get; private set; }

            public string Zipcode_Change { get; private set; }

			public string State_Change { get; private set; }
		}

		private enum CountryEnum
		{
			US,
			Canada
		}

		/// <summary>
		/// Combo entry pairing a display name with a CountryEnum. ToString supplies the text the
		/// ComboBox shows.
		/// </summary>
		private class CountryItem
		{
            public string Name { get; private set; }

            public CountryEnum Country { get; private set; }

			public CountryItem(string name, CountryEnum country)
			{
				Name = name;
				Country = country;
			}

			public override string ToString()
			{
				return Name;
			}
		}
    }
}
