using ComponentFactory.Krypton.Toolkit;
using CustomScrollTest;
using DatabaseViewer.Properties;
using Selravel.GUI;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SelvoRix;
using XPTable.EditingControls;

namespace DatabaseViewer
{
	public partial class DatabaseViewerForm: Form
	{
		private IContainer components = null;
		private KryptonManager kryptonManager1;
		private KryptonContextMenuItems kryptonContextMenuItems1;
		private KryptonContextMenuItems kryptonContextMenuItems2;
		private KryptonContextMenuItem kryptonContextMenuItem2;
		private KryptonContextMenuItem kryptonContextMenuItem3;
		private KryptonContextMenuItem kryptonContextMenuItem4;
		private KryptonContextMenuItems kryptonContextMenuItems3;
		private KryptonContextMenuItem kryptonContextMenuItem5;
		private KryptonContextMenuItem kryptonContextMenuItem6;
		private KryptonContextMenuItem kryptonContextMenuItem7;
		private KryptonContextMenuItems kryptonContextMenuItems4;
		private KryptonContextMenuHeading kryptonContextMenuHeading1;
		private KryptonContextMenuHeading kryptonContextMenuHeading2;
		private KryptonContextMenuColorColumns kryptonContextMenuColorColumns1;
		private KryptonContextMenuColorColumns kryptonContextMenuColorColumns2;
		private KryptonContextMenuItems kryptonContextMenuItems5;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbon kryptonRibbon1;
		private KryptonContextMenuItem itmOpen;
		private KryptonContextMenuItem itmExit;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab kryptonRibbonTab1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroup1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnTimeIntervalSelector;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines3;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLabel kryptonRibbonGroupLabel1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLabel kryptonRibbonGroupLabel2;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker dateTimeStartDate;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker dateTimeEndDate;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines2;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker dateTimeStartTime;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker dateTimeEndTime;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroup2;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple4;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupRadioButton radAtLeastOneMatch;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupRadioButton radAllMustMatch;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple6;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroup5;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple7;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnAudio;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnEmergency;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnAlert;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple8;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnGPS;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnText;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple2;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnSelectAll;
		private KryptonTextBox txtSearch;
		private KryptonButton btnPrev;
		private KryptonButton btnNext;
		private KryptonButton btnSearch;
		private KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton14;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton9;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple3;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnNotesOnly;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator2;
		private KryptonContextMenu cmbTimeInterval;
		private KryptonContextMenuItems kryptonContextMenuItems6;
		private KryptonContextMenuItem kryptonContextMenuItem1;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator3;
		private KryptonContextMenuItem itmExport;
		private KryptonContextMenuSeparator separator1;
		private KryptonContextMenuItems kryptonContextMenuItems7;
		private KryptonContextMenuItem kryptonContextMenuItem8;
		private KryptonLabel lblRecordsSearched;
		private System.Windows.Forms.Timer timerSearch;
		private KryptonPanel panelSearchInfo;
		private KryptonLabel kryptonLabel3;
		private LoadingCircle loadingCircle2;
		private KryptonLabel lblSearchInactive;
		private LoadingCircle loadingIcon;
		private KryptonContextMenuItems kryptonContextMenuItems8;
		private KryptonContextMenuItem itmExportCSV;
		private CustomScroller pagePanel;
		private KryptonSplitContainer splitContainer;
		private HistoryEventListControl lstDatabaseView;
		private KryptonTextBox txtTextMsg;
		private ComponentFactory.Krypton.Ribbon.ButtonSpecAppMenu btnAbout;
		private GPSDisplay.FullGPSControl map;
		private SelvoRix.AudioFilePlayer audioPlayer;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnGeoFence;
		private ContextMenuStrip menuAddNote;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseViewerForm));
			this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
			this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuItems2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuItem2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItem3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItem4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItems3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuItem5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItem6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItem7 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItems4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
			this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
			this.kryptonContextMenuColorColumns1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns();
			this.kryptonContextMenuColorColumns2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns();
			this.kryptonContextMenuItems5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.itmOpen = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.itmExport = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItems8 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.itmExportCSV = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.separator1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
			this.itmExit = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.cmbTimeInterval = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
			this.txtSearch = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.btnPrev = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnSearch = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.splitContainer = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
			this.audioPlayer = new SelvoRix.AudioFilePlayer();
			this.txtTextMsg = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.map = new GPSDisplay.FullGPSControl();
			this.loadingCircle2 = new Selravel.GUI.LoadingCircle();
			this.lblSearchInactive = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.loadingIcon = new Selravel.GUI.LoadingCircle();
			this.panelSearchInfo = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.lblRecordsSearched = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonContextMenuItems6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.kryptonContextMenuItems7 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
			this.kryptonContextMenuItem8 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
			this.timerSearch = new System.Windows.Forms.Timer(this.components);
			this.kryptonRibbon1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbon();
			this.btnAbout = new ComponentFactory.Krypton.Ribbon.ButtonSpecAppMenu();
			this.kryptonRibbonTab1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
			this.kryptonRibbonGroup1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
			this.kryptonRibbonGroupTriple1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.btnTimeIntervalSelector = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.menuAddNote = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.kryptonRibbonGroupSeparator3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator();
			this.kryptonRibbonGroupLines3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
			this.kryptonRibbonGroupLabel1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLabel();
			this.kryptonRibbonGroupLabel2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLabel();
			this.kryptonRibbonGroupLines1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
			this.dateTimeStartDate = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker();
			this.dateTimeEndDate = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker();
			this.kryptonRibbonGroupLines2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
			this.dateTimeStartTime = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker();
			this.dateTimeEndTime = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupDateTimePicker();
			this.kryptonRibbonGroup2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
			this.kryptonRibbonGroupTriple4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.radAtLeastOneMatch = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupRadioButton();
			this.radAllMustMatch = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupRadioButton();
			this.kryptonRibbonGroupTriple6 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.kryptonRibbonGroup5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
			this.kryptonRibbonGroupTriple3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.btnNotesOnly = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.kryptonRibbonGroupSeparator1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator();
			this.kryptonRibbonGroupTriple7 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.btnAudio = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.btnEmergency = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.btnAlert = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.kryptonRibbonGroupTriple8 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.btnGPS = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.btnText = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.btnGeoFence = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.kryptonRibbonGroupSeparator2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupSeparator();
			this.kryptonRibbonGroupTriple2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
			this.btnSelectAll = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.kryptonRibbonGroupButton14 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.kryptonRibbonGroupButton9 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
			this.lstDatabaseView = new DatabaseViewer.HistoryEventListControl();
			this.pagePanel = new CustomScrollTest.CustomScroller();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelSearchInfo)).BeginInit();
			this.panelSearchInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonRibbon1)).BeginInit();
			this.SuspendLayout();
			// 
			// kryptonContextMenuItems2
			// 
			this.kryptonContextMenuItems2.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem2,
            this.kryptonContextMenuItem3,
            this.kryptonContextMenuItem4});
			// 
			// kryptonContextMenuItem2
			// 
			this.kryptonContextMenuItem2.Text = "Menu Item";
			// 
			// kryptonContextMenuItem3
			// 
			this.kryptonContextMenuItem3.Text = "Menu Item";
			// 
			// kryptonContextMenuItem4
			// 
			this.kryptonContextMenuItem4.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems3});
			this.kryptonContextMenuItem4.Text = "Menu Item";
			// 
			// kryptonContextMenuItems3
			// 
			this.kryptonContextMenuItems3.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem5,
            this.kryptonContextMenuItem6,
            this.kryptonContextMenuItem7});
			// 
			// kryptonContextMenuItem5
			// 
			this.kryptonContextMenuItem5.Text = "Menu Item";
			// 
			// kryptonContextMenuItem6
			// 
			this.kryptonContextMenuItem6.Text = "Menu Item";
			// 
			// kryptonContextMenuItem7
			// 
			this.kryptonContextMenuItem7.Text = "Menu Item";
			// 
			// kryptonContextMenuHeading1
			// 
			this.kryptonContextMenuHeading1.ExtraText = "";
			// 
			// kryptonContextMenuHeading2
			// 
			this.kryptonContextMenuHeading2.ExtraText = "";
			// 
			// itmOpen
			// 
			this.itmOpen.Image = global::DatabaseViewer.Properties.Resources.open;
			this.itmOpen.ShortcutKeyDisplayString = "Cntrl+O";
			this.itmOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.itmOpen.Text = "Open";
            // 
            // itmExport
            // 
            this.itmExport.Image = global::DatabaseViewer.Properties.Resources.export;
			this.itmExport.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems8});
			this.itmExport.Text = "Export...";
			// 
			// kryptonContextMenuItems8
			// 
			this.kryptonContextMenuItems8.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.itmExportCSV});
			// 
			// itmExportCSV
			// 
			this.itmExportCSV.Image = global::DatabaseViewer.Properties.Resources.export;
			this.itmExportCSV.Text = "Export...";
			// 
			// itmExit
			// 
			this.itmExit.Image = global::DatabaseViewer.Properties.Resources.exit;
			this.itmExit.Text = "Exit";
			// 
			// txtSearch
			// 
			this.txtSearch.AlwaysActive = false;
			this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSearch.Location = new System.Drawing.Point(54, 6);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(723, 24);
			this.txtSearch.StateActive.Border.Color1 = System.Drawing.Color.Gray;
			this.txtSearch.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)(((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | (ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.txtSearch.StateCommon.Border.Color1 = System.Drawing.Color.Gainsboro;
			this.txtSearch.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)(((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | (ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.txtSearch.StateCommon.Border.Rounding = 5;
			this.txtSearch.TabIndex = 29;
			this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
			this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
			// 
			// btnPrev
			// 
			this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnPrev.Location = new System.Drawing.Point(12, 452);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(93, 30);
			this.btnPrev.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)(((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | (ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.btnPrev.StateCommon.Border.Rounding = 4;
			this.btnPrev.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPrev.TabIndex = 32;
			this.btnPrev.Values.Text = "<<";
			this.btnPrev.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(798, 452);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(93, 30);
			this.btnNext.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)(((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | (ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.btnNext.StateCommon.Border.Rounding = 4;
			this.btnNext.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnNext.TabIndex = 30;
			this.btnNext.Values.Text = ">>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearch.Location = new System.Drawing.Point(783, 5);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(108, 25);
			this.btnSearch.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)(((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | (ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.btnSearch.StateCommon.Border.Rounding = 4;
			this.btnSearch.TabIndex = 31;
			this.btnSearch.Values.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.splitContainer);
			this.kryptonPanel1.Controls.Add(this.pagePanel);
			this.kryptonPanel1.Controls.Add(this.btnPrev);
			this.kryptonPanel1.Controls.Add(this.loadingCircle2);
			this.kryptonPanel1.Controls.Add(this.txtSearch);
			this.kryptonPanel1.Controls.Add(this.btnSearch);
			this.kryptonPanel1.Controls.Add(this.btnNext);
			this.kryptonPanel1.Controls.Add(this.lblSearchInactive);
			this.kryptonPanel1.Controls.Add(this.loadingIcon);
			this.kryptonPanel1.Controls.Add(this.panelSearchInfo);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 115);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(903, 494);
			this.kryptonPanel1.TabIndex = 34;
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.Cursor = System.Windows.Forms.Cursors.Default;
			this.splitContainer.Location = new System.Drawing.Point(12, 88);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.lstDatabaseView);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.audioPlayer);
			this.splitContainer.Panel2.Controls.Add(this.txtTextMsg);
			this.splitContainer.Panel2.Controls.Add(this.map);
			this.splitContainer.SeparatorStyle = ComponentFactory.Krypton.Toolkit.SeparatorStyle.HighProfile;
			this.splitContainer.Size = new System.Drawing.Size(878, 358);
			this.splitContainer.SplitterDistance = 292;
			this.splitContainer.SplitterWidth = 4;
			this.splitContainer.TabIndex = 45;
            // 
            // audioPlayer
            // 
            this.audioPlayer.BackColor = System.Drawing.Color.Transparent;
            this.audioPlayer.DeviceId = new SlimDX.DirectSound.DeviceInformation();
            this.audioPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.audioPlayer.Location = new System.Drawing.Point(0, 0);
            this.audioPlayer.Name = "audioPlayer";
            this.audioPlayer.Size = new System.Drawing.Size(878, 62);
            this.audioPlayer.TabIndex = 36;
            this.audioPlayer.Volume = 0.8F;
            // 
            // txtTextMsg
            // 
            this.txtTextMsg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtTextMsg.Location = new System.Drawing.Point(0, 0);
			this.txtTextMsg.Multiline = true;
			this.txtTextMsg.Name = "txtTextMsg";
			this.txtTextMsg.ReadOnly = true;
			this.txtTextMsg.Size = new System.Drawing.Size(878, 62);
			this.txtTextMsg.StateDisabled.Content.Color1 = System.Drawing.Color.Black;
			this.txtTextMsg.TabIndex = 1;
			this.txtTextMsg.Text = "test test test";
			// 
			// map
			// 
			this.map.BackColor = System.Drawing.Color.Transparent;
			this.map.Dock = System.Windows.Forms.DockStyle.Fill;
			this.map.Location = new System.Drawing.Point(0, 0);
			this.map.Name = "map";
			this.map.Size = new System.Drawing.Size(878, 62);
			this.map.TabIndex = 35;
			// 
			// loadingCircle2
			// 
			this.loadingCircle2.Active = false;
			this.loadingCircle2.Color = System.Drawing.Color.DarkGray;
			this.loadingCircle2.InnerCircleRadius = 8;
			this.loadingCircle2.Location = new System.Drawing.Point(0, 0);
			this.loadingCircle2.Name = "loadingCircle2";
			this.loadingCircle2.NumberSpoke = 24;
			this.loadingCircle2.OuterCircleRadius = 9;
            this.loadingCircle2.RotationSpeed = 40;
            this.loadingCircle2.Size = new System.Drawing.Size(0, 0);
			this.loadingCircle2.SpokeThickness = 4;
            this.loadingCircle2.StylePreset = LoadingCircle.StylePresets.IE7;
			this.loadingCircle2.TabIndex = 41;
			// 
			// lblSearchInactive
			// 
			this.lblSearchInactive.Location = new System.Drawing.Point(12, 0);
			this.lblSearchInactive.Name = "lblSearchInactive";
			this.lblSearchInactive.Size = new System.Drawing.Size(38, 34);
			this.lblSearchInactive.StateCommon.LongText.Image = global::DatabaseViewer.Properties.Resources.magnifying;
			this.lblSearchInactive.TabIndex = 40;
			this.lblSearchInactive.Values.Image = global::DatabaseViewer.Properties.Resources.magnifying;
			this.lblSearchInactive.Values.Text = "";
			this.lblSearchInactive.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblSearchInactive_MouseClick);
			// 
			// loadingIcon
			// 
			this.loadingIcon.Active = false;
			this.loadingIcon.BackColor = System.Drawing.Color.Transparent;
			this.loadingIcon.Color = System.Drawing.Color.DarkGray;
			this.loadingIcon.InnerCircleRadius = 8;
			this.loadingIcon.Location = new System.Drawing.Point(12, 0);
			this.loadingIcon.Name = "loadingIcon";
			this.loadingIcon.NumberSpoke = 24;
			this.loadingIcon.OuterCircleRadius = 9;
            this.loadingIcon.RotationSpeed = 50;
            this.loadingIcon.Size = new System.Drawing.Size(36, 34);
			this.loadingIcon.SpokeThickness = 4;
            this.loadingIcon.StylePreset = LoadingCircle.StylePresets.IE7;
			this.loadingIcon.TabIndex = 42;
			// 
			// panelSearchInfo
			// 
			this.panelSearchInfo.Controls.Add(this.lblRecordsSearched);
			this.panelSearchInfo.Controls.Add(this.kryptonLabel3);
			this.panelSearchInfo.Location = new System.Drawing.Point(47, 36);
			this.panelSearchInfo.Name = "panelSearchInfo";
			this.panelSearchInfo.Size = new System.Drawing.Size(253, 24);
			this.panelSearchInfo.TabIndex = 38;
			this.panelSearchInfo.Visible = false;
			// 
			// lblRecordsSearched
			// 
			this.lblRecordsSearched.Location = new System.Drawing.Point(90, 0);
			this.lblRecordsSearched.Name = "lblRecordsSearched";
			this.lblRecordsSearched.Size = new System.Drawing.Size(65, 16);
			this.lblRecordsSearched.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRecordsSearched.TabIndex = 37;
			this.lblRecordsSearched.Values.Text = "[BIG NUM]";
			// 
			// kryptonLabel3
			// 
			this.kryptonLabel3.Location = new System.Drawing.Point(3, 0);
			this.kryptonLabel3.Name = "kryptonLabel3";
			this.kryptonLabel3.Size = new System.Drawing.Size(91, 16);
			this.kryptonLabel3.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.kryptonLabel3.TabIndex = 37;
			this.kryptonLabel3.Values.Text = "Records Found:";
			// 
			// kryptonContextMenuItems6
			// 
			this.kryptonContextMenuItems6.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem1});
			// 
			// kryptonContextMenuItem1
			// 
			this.kryptonContextMenuItem1.Text = "Menu Item";
			// 
			// kryptonContextMenuItems7
			// 
			this.kryptonContextMenuItems7.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem8});
			// 
			// kryptonContextMenuItem8
			// 
			this.kryptonContextMenuItem8.Text = "";
			// 
			// timerSearch
			// 
			this.timerSearch.Interval = 250;
			this.timerSearch.Tick += new System.EventHandler(this.timerSearch_Tick);
			// 
			// kryptonRibbon1
			// 
			this.kryptonRibbon1.DisplayTabs = false;
			this.kryptonRibbon1.HideCaptionArea = true;
			this.kryptonRibbon1.HideRibbonSize = new System.Drawing.Size(0, 0);
			this.kryptonRibbon1.InDesignHelperMode = true;
			this.kryptonRibbon1.Name = "kryptonRibbon1";
			this.kryptonRibbon1.QATLocation = ComponentFactory.Krypton.Ribbon.QATLocation.Hidden;
			this.kryptonRibbon1.RibbonAppButton.AppButtonSpecs.AddRange(new ComponentFactory.Krypton.Ribbon.ButtonSpecAppMenu[] {
            this.btnAbout});
			this.kryptonRibbon1.RibbonStrings.RecentDocuments = "Recent Databases";
			this.kryptonRibbon1.RibbonTabs.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab[] {
            this.kryptonRibbonTab1});
			this.kryptonRibbon1.SelectedTab = this.kryptonRibbonTab1;
			this.kryptonRibbon1.ShowMinimizeButton = false;
			this.kryptonRibbon1.Size = new System.Drawing.Size(903, 115);
			this.kryptonRibbon1.TabIndex = 28;
			// 
			// btnAbout
			// 
			this.btnAbout.Text = "About";
			this.btnAbout.UniqueName = "08F789806CEA46B775B402F187706431";
			// 
			// kryptonRibbonTab1
			// 
			this.kryptonRibbonTab1.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
            this.kryptonRibbonGroup1,
            this.kryptonRibbonGroup2,
            this.kryptonRibbonGroup5});
			this.kryptonRibbonTab1.Text = " ";
			// 
			// kryptonRibbonGroup1
			// 
			this.kryptonRibbonGroup1.AllowCollapsed = false;
			this.kryptonRibbonGroup1.DialogBoxLauncher = false;
			this.kryptonRibbonGroup1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple1,
            this.kryptonRibbonGroupSeparator3,
            this.kryptonRibbonGroupLines3,
            this.kryptonRibbonGroupLines1,
            this.kryptonRibbonGroupLines2});
			this.kryptonRibbonGroup1.ShowTitle = false;
			this.kryptonRibbonGroup1.TextLine1 = "Time Selection";
			// 
			// kryptonRibbonGroupTriple1
			// 
			this.kryptonRibbonGroupTriple1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.btnTimeIntervalSelector});
			this.kryptonRibbonGroupTriple1.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
			// 
			// btnTimeIntervalSelector
			// 
			this.btnTimeIntervalSelector.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
			this.btnTimeIntervalSelector.ContextMenuStrip = this.menuAddNote;
			this.btnTimeIntervalSelector.ImageLarge = global::DatabaseViewer.Properties.Resources.btnTimeIntervalSelector;
			this.btnTimeIntervalSelector.ImageSmall = global::DatabaseViewer.Properties.Resources.btnSmallTimeIntervalSelector;
			this.btnTimeIntervalSelector.MinWidth = 90;
			this.btnTimeIntervalSelector.TextLine1 = "Today";
			this.btnTimeIntervalSelector.ToolTipBody = "Quick selection for time intervals.";
			// 
			// menuAddNote
			// 
			this.menuAddNote.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.menuAddNote.Name = "menuAddNote";
			this.menuAddNote.Size = new System.Drawing.Size(61, 4);
			// 
			// kryptonRibbonGroupLines3
			// 
			this.kryptonRibbonGroupLines3.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupLabel1,
            this.kryptonRibbonGroupLabel2});
			// 
			// kryptonRibbonGroupLabel1
			// 
			this.kryptonRibbonGroupLabel1.TextLine1 = "Start Time";
			// 
			// kryptonRibbonGroupLabel2
			// 
			this.kryptonRibbonGroupLabel2.TextLine1 = "End Time";
			// 
			// kryptonRibbonGroupLines1
			// 
			this.kryptonRibbonGroupLines1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.dateTimeStartDate,
            this.dateTimeEndDate});
			// 
			// dateTimeStartDate
			// 
			this.dateTimeStartDate.CalendarTodayDate = new System.DateTime(2011, 9, 29, 0, 0, 0, 0);
			this.dateTimeStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimeStartDate.MaximumSize = new System.Drawing.Size(40, 0);
			this.dateTimeStartDate.MinimumSize = new System.Drawing.Size(100, 0);
			// 
			// dateTimeEndDate
			// 
			this.dateTimeEndDate.CalendarTodayDate = new System.DateTime(2011, 9, 29, 0, 0, 0, 0);
			this.dateTimeEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimeEndDate.MaximumSize = new System.Drawing.Size(100, 0);
			this.dateTimeEndDate.MinimumSize = new System.Drawing.Size(100, 0);
			// 
			// kryptonRibbonGroupLines2
			// 
			this.kryptonRibbonGroupLines2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.dateTimeStartTime,
            this.dateTimeEndTime});
			// 
			// dateTimeStartTime
			// 
			this.dateTimeStartTime.CalendarTodayDate = new System.DateTime(2011, 9, 29, 0, 0, 0, 0);
			this.dateTimeStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimeStartTime.MaximumSize = new System.Drawing.Size(100, 0);
			this.dateTimeStartTime.MinimumSize = new System.Drawing.Size(100, 0);
			this.dateTimeStartTime.ShowUpDown = true;
			// 
			// dateTimeEndTime
			// 
			this.dateTimeEndTime.CalendarTodayDate = new System.DateTime(2011, 9, 29, 0, 0, 0, 0);
			this.dateTimeEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimeEndTime.MaximumSize = new System.Drawing.Size(100, 0);
			this.dateTimeEndTime.MinimumSize = new System.Drawing.Size(100, 0);
			this.dateTimeEndTime.ShowUpDown = true;
			// 
			// kryptonRibbonGroup2
			// 
			this.kryptonRibbonGroup2.AllowCollapsed = false;
			this.kryptonRibbonGroup2.DialogBoxLauncher = false;
			this.kryptonRibbonGroup2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple4,
            this.kryptonRibbonGroupTriple6});
			this.kryptonRibbonGroup2.ShowTitle = false;
			this.kryptonRibbonGroup2.TextLine1 = "Options";
			// 
			// kryptonRibbonGroupTriple4
			// 
			this.kryptonRibbonGroupTriple4.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.radAtLeastOneMatch,
            this.radAllMustMatch});
			this.kryptonRibbonGroupTriple4.MaximumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Medium;
			this.kryptonRibbonGroupTriple4.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Medium;
			// 
			// radAtLeastOneMatch
			// 
			this.radAtLeastOneMatch.Checked = true;
			this.radAtLeastOneMatch.TextLine1 = "Any Terms";
			this.radAtLeastOneMatch.ToolTipTitle = "Records matching at least one term are displayed.";
			// 
			// radAllMustMatch
			// 
			this.radAllMustMatch.TextLine1 = "All Terms";
			this.radAllMustMatch.ToolTipTitle = "Records with data matching all terms are displayed.";
			// 
			// kryptonRibbonGroup5
			// 
			this.kryptonRibbonGroup5.AllowCollapsed = false;
			this.kryptonRibbonGroup5.DialogBoxLauncher = false;
			this.kryptonRibbonGroup5.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple3,
            this.kryptonRibbonGroupSeparator1,
            this.kryptonRibbonGroupTriple7,
            this.kryptonRibbonGroupTriple8,
            this.kryptonRibbonGroupSeparator2,
            this.kryptonRibbonGroupTriple2});
			this.kryptonRibbonGroup5.ShowTitle = false;
			this.kryptonRibbonGroup5.TextLine1 = "Events";
			// 
			// kryptonRibbonGroupTriple3
			// 
			this.kryptonRibbonGroupTriple3.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.btnNotesOnly});
			this.kryptonRibbonGroupTriple3.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
			// 
			// btnNotesOnly
			// 
			this.btnNotesOnly.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnNotesOnly.ImageLarge = global::DatabaseViewer.Properties.Resources.btnNotesOnly;
			this.btnNotesOnly.MinWidth = 0;
			this.btnNotesOnly.TextLine1 = "Notes Only";
			// 
			// kryptonRibbonGroupTriple7
			// 
			this.kryptonRibbonGroupTriple7.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.btnAudio,
            this.btnEmergency,
            this.btnAlert});
			this.kryptonRibbonGroupTriple7.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
			// 
			// btnAudio
			// 
			this.btnAudio.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnAudio.Checked = true;
			this.btnAudio.ImageLarge = global::DatabaseViewer.Properties.Resources.sound;
			this.btnAudio.MinWidth = 0;
			this.btnAudio.TextLine1 = "Audio";
			// 
			// btnEmergency
			// 
			this.btnEmergency.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnEmergency.Checked = true;
			this.btnEmergency.ImageLarge = global::DatabaseViewer.Properties.Resources.emerg2;
			this.btnEmergency.MinWidth = 0;
			this.btnEmergency.TextLine1 = "Emergency";
			// 
			// btnAlert
			// 
			this.btnAlert.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnAlert.Checked = true;
			this.btnAlert.ImageLarge = global::DatabaseViewer.Properties.Resources.btnAlert;
			this.btnAlert.MinWidth = 0;
			this.btnAlert.TextLine1 = "Alert";
			// 
			// kryptonRibbonGroupTriple8
			// 
			this.kryptonRibbonGroupTriple8.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.btnGPS,
            this.btnText,
            this.btnGeoFence});
            this.kryptonRibbonGroupTriple8.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
			// 
			// btnGPS
			// 
			this.btnGPS.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnGPS.Checked = true;
			this.btnGPS.ImageLarge = global::DatabaseViewer.Properties.Resources.btnGPS;
			this.btnGPS.MinWidth = 0;
			this.btnGPS.TextLine1 = "GPS";
			// 
			// btnText
			// 
			this.btnText.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnText.Checked = true;
			this.btnText.ImageLarge = global::DatabaseViewer.Properties.Resources.text_msg;
			this.btnText.ImageSmall = null;
			this.btnText.MinWidth = 0;
			this.btnText.TextLine1 = "Text";
			// 
			// btnGeoFence
			// 
			this.btnGeoFence.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.btnGeoFence.Checked = true;
			this.btnGeoFence.MinWidth = 0;
			this.btnGeoFence.TextLine1 = "Geo Fence";
            // 
            // kryptonRibbonGroupTriple2
            // 
            this.kryptonRibbonGroupTriple2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.btnSelectAll});
			this.kryptonRibbonGroupTriple2.MaximumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Medium;
			this.kryptonRibbonGroupTriple2.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Medium;
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.ImageLarge = null;
			this.btnSelectAll.ImageSmall = null;
			this.btnSelectAll.MinWidth = 0;
			this.btnSelectAll.TextLine1 = "All";
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// kryptonRibbonGroupButton14
			// 
			this.kryptonRibbonGroupButton14.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.kryptonRibbonGroupButton14.ImageLarge = null;
			this.kryptonRibbonGroupButton14.MinWidth = 0;
			this.kryptonRibbonGroupButton14.TextLine1 = "Status";
			// 
			// kryptonRibbonGroupButton9
			// 
			this.kryptonRibbonGroupButton9.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
			this.kryptonRibbonGroupButton9.ImageLarge = null;
			this.kryptonRibbonGroupButton9.ImageSmall = null;
			this.kryptonRibbonGroupButton9.MinWidth = 0;
			this.kryptonRibbonGroupButton9.TextLine1 = "Note Events Only";
			this.kryptonRibbonGroupButton9.ToolTipBody = "Display notes with events";
			// 
			// lstDatabaseView
			// 
			this.lstDatabaseView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstDatabaseView.Location = new System.Drawing.Point(0, 0);
			this.lstDatabaseView.Name = "lstDatabaseView";
			this.lstDatabaseView.Size = new System.Drawing.Size(878, 292);
			this.lstDatabaseView.TabIndex = 0;
			this.lstDatabaseView.VisibleChannel = true;
			this.lstDatabaseView.VisibleChannelZone = true;
			this.lstDatabaseView.VisibleDescription = true;
			this.lstDatabaseView.VisibleStreetAddress = false;
            this.lstDatabaseView.VisibleGateway = true;
			this.lstDatabaseView.VisibleTimestamp = true;
			this.lstDatabaseView.VisibleZone = true;
			// 
			// pagePanel
			// 
			this.pagePanel.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.pagePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pagePanel.BackColor = System.Drawing.Color.Transparent;
			this.pagePanel.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pagePanel.Location = new System.Drawing.Point(130, 452);
			this.pagePanel.MaxNumber = 0;
			this.pagePanel.MinNumber = 1;
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.NumberSpacing = 40;
			this.pagePanel.SelectedNum = 0;
			this.pagePanel.Size = new System.Drawing.Size(647, 30);
			this.pagePanel.TabIndex = 44;
			this.pagePanel.UseAnimation = false;
			// 
			// DatabaseViewerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(903, 609);
			this.Controls.Add(this.kryptonPanel1);
			this.Controls.Add(this.kryptonRibbon1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DatabaseViewerForm";
			this.Text = "Archive History";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Shown += new System.EventHandler(this.DatabaseViewerForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelSearchInfo)).EndInit();
			this.panelSearchInfo.ResumeLayout(false);
			this.panelSearchInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonRibbon1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
