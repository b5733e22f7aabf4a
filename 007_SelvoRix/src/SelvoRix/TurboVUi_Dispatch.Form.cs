using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Docking;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using DBManagerLib;
using FileLogLib;
using GPSDisplay;
using GPSHandler;
using LicenseManager;
using SelvoRix.Config_Wizard.GUI;
using SelvoRix.UserListDockingPanel;
using Shared;

namespace SelvoRix
{
    /// <summary>
    /// The console's main window: the menus, the ribbon and the pages of subscriber grids. Its
    /// layout is kept in the dispatch settings file.
    /// </summary>
    public partial class TurboVUi_Dispatch
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer LicenseTimer;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private System.Windows.Forms.ImageList imageList1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel mainPanel;
        private ComponentFactory.Krypton.Docking.KryptonDockableNavigator tabControl1;
        private ComponentFactory.Krypton.Navigator.ButtonSpecNavigator configPageButton;
        private ComponentFactory.Krypton.Navigator.ButtonSpecNavigator addPageButton;
        private ComponentFactory.Krypton.Navigator.KryptonPage kryptonPage2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuMonthCalendar kryptonContextMenuMonthCalendar1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns kryptonContextMenuColorColumns1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns kryptonContextMenuColorColumns2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator changeUserSeparator;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator separatorImportExport;
        private System.Windows.Forms.ToolStripMenuItem itmImportSettings;
        private System.Windows.Forms.ToolStripMenuItem itmExportSettings;
        private System.Windows.Forms.ToolStripMenuItem editModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageGatewaysToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem soundConfigurationPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem microphoneConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem updateLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem remoteSupportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem technicalSupportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aRSGPSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startDemoModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopDemoModeToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbon KryptonRibbon;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab kryptonRibbonTab1;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup clockGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple clockTriple;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCustomControl kryptonRibbonGroupCustomControl1;
        private ClockControl clockControl1;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup MicRibbonGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple micRibbonTriple;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar MicTrackBar;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup SelectRibbonGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar SelectTrackBar;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup UnselectRibbonGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple2;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar UnselectTrackBar;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup toolbarRibbonGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple mainButtonsTriple;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton archiveButton;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton reportsButton;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple systemWarningTriple;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup emergencyGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple emergencyTriple;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton emerg1Button;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton emerge2Button;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup customButtonRibbonGroup;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple5;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton1;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton4;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton5;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup tabButtonGroup;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem reportAProblemToolStripMenuItem;

        private readonly DispatchController dispatchController;
        private readonly DispatchFileSettings fileSettings;
        private readonly HardwareKeyPoller hardwareKeyPoller = new HardwareKeyPoller();
        private readonly HIDLib.HIDButtonManager hidButtonManager = new HIDLib.HIDButtonManager();
        private readonly KryptonDockingManager dockingManager = new KryptonDockingManager();
        private readonly FenceConditionDockingPanel fenceConditionDockingPanel;
        private readonly KryptonDockspaceSeparator fenceConditionSeparator = new KryptonDockspaceSeparator { Dock = DockStyle.Bottom };
        private readonly TurboVUiGroupListView subscriberListPanel;
        private readonly KryptonDockspaceSeparator subscriberListSeparator = new KryptonDockspaceSeparator { Dock = DockStyle.Left };
        private GPSForm mapViewer;
        private ReverseGeocodeSelectedUser geocodeSelectedUser;

        /// <summary>
        /// Pages of kinds that this window does not show; they are kept so that saving the layout
        /// does not lose them.
        /// </summary>
        private readonly List<TabPageSettings> otherPages = new List<TabPageSettings>();
        private bool editMode;

        public TurboVUi_Dispatch(DispatchController dispatchController, DispatchFileSettings fileSettings)
        {
            this.dispatchController = dispatchController;
            this.fileSettings = fileSettings;
            InitializeComponent();
            // The fence conditions are docked under the pages.
            fenceConditionDockingPanel = new FenceConditionDockingPanel(dispatchController) { Dock = DockStyle.Bottom, Height = 120 };
            mainPanel.Controls.Add(fenceConditionSeparator);
            mainPanel.Controls.Add(fenceConditionDockingPanel);
            // The subscribers that the gateways report, by contact group, are docked beside them.
            subscriberListPanel = new TurboVUiGroupListView(dispatchController.DispatchUserList) { Name = "subscriberListPanel", Dock = DockStyle.Left, Width = 220 };
            mainPanel.Controls.Add(subscriberListSeparator);
            mainPanel.Controls.Add(subscriberListPanel);
            dispatchController.OnEmergencyReceive += dispatchController_OnEmergencyReceive;
            dispatchController.OnEmergencyCleared += dispatchController_OnEmergencyCleared;
            // The hot keys work while the console has the focus.
            KeyPreview = true;
            KeyDown += TurboVUi_Dispatch_KeyDown;
            KeyUp += TurboVUi_Dispatch_KeyUp;
            // So do the buttons of the USB devices.
            hidButtonManager.OnButtonDown += (device, button) => UIHandler.Instance.BeginInvoke(() =>
            {
                ActionActivator action = dispatchController.GetAction(fileSettings.UsbHidButtonConfig.Where(c => c.vid == device.VendorId && c.pid == device.ProductId && c.buttonName == button.Name).Select(c => c.ActionId).FirstOrDefault());
                heldUsbButtons[button] = action;
                RunAction(() => { if (action.ImplementsMouseDown) action.MouseDown(PTTSource.Other); });
            });
            hidButtonManager.OnButtonUp += (device, button) => UIHandler.Instance.BeginInvoke(() =>
            {
                ActionActivator action;
                if (heldUsbButtons.TryGetValue(button, out action) && heldUsbButtons.Remove(button))
                {
                    RunAction(() => { if (action.ImplementsMouseUp) action.MouseUp(); });
                }
            });
        }

        private void dispatchController_OnEmergencyReceive(TurboVUi.TurboVUi_Gateway_Client client, TurboVUi.User user)
        {
            UIHandler.Instance.BeginInvoke(CreateEmergencyButtons);
        }

        private void dispatchController_OnEmergencyCleared(UserAlert alert)
        {
            UIHandler.Instance.BeginInvoke(CreateEmergencyButtons);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                hardwareKeyPoller.Dispose();
                hidButtonManager.Dispose();
                dispatchController.OnEmergencyReceive -= dispatchController_OnEmergencyReceive;
                dispatchController.OnEmergencyCleared -= dispatchController_OnEmergencyCleared;
                geocodeSelectedUser?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void TurboVUi_Dispatch_Load(object sender, EventArgs e)
        {
            if (!fileSettings.maximized && fileSettings.width > 0 && fileSettings.height > 0)
            {
                WindowState = FormWindowState.Normal;
                Bounds = new System.Drawing.Rectangle(fileSettings.left, fileSettings.top, fileSettings.width, fileSettings.height);
            }
            // The licence first, so that the GPS tracking is set up once, for the licence in force.
            LicenseTimer_Tick(this, EventArgs.Empty);
            ShowSettings();
            hidButtonManager.Start();
            // The subscriber list drops what comes before it is made.
            subscriberListPanel.ReloadList();
        }

        /// <summary>
        /// Shows what the settings lay out: the gateway connections, the mail server, the telemetry
        /// devices, the pages, the ribbon, the custom buttons, and the GPS tracking with its fences.
        /// </summary>
        private void ShowSettings()
        {
            dispatchController.ConnectGateways();
            dispatchController.ConnectMailServer();
            dispatchController.ConfigureTelemetry();
            LoadPages();
            UpdateVisibilities();
            CreateCustomButtons();
            CreateEmergencyButtons();
            getOrCreateGeoFenceRunner();
        }

        private void TurboVUi_Dispatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            LicenseTimer.Stop();
            dispatchController.EndCall();
        }

        /// <summary>
        /// Keeps the window's place in the settings, for the next save.
        /// </summary>
        private void TurboVUi_Dispatch_SizeChanged(object sender, EventArgs e)
        {
            fileSettings.maximized = WindowState == FormWindowState.Maximized;
            if (WindowState == FormWindowState.Normal)
            {
                fileSettings.left = Left;
                fileSettings.top = Top;
                fileSettings.width = Width;
                fileSettings.height = Height;
            }
        }

        /// <summary>
        /// The licence holds while the licence file names the serial number of the hardware key
        /// that is plugged in and has not expired; without it the licensed features are off.
        /// </summary>
        private void LicenseTimer_Tick(object sender, EventArgs e)
        {
            SoftwareLicenseFile file = DispatchLicenseManager.GetSoftwareLicenseParameters();
            HardwareKeyInfo key = hardwareKeyPoller.GetHardwareKeyInfo();
            DispatchLicenseSettings license = new DispatchLicenseSettings("", false, 0, false, 0, false, false, false, 0, null);
            if (file != null && key.validKey && key.SerialNumber == file.SerialNumber
                && (file.ExpirationDate == null || file.ExpirationDate > DateTime.Now))
            {
                license = new DispatchLicenseSettings(file.SerialNumber.ToString(), false, (int)file.MaxGatewayConnections, file.Telemetry,
                    (int)file.GPSSubscribers, file.ReverseGeocoding, file.Voice, file.TextMessaging, (int)file.CallboxSubscribers, file.ExpirationDate);
            }
            if (!license.IsEqualTo(dispatchController.GetLicense()))
            {
                dispatchController.SetLicense(license);
                CreateCustomButtons();
                // The geocoder and the GPS tracking, once set up, follow the licence.
                if (dispatchController.GPSController != null)
                {
                    getOrCreateGeoFenceRunner();
                }
            }
            // Fence conditions come from the GPS tracking, which the GPS option allows.
            fenceConditionSeparator.Visible = fenceConditionDockingPanel.Visible = license.GPSOption;
        }

        #region Pages

        private void LoadPages()
        {
            tabControl1.Pages.Clear();
            otherPages.Clear();
            foreach (TabPageSettings settings in fileSettings.tabPages ?? new List<TabPageSettings>())
            {
                if (settings.pageType == TabPageType.SubscriberGRID)
                {
                    AddPage(settings);
                }
                else
                {
                    otherPages.Add(settings);
                }
            }
        }

        private void AddPage(TabPageSettings settings)
        {
            DispatchGridTab tab = new DispatchGridTab(dispatchController) { Dock = DockStyle.Fill };
            tab.SetSettings(settings);
            KryptonPage page = new KryptonPage { Text = settings.name, UniqueName = Guid.NewGuid().ToString("N") };
            page.Controls.Add(tab);
            tabControl1.Pages.Add(page);
            tabControl1.SelectedIndex = tabControl1.Pages.Count - 1;
        }

        private AbstractDispatchTab GetTabPageFrom(KryptonPage page)
        {
            return page.Controls.OfType<AbstractDispatchTab>().FirstOrDefault();
        }

        /// <summary>
        /// Asks for the page's name and contact group, then adds a grid of that group.
        /// </summary>
        private void AddNewPage()
        {
            using (GroupSelectorForm selector = new GroupSelectorForm(dispatchController))
            {
                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    TabPageSettings settings = new TabPageSettings { name = selector.TabName, pageType = TabPageType.SubscriberGRID };
                    settings.gridPageSettings.contactGroup = selector.GroupSelection;
                    settings.gridPageSettings.flashMissedCalls = selector.FlashMissedCalls;
                    AddPage(settings);
                }
            }
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNewPage();
        }

        private void addPageButton_Click(object sender, EventArgs e)
        {
            AddNewPage();
        }

        private void configPageButton_Click(object sender, EventArgs e)
        {
            AddNewPage();
        }

        /// <summary>
        /// The ribbon items follow their visibility settings; those shown in edit mode only come
        /// and go with it.
        /// </summary>
        private void UpdateVisibilities()
        {
            Func<ToolbarButtonVisibility, bool> shown = v => v == ToolbarButtonVisibility.Always || (v == ToolbarButtonVisibility.EditModeOnly && editMode);
            clockGroup.Visible = shown(fileSettings.ClockVisibility);
            MicRibbonGroup.Visible = shown(fileSettings.MicVolumeVisibility);
            SelectRibbonGroup.Visible = shown(fileSettings.SelectVolumeVisibility);
            UnselectRibbonGroup.Visible = shown(fileSettings.UnselectVolumeVisibility);
            reportsButton.Visible = shown(fileSettings.ReportButtonVisibility);
            archiveButton.Visible = shown(fileSettings.ArchiveViewerButtonVisibility);
        }

        /// <summary>
        /// The custom buttons of the settings in their ribbon group: a button for each action, a
        /// drop button for each group of actions. Those that the Toolbar Buttons tree hides for the
        /// licence stay out.
        /// </summary>
        private void CreateCustomButtons()
        {
            CustomButtonStyle.Init();
            foreach (KryptonRibbonGroupItem shown in kryptonRibbonGroupTriple5.Items.OfType<KryptonRibbonGroupCustomControl>().ToList())
            {
                kryptonRibbonGroupTriple5.Items.Remove(shown);
            }
            ToolbarButtonConfig[] configs = fileSettings.ToolbarButtons.Where(c => !IsEmergencyButton(c)
                && DispatchController.IsActionLicensed(fileSettings.Actions.GetActionControlSettingsById(c.ActionId), dispatchController.GetLicense())).ToArray();
            foreach (ToolbarButtonConfig config in configs)
            {
                kryptonRibbonGroupTriple5.Items.Add(config.IsButtonGroup
                    ? (KryptonRibbonGroupItem)new CustomRibbonGroupFeature(dispatchController, config, this)
                    : new CustomRibbonFeature(config.Name, dispatchController.GetAction(config.ActionId), this));
            }
            customButtonRibbonGroup.Visible = configs.Length > 0;
        }

        private bool IsEmergencyButton(ToolbarButtonConfig config)
        {
            ActionControlSettings action = fileSettings.Actions.GetActionControlSettingsById(config.ActionId);
            return !config.IsButtonGroup && action != null && action.Function == WizardControlFunction.SendEmergency;
        }

        /// <summary>
        /// The custom buttons that send an emergency stand in the emergency group instead, and so
        /// do the subscribers' emergencies, each until a click clears it.
        /// </summary>
        private void CreateEmergencyButtons()
        {
            emergencyTriple.Items.Clear();
            foreach (ToolbarButtonConfig config in fileSettings.ToolbarButtons.Where(IsEmergencyButton))
            {
                emergencyTriple.Items.Add(new CustomRibbonFeature(config.Name, dispatchController.GetAction(config.ActionId), this));
            }
            foreach (UserAlert alert in dispatchController.Alerts)
            {
                KryptonRibbonGroupButton clear = new KryptonRibbonGroupButton { TextLine1 = "Clear Emergency", TextLine2 = alert.User.ToDisplayString(), ImageLarge = CommonImages.GetImage(CommonImageEnum.ReceiveEmergency) };
                clear.Click += (s, e) => dispatchController.ClearEmergency(alert);
                emergencyTriple.Items.Add(clear);
            }
            emergencyGroup.Visible = emergencyTriple.Items.Count > 0;
        }

        /// <summary>
        /// The actions of the hot keys that are held down, by key.
        /// </summary>
        private readonly Dictionary<Keys, ActionActivator> heldHotkeys = new Dictionary<Keys, ActionActivator>();

        /// <summary>
        /// The actions of the USB buttons that are held down.
        /// </summary>
        private readonly Dictionary<HIDLib.HIDButtonConfig, ActionActivator> heldUsbButtons = new Dictionary<HIDLib.HIDButtonConfig, ActionActivator>();

        /// <summary>
        /// A hot key's combination runs its action as its button would: pressed while the key is
        /// down, let go when it is released.
        /// </summary>
        private void TurboVUi_Dispatch_KeyDown(object sender, KeyEventArgs e)
        {
            string pressed = new HotkeyLib.KeyCmd { Key = e.KeyCode, Ctrl = e.Control, Alt = e.Alt, Shift = e.Shift }.GetName();
            HotkeyConfig hotkey = fileSettings.HotkeyFileSettings.HotKeys.FirstOrDefault(h => h != null && h.keyCmd.GetName() == pressed);
            if (hotkey == null || heldHotkeys.ContainsKey(e.KeyCode))
            {
                // Not a hot key, or the key's repeat while it is held.
                e.Handled = hotkey != null;
                return;
            }
            e.Handled = true;
            ActionActivator action = dispatchController.GetAction(hotkey.ActionId);
            heldHotkeys[e.KeyCode] = action;
            RunAction(() => { if (action.ImplementsMouseDown) action.MouseDown(PTTSource.Other); });
        }

        private void TurboVUi_Dispatch_KeyUp(object sender, KeyEventArgs e)
        {
            ActionActivator action;
            if (heldHotkeys.TryGetValue(e.KeyCode, out action))
            {
                heldHotkeys.Remove(e.KeyCode);
                e.Handled = true;
                RunAction(() => { if (action.ImplementsMouseUp) action.MouseUp(); });
            }
        }

        /// <summary>
        /// An action that fails says why, as a custom button's does.
        /// </summary>
        private void RunAction(System.Action run)
        {
            try
            {
                run();
            }
            catch (Exception ex)
            {
                KryptonMessageBox.Show(this, ex.Message, "Action", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region GPS

        /// <summary>
        /// The fences of the GPS settings that name areas: a place inside one is called by the
        /// fence's name.
        /// </summary>
        private IEnumerable<IGeoFence> CreateAreaNameFences()
        {
            FenceConditionLogicBuilder builder = new FenceConditionLogicBuilder();
            return fileSettings.gpsSettings.GeoFenceData.Where(f => f.isAreaName).Select(builder.CreateFenceFor).ToList();
        }

        /// <summary>
        /// View Reports: the map's quick reports, a location or a stop report over the hours that
        /// the time dialog asks.
        /// </summary>
        private void reportsButton_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip { Name = "reportsMenu" };
            menu.Items.Add("Location Quick Report", null, (s, a) => AskAndRunReport(((ToolStripItem)s).Text, QuickReport.Location));
            menu.Items.Add("Stop Quick Report", null, (s, a) => AskAndRunReport(((ToolStripItem)s).Text, QuickReport.Stop));
            menu.Closed += (s, a) => BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(this, PointToClient(Cursor.Position));
        }

        private void AskAndRunReport(string title, QuickReport reportType)
        {
            using (QuickReportsTimeDialog dialog = new QuickReportsTimeDialog { Text = title })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    mapViewer_OnReportRequest(reportType, dialog.HoursHistoryToExamine);
                }
            }
        }

        private void mapViewer_OnReportRequest(QuickReport reportType, int hours)
        {
            new QuickReportBuilder(dispatchController).RunReport(reportType, hours);
        }

        #endregion

        #region File

        /// <summary>
        /// Puts the pages and the window's place into the settings, saves them to their file and
        /// makes that file the one the console opens next.
        /// </summary>
        private void SaveLayout()
        {
            KeepPages();
            fileSettings.SaveSettings();
            EvraTo.Program.SetLastOpenedFile(fileSettings.GetFilename());
        }

        /// <summary>
        /// Puts the pages as they stand into the settings.
        /// </summary>
        private void KeepPages()
        {
            fileSettings.tabPages = tabControl1.Pages.Select(GetTabPageFrom).OfType<DispatchGridTab>()
                .Select(tab => tab.GetSettings()).Concat(otherPages).ToList();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveLayout();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { FileName = fileSettings.GetFilename() })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    fileSettings.SetFilename(dialog.FileName);
                    SaveLayout();
                }
            }
        }

        /// <summary>
        /// Opens another settings file as the console's layout and settings.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                DispatchFileSettings chosen;
                if (dialog.ShowDialog(this) == DialogResult.OK && (chosen = LoadChosenFile(dialog.FileName, "Open Layout")) != null)
                {
                    fileSettings.SetFilename(dialog.FileName);
                    fileSettings.LoadSettings(chosen);
                    EvraTo.Program.SetLastOpenedFile(dialog.FileName);
                    ShowSettings();
                }
            }
        }

        /// <summary>
        /// The settings of the chosen file, or null, when it could not be read, after saying so;
        /// the console's own file and settings stay as they are until it has been read.
        /// </summary>
        private DispatchFileSettings LoadChosenFile(string path, string caption)
        {
            DispatchFileSettings chosen = new DispatchFileSettings(path);
            try
            {
                chosen.LoadSettings();
                return chosen;
            }
            catch (Exception ex)
            {
                KryptonMessageBox.Show(this, "The file could not be opened as a settings file: " + ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Reads the settings of another file into the console's own settings file.
        /// </summary>
        private void itmImportSettings_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                DispatchFileSettings chosen;
                if (dialog.ShowDialog(this) == DialogResult.OK && (chosen = LoadChosenFile(dialog.FileName, "Import Settings")) != null)
                {
                    fileSettings.LoadSettings(chosen);
                    fileSettings.SaveSettings();
                    ShowSettings();
                }
            }
        }

        /// <summary>
        /// Writes a copy of the console's settings to another file.
        /// </summary>
        private void itmExportSettings_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    string ownFile = fileSettings.GetFilename();
                    fileSettings.SetFilename(dialog.FileName);
                    fileSettings.SaveSettings();
                    fileSettings.SetFilename(ownFile);
                }
            }
        }

        private void editModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editMode = !editMode;
            editModeToolStripMenuItem.Checked = editMode;
            tabControl1.AllowPageReorder = editMode;
            UpdateVisibilities();
        }

        /// <summary>
        /// Holds the window until the dispatcher unlocks it, with the password when the settings
        /// ask for one.
        /// </summary>
        private void lockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            do
            {
                if (fileSettings.passwordRequired)
                {
                    if (Microsoft.VisualBasic.Interaction.InputBox("The screen is locked. Enter the password to unlock it.", "Screen Locked") == fileSettings.password)
                    {
                        return;
                    }
                }
                else
                {
                    KryptonMessageBox.Show(this, "The screen is locked. Press OK to unlock it.", "Screen Locked");
                    return;
                }
            }
            while (true);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Config and help

        /// <summary>
        /// The microphone settings are kept in their own file beside the console's shared data.
        /// </summary>
        private void microphoneConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AudioFileSettings audioSettings = new AudioFileSettings(Path.Combine(DispatchController.GetAllUsersAppDataDir(), "Audio.settings"));
            audioSettings.LoadSettings();
            using (ConfigMicrophoneForm form = new ConfigMicrophoneForm())
            {
                form.LoadSettings(audioSettings);
                form.ShowDialog(this);
            }
        }

        private void generalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingsEditor("General");
        }

        private void contactsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingsEditor("E-Mail & Text Alerts");
        }

        /// <summary>
        /// The settings dialog on the page of that name. Apply puts the edited settings into the
        /// console's, as Open Layout does, so that they show at once and Save writes them.
        /// </summary>
        private void ShowSettingsEditor(string page)
        {
            // The dialog edits a copy of the settings, with the pages as they stand.
            KeepPages();
            using (SettingsEditor.SettingsEditorForm form = new SettingsEditor.SettingsEditorForm(dispatchController, fileSettings, hidButtonManager,
                dispatchController.GetLicense(), dispatchController, dispatchController.DispatchUserList))
            {
                form.ShowPage(page);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    fileSettings.LoadSettings(form.DispatchFileSettings);
                    ShowSettings();
                }
            }
        }

        /// <summary>
        /// Hands a licence file to the licence manager, which keeps it when it is one, then checks
        /// the licence again as the timer does.
        /// </summary>
        private void updateLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    DispatchLicenseManager.SetSoftwareLicense(File.ReadAllBytes(dialog.FileName));
                }
                catch (Exception ex)
                {
                    KryptonMessageBox.Show(this, "The license was refused: " + ex.Message, "Update License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                LicenseTimer_Tick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The audio presets are kept in the audio settings file, as the microphone settings are.
        /// </summary>
        private void soundConfigurationPresetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AudioFileSettings audioSettings = new AudioFileSettings(Path.Combine(DispatchController.GetAllUsersAppDataDir(), "Audio.settings"));
            audioSettings.LoadSettings();
            using (AudioPresetsForm form = new AudioPresetsForm(audioSettings))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Help > Test Data: the positions and presences that the gateways reported.
        /// </summary>
        private void aRSGPSDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListView gps = new ListView { Name = "gpsData", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (string column in new[] { "Time", "User", "Latitude", "Longitude", "Speed" })
            {
                gps.Columns.Add(column, 120);
            }
            foreach (TurboVUi.GPSDataMsg msg in dispatchController.GPSData.GetAllGPS())
            {
                gps.Items.Add(new ListViewItem(new[] { msg.time.ToLocalTime().ToString(), msg.user.ToDisplayString(), msg.lat.ToString("0.00000"), msg.lon.ToString("0.00000"), msg.speed.ToString("0") }));
            }
            ListView ars = new ListView { Name = "arsData", Dock = DockStyle.Bottom, Height = 140, View = View.Details, FullRowSelect = true };
            foreach (string column in new[] { "Time", "User", "Present" })
            {
                ars.Columns.Add(column, 120);
            }
            foreach (TurboVUi.ARSDataMsg msg in dispatchController.ARSData.GetAllARS())
            {
                ars.Items.Add(new ListViewItem(new[] { msg.time.ToLocalTime().ToString(), msg.user.ToDisplayString(), msg.present ? "Yes" : "No" }));
            }
            Form form = new Form { Text = "Test Data", Width = 640, Height = 420 };
            form.Controls.Add(gps);
            form.Controls.Add(ars);
            form.Show(this);
        }

        private void manageGatewaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (ManageGatewaysForm form = new ManageGatewaysForm(dispatchController, fileSettings))
            {
                form.ShowDialog(this);
            }
        }

        private void technicalSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TechnicalSupportForm form = new TechnicalSupportForm())
            {
                form.ShowDialog(this);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            KryptonMessageBox.Show(this, Text + "\nVersion " + version, "About");
        }

        private void logsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Explorer.ShowFile(Path.Combine(FileLog.LogDirectory, "log.txt"));
        }

        /// <summary>
        /// View Activity: the Archive Viewer on this console's history, with its map settings. The
        /// viewer checks the licence file itself, as it does when it is started on its own.
        /// </summary>
        private void kryptonRibbonGroupButton3_Click(object sender, EventArgs e)
        {
            GPSMapSettings mapSettings = new GPSMapSettings
            {
                DistanceUnit = fileSettings.gpsSettings.SpeedUnits,
                SelectedMapType = fileSettings.gpsSettings.SelectedMapType,
                MapTypes = fileSettings.gpsSettings.AllowedMapTypesCopy,
                ViewPresets = fileSettings.gpsSettings.PresetsCopy
            };
            DBManager manager = new DispatchCore.ObleRoDBManager(dispatchController.DBHistoryPath, new SQLiteDBFileFactory());
            new DatabaseViewer.DatabaseViewerForm(manager, mapSettings, null).Show(this);
        }

        #endregion

        #region Windows of later parts

        // These open windows whose parts are not in the build yet. Change User: nothing reads the
        // current dispatch user (README).
        private void changeUserToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void remoteSupportToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void reportAProblemToolStripMenuItem_Click(object sender, EventArgs e) { }
        // Demo Mode: the only demo behaviour is the licence's IsDemo, which a body would grant (README).
        private void startDemoModeToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void stopDemoModeToolStripMenuItem_Click(object sender, EventArgs e) { }

        #endregion
    }
}
