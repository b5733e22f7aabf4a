/*
 * Builds the dispatch window's layout: menus, ribbon, tabbed page area and a two-second license
 * timer.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace SelvoRix
{
	public partial class TurboVUi_Dispatch : Shared.BrandedForm
	{
	    /// <summary>
	    /// Layout stays suspended until all controls are configured, then resumes once.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
						components = new Container();
						System.Resources.ResourceManager appResources = new System.Resources.ResourceManager(typeof(TurboVUi_Dispatch).Assembly.GetName().Name + ".Properties.Resources", typeof(TurboVUi_Dispatch).Assembly);
						ComponentResourceManager resources = new ComponentResourceManager(typeof(TurboVUi_Dispatch));
						this.LicenseTimer = new Timer(this.components);
						this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
						this.imageList1 = new ImageList(this.components);
						this.mainPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
						this.tabControl1 = new ComponentFactory.Krypton.Docking.KryptonDockableNavigator();
						this.configPageButton = new ComponentFactory.Krypton.Navigator.ButtonSpecNavigator();
						this.addPageButton = new ComponentFactory.Krypton.Navigator.ButtonSpecNavigator();
						this.kryptonPage2 = new ComponentFactory.Krypton.Navigator.KryptonPage();
						this.kryptonContextMenuMonthCalendar1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuMonthCalendar();
						this.kryptonContextMenuColorColumns1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns();
						this.kryptonContextMenuColorColumns2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuColorColumns();
						this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
						this.kryptonContextMenuItem3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
						this.fileToolStripMenuItem = new ToolStripMenuItem();
						this.changeUserToolStripMenuItem = new ToolStripMenuItem();
						this.changeUserSeparator = new ToolStripSeparator();
						this.newToolStripMenuItem = new ToolStripMenuItem();
						this.openToolStripMenuItem = new ToolStripMenuItem();
						this.saveToolStripMenuItem = new ToolStripMenuItem();
						this.saveAsToolStripMenuItem = new ToolStripMenuItem();
						this.separatorImportExport = new ToolStripSeparator();
						this.itmImportSettings = new ToolStripMenuItem();
						this.itmExportSettings = new ToolStripMenuItem();
						this.editModeToolStripMenuItem = new ToolStripMenuItem();
						this.lockToolStripMenuItem = new ToolStripMenuItem();
						this.exitToolStripMenuItem = new ToolStripMenuItem();
						this.configToolStripMenuItem = new ToolStripMenuItem();
						this.manageGatewaysToolStripMenuItem = new ToolStripMenuItem();
						this.layoutToolStripMenuItem = new ToolStripMenuItem();
						this.audioPresetsToolStripMenuItem = new ToolStripMenuItem();
						this.soundConfigurationPresetsToolStripMenuItem = new ToolStripMenuItem();
						this.microphoneConfigurationToolStripMenuItem = new ToolStripMenuItem();
						this.toolStripSeparator1 = new ToolStripSeparator();
						this.updateLicenseToolStripMenuItem = new ToolStripMenuItem();
						this.contactsToolStripMenuItem = new ToolStripMenuItem();
						this.showToolStripMenuItem = new ToolStripMenuItem();
						this.dfToolStripMenuItem = new ToolStripMenuItem();
						this.helpToolStripMenuItem = new ToolStripMenuItem();
						this.aboutToolStripMenuItem = new ToolStripMenuItem();
						this.toolStripSeparator2 = new ToolStripSeparator();
						this.remoteSupportToolStripMenuItem = new ToolStripMenuItem();
						this.technicalSupportToolStripMenuItem = new ToolStripMenuItem();
						this.logsToolStripMenuItem = new ToolStripMenuItem();
						this.aRSGPSToolStripMenuItem = new ToolStripMenuItem();
						this.startDemoModeToolStripMenuItem = new ToolStripMenuItem();
						this.stopDemoModeToolStripMenuItem = new ToolStripMenuItem();
						this.menuStrip = new MenuStrip();
						this.KryptonRibbon = new ComponentFactory.Krypton.Ribbon.KryptonRibbon();
						this.kryptonRibbonTab1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
						this.clockGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.clockTriple = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.kryptonRibbonGroupCustomControl1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCustomControl();
						this.clockControl1 = new ClockControl();
						this.MicRibbonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.micRibbonTriple = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.MicTrackBar = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar();
						this.SelectRibbonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.kryptonRibbonGroupTriple1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.SelectTrackBar = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar();
						this.UnselectRibbonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.kryptonRibbonGroupTriple2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.UnselectTrackBar = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTrackBar();
						this.toolbarRibbonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.mainButtonsTriple = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.archiveButton = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.reportsButton = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.systemWarningTriple = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.emergencyGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.emergencyTriple = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.emerg1Button = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.emerge2Button = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.customButtonRibbonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.kryptonRibbonGroupTriple5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
						this.kryptonRibbonGroupButton1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.kryptonRibbonGroupButton4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.kryptonRibbonGroupButton5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
						this.tabButtonGroup = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
						this.toolTip1 = new ToolTip(this.components);
						this.reportAProblemToolStripMenuItem = new ToolStripMenuItem();
						((ISupportInitialize)(this.mainPanel)).BeginInit();
						this.mainPanel.SuspendLayout();
						((ISupportInitialize)(this.tabControl1)).BeginInit();
						this.tabControl1.SuspendLayout();
						((ISupportInitialize)(this.kryptonPage2)).BeginInit();
						this.menuStrip.SuspendLayout();
						((ISupportInitialize)(this.KryptonRibbon)).BeginInit();
						this.SuspendLayout();
						// 
						// LicenseTimer
						// 
						this.LicenseTimer.Enabled = true;
						this.LicenseTimer.Interval = 2000;
						this.LicenseTimer.Tick += new EventHandler(this.LicenseTimer_Tick);
						// 
						// imageList1
						// 
						this.imageList1.ImageStream = (ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
						this.imageList1.TransparentColor = System.Drawing.Color.White;
						this.imageList1.Images.SetKeyName(0, "foreground_blue.bmp");
						this.imageList1.Images.SetKeyName(1, "foreground_green.bmp");
						this.imageList1.Images.SetKeyName(2, "foreground_grey.bmp");
						this.imageList1.Images.SetKeyName(3, "foreground_orange.bmp");
						this.imageList1.Images.SetKeyName(4, "foreground_red.bmp");
						this.imageList1.Images.SetKeyName(5, "foreground_yellow.bmp");
						// 
						// mainPanel
						// 
						this.mainPanel.Controls.Add(this.tabControl1);
						this.mainPanel.Dock = DockStyle.Fill;
						this.mainPanel.Location = new System.Drawing.Point(0, 113);
						this.mainPanel.Name = "mainPanel";
						this.mainPanel.Size = new System.Drawing.Size(1239, 361);
						this.mainPanel.TabIndex = 9;
						// 
						// tabControl1
						// 
						this.tabControl1.AllowPageReorder = false;
						// 
						// tabControl1.Bar
						// 
						this.tabControl1.Bar.BarMinimumHeight = 30;
						this.tabControl1.Bar.BarMultiline = ComponentFactory.Krypton.Navigator.BarMultiline.Multiline;
						this.tabControl1.Bar.ItemMaximumSize = new System.Drawing.Size(200, 100);
						this.tabControl1.Bar.ItemMinimumSize = new System.Drawing.Size(20, 30);
						this.tabControl1.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.RoundedOutsizeSmall;
						this.tabControl1.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.StandardProfile;
						// 
						// tabControl1.Button
						// 
						this.tabControl1.Button.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Navigator.ButtonSpecNavigator[] {
            this.configPageButton,
            this.addPageButton});
						this.tabControl1.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
						this.tabControl1.Button.ContextButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
						this.tabControl1.Dock = DockStyle.Fill;
						this.tabControl1.Location = new System.Drawing.Point(0, 0);
						this.tabControl1.Name = "tabControl1";
						this.tabControl1.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.kryptonPage2});
						this.tabControl1.SelectedIndex = 0;
						this.tabControl1.Size = new System.Drawing.Size(1239, 361);
						this.tabControl1.TabIndex = 1;
						this.tabControl1.Text = "kryptonDockableNavigator1";
						this.tabControl1.ToolTips.AllowButtonSpecToolTips = true;
						// 
						// configPageButton
						// 
						this.configPageButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
						this.configPageButton.Image = ((System.Drawing.Image)(appResources.GetObject("configPageButton.Image")));
						this.configPageButton.ToolTipTitle = "New Page";
						this.configPageButton.UniqueName = "C5211F5A260B42D0A8AD0C116C405B6A";
						this.configPageButton.Click += new EventHandler(this.configPageButton_Click);
						// 
						// addPageButton
						// 
						this.addPageButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
						this.addPageButton.Image = ((System.Drawing.Image)(appResources.GetObject("addPageButton.Image")));
						this.addPageButton.ToolTipTitle = "New Page";
						this.addPageButton.UniqueName = "45E377B6C59040D5845611FAF2EFE757";
						this.addPageButton.Click += new EventHandler(this.addPageButton_Click);
						// 
						// kryptonPage2
						// 
						this.kryptonPage2.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
						this.kryptonPage2.Flags = 65534;
						this.kryptonPage2.ImageSmall = ((System.Drawing.Image)(appResources.GetObject("kryptonPage2.ImageSmall")));
						this.kryptonPage2.LastVisibleSet = true;
						this.kryptonPage2.MinimumSize = new System.Drawing.Size(50, 50);
						this.kryptonPage2.Name = "kryptonPage1";
						this.kryptonPage2.Size = new System.Drawing.Size(1237, 325);
						this.kryptonPage2.Text = "kryptonPage1";
						this.kryptonPage2.ToolTipTitle = "Page ToolTip";
						this.kryptonPage2.UniqueName = "8DFFB95787114F37D5E002B98AA3ED17";
						// 
						// kryptonContextMenuMonthCalendar1
						// 
						this.kryptonContextMenuMonthCalendar1.SelectionEnd = new DateTime(2012, 3, 8, 0, 0, 0, 0);
						this.kryptonContextMenuMonthCalendar1.SelectionStart = new DateTime(2012, 3, 8, 0, 0, 0, 0);
						this.kryptonContextMenuMonthCalendar1.TodayDate = new DateTime(2012, 3, 8, 0, 0, 0, 0);
						// 
						// kryptonContextMenuItem3
						// 
						this.kryptonContextMenuItem3.Text = "kryptonCotextMenuItem3";
						// 
						// fileToolStripMenuItem
						// 
						this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.changeUserToolStripMenuItem,
            this.changeUserSeparator,
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.separatorImportExport,
            this.itmImportSettings,
            this.itmExportSettings,
            this.editModeToolStripMenuItem,
            this.lockToolStripMenuItem,
            this.exitToolStripMenuItem});
						this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
						this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
						this.fileToolStripMenuItem.Text = "&File";
						// 
						// changeUserToolStripMenuItem
						// 
						this.changeUserToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changeUserToolStripMenuItem.Image")));
						this.changeUserToolStripMenuItem.Name = "changeUserToolStripMenuItem";
						this.changeUserToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.changeUserToolStripMenuItem.Text = "Change User";
						this.changeUserToolStripMenuItem.Click += new EventHandler(this.changeUserToolStripMenuItem_Click);
						// 
						// changeUserSeparator
						// 
						this.changeUserSeparator.Name = "changeUserSeparator";
						this.changeUserSeparator.Size = new System.Drawing.Size(195, 6);
						// 
						// newToolStripMenuItem
						// 
						this.newToolStripMenuItem.Name = "newToolStripMenuItem";
						this.newToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.newToolStripMenuItem.Text = "&New Page...";
						this.newToolStripMenuItem.Click += new EventHandler(this.newToolStripMenuItem_Click);
						// 
						// openToolStripMenuItem
						// 
						this.openToolStripMenuItem.Name = "openToolStripMenuItem";
						this.openToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.openToolStripMenuItem.Text = "&Open Layout...";
						this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
						// 
						// saveToolStripMenuItem
						// 
						this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
						this.saveToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.saveToolStripMenuItem.Text = "&Save";
						this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
						// 
						// saveAsToolStripMenuItem
						// 
						this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
						this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.saveAsToolStripMenuItem.Text = "Save Layout As...";
						this.saveAsToolStripMenuItem.Click += new EventHandler(this.saveAsToolStripMenuItem_Click);
						// 
						// separatorImportExport
						// 
						this.separatorImportExport.Name = "separatorImportExport";
						this.separatorImportExport.Size = new System.Drawing.Size(195, 6);
						// 
						// itmImportSettings
						// 
						this.itmImportSettings.Name = "itmImportSettings";
						this.itmImportSettings.ShowShortcutKeys = false;
						this.itmImportSettings.Size = new System.Drawing.Size(198, 22);
						this.itmImportSettings.Text = "Import Settings...";
						this.itmImportSettings.Click += new EventHandler(this.itmImportSettings_Click);
						// 
						// itmExportSettings
						// 
						this.itmExportSettings.Name = "itmExportSettings";
						this.itmExportSettings.Size = new System.Drawing.Size(198, 22);
						this.itmExportSettings.Text = "Export Settings...";
						this.itmExportSettings.Click += new EventHandler(this.itmExportSettings_Click);
						// 
						// editModeToolStripMenuItem
						// 
						this.editModeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("editModeToolStripMenuItem.Image")));
						this.editModeToolStripMenuItem.Name = "editModeToolStripMenuItem";
						this.editModeToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.editModeToolStripMenuItem.Text = "&Edit Mode";
						this.editModeToolStripMenuItem.Click += new EventHandler(this.editModeToolStripMenuItem_Click);
						// 
						// lockToolStripMenuItem
						// 
						this.lockToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lockToolStripMenuItem.Image")));
						this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
						this.lockToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.lockToolStripMenuItem.Text = "Lock Screen";
						this.lockToolStripMenuItem.Click += new EventHandler(this.lockToolStripMenuItem_Click);
						// 
						// exitToolStripMenuItem
						// 
						this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
						this.exitToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
						this.exitToolStripMenuItem.Text = "E&xit";
						this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
						// 
						// configToolStripMenuItem
						// 
						this.configToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.manageGatewaysToolStripMenuItem,
            this.layoutToolStripMenuItem,
            this.audioPresetsToolStripMenuItem,
            this.updateLicenseToolStripMenuItem,
            this.contactsToolStripMenuItem});
						this.configToolStripMenuItem.Name = "configToolStripMenuItem";
						this.configToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
						this.configToolStripMenuItem.Text = "&Config";
						// 
						// manageGatewaysToolStripMenuItem
						// 
						this.manageGatewaysToolStripMenuItem.Name = "manageGatewaysToolStripMenuItem";
						this.manageGatewaysToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
						this.manageGatewaysToolStripMenuItem.Text = "Manage Gateways";
						this.manageGatewaysToolStripMenuItem.Click += new EventHandler(this.manageGatewaysToolStripMenuItem_Click);
						// 
						// layoutToolStripMenuItem
						// 
						this.layoutToolStripMenuItem.Name = "layoutToolStripMenuItem";
						this.layoutToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
						this.layoutToolStripMenuItem.Text = "Layout Preferences...";
						this.layoutToolStripMenuItem.Click += new EventHandler(this.generalToolStripMenuItem_Click);
						// 
						// audioPresetsToolStripMenuItem
						// 
						this.audioPresetsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.soundConfigurationPresetsToolStripMenuItem,
            this.microphoneConfigurationToolStripMenuItem,
            this.toolStripSeparator1});
						this.audioPresetsToolStripMenuItem.Name = "audioPresetsToolStripMenuItem";
						this.audioPresetsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
						this.audioPresetsToolStripMenuItem.Text = "Audio Settings";
						// 
						// soundConfigurationPresetsToolStripMenuItem
						// 
						this.soundConfigurationPresetsToolStripMenuItem.Name = "soundConfigurationPresetsToolStripMenuItem";
						this.soundConfigurationPresetsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
						this.soundConfigurationPresetsToolStripMenuItem.Text = "Presets...";
						this.soundConfigurationPresetsToolStripMenuItem.Click += new EventHandler(this.soundConfigurationPresetsToolStripMenuItem_Click);
						// 
						// microphoneConfigurationToolStripMenuItem
						// 
						this.microphoneConfigurationToolStripMenuItem.Name = "microphoneConfigurationToolStripMenuItem";
						this.microphoneConfigurationToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
						this.microphoneConfigurationToolStripMenuItem.Text = "Microphone...";
						this.microphoneConfigurationToolStripMenuItem.Click += new EventHandler(this.microphoneConfigurationToolStripMenuItem_Click);
						// 
						// toolStripSeparator1
						// 
						this.toolStripSeparator1.Name = "toolStripSeparator1";
						this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
						// 
						// updateLicenseToolStripMenuItem
						// 
						this.updateLicenseToolStripMenuItem.Name = "updateLicenseToolStripMenuItem";
						this.updateLicenseToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
						this.updateLicenseToolStripMenuItem.Text = "Update License...";
						this.updateLicenseToolStripMenuItem.Click += new EventHandler(this.updateLicenseToolStripMenuItem_Click);
						// 
						// contactsToolStripMenuItem
						// 
						this.contactsToolStripMenuItem.Name = "contactsToolStripMenuItem";
						this.contactsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
						this.contactsToolStripMenuItem.Text = "Contacts...";
						this.contactsToolStripMenuItem.Click += new EventHandler(this.contactsToolStripMenuItem_Click);
						// 
						// showToolStripMenuItem
						// 
						this.showToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.dfToolStripMenuItem});
						this.showToolStripMenuItem.Name = "showToolStripMenuItem";
						this.showToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
						this.showToolStripMenuItem.Text = "&Show";
						// 
						// dfToolStripMenuItem
						// 
						this.dfToolStripMenuItem.Name = "dfToolStripMenuItem";
						this.dfToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
						this.dfToolStripMenuItem.Text = "Device Monitor...";
						// 
						// helpToolStripMenuItem
						// 
						this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.toolStripSeparator2,
            this.remoteSupportToolStripMenuItem,
            this.technicalSupportToolStripMenuItem,
            this.reportAProblemToolStripMenuItem,
            this.logsToolStripMenuItem,
            this.aRSGPSToolStripMenuItem,
            this.startDemoModeToolStripMenuItem,
            this.stopDemoModeToolStripMenuItem});
						this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
						this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
						this.helpToolStripMenuItem.Text = "&Help";
						// 
						// aboutToolStripMenuItem
						// 
						this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
						this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.aboutToolStripMenuItem.Text = "&About...";
						this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
						// 
						// toolStripSeparator2
						// 
						this.toolStripSeparator2.Name = "toolStripSeparator2";
						this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
						// 
						// remoteSupportToolStripMenuItem
						// 
						this.remoteSupportToolStripMenuItem.Enabled = false;
						this.remoteSupportToolStripMenuItem.Name = "remoteSupportToolStripMenuItem";
						this.remoteSupportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.remoteSupportToolStripMenuItem.Visible = false;
						this.remoteSupportToolStripMenuItem.Text = "Remote Support...";
						this.remoteSupportToolStripMenuItem.Click += new EventHandler(this.remoteSupportToolStripMenuItem_Click);
						// 
						// technicalSupportToolStripMenuItem
						// 
						this.technicalSupportToolStripMenuItem.Name = "technicalSupportToolStripMenuItem";
						this.technicalSupportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.technicalSupportToolStripMenuItem.Text = "Technical Support...";
						this.technicalSupportToolStripMenuItem.Click += new EventHandler(this.technicalSupportToolStripMenuItem_Click);
						// 
						// logsToolStripMenuItem
						// 
						this.logsToolStripMenuItem.Name = "logsToolStripMenuItem";
						this.logsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.logsToolStripMenuItem.Text = "View Logs...";
						this.logsToolStripMenuItem.Click += new EventHandler(this.logsToolStripMenuItem_Click);
						// 
						// aRSGPSToolStripMenuItem
						// 
						this.aRSGPSToolStripMenuItem.Name = "aRSGPSToolStripMenuItem";
						this.aRSGPSToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.aRSGPSToolStripMenuItem.Text = "Test Data";
						this.aRSGPSToolStripMenuItem.Click += new EventHandler(this.aRSGPSDataToolStripMenuItem_Click);
						// 
						// startDemoModeToolStripMenuItem
						// 
						this.startDemoModeToolStripMenuItem.Name = "startDemoModeToolStripMenuItem";
						this.startDemoModeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.startDemoModeToolStripMenuItem.Text = "Demo Mode";
						this.startDemoModeToolStripMenuItem.Click += new EventHandler(this.startDemoModeToolStripMenuItem_Click);
						// 
						// stopDemoModeToolStripMenuItem
						// 
						this.stopDemoModeToolStripMenuItem.Name = "stopDemoModeToolStripMenuItem";
						this.stopDemoModeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.stopDemoModeToolStripMenuItem.Text = "Stop Demo Mode";
						this.stopDemoModeToolStripMenuItem.Visible = false;
						this.stopDemoModeToolStripMenuItem.Click += new EventHandler(this.stopDemoModeToolStripMenuItem_Click);
						// 
						// menuStrip
						// 
						this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.configToolStripMenuItem,
            this.showToolStripMenuItem,
            this.helpToolStripMenuItem});
						this.menuStrip.Location = new System.Drawing.Point(0, 0);
						this.menuStrip.Name = "menuStrip";
						this.menuStrip.Size = new System.Drawing.Size(1239, 24);
						this.menuStrip.TabIndex = 5;
						this.menuStrip.Text = "menuStrip1";
						// 
						// KryptonRibbon
						// 
						this.KryptonRibbon.AllowMinimizedChange = false;
						this.KryptonRibbon.HideAppButtonAndTabArea = true;
						this.KryptonRibbon.HideCaptionArea = true;
						this.KryptonRibbon.HideRibbonSize = new System.Drawing.Size(0, 0);
						this.KryptonRibbon.InDesignHelperMode = true;
						this.KryptonRibbon.Name = "KryptonRibbon";
						this.KryptonRibbon.QATLocation = ComponentFactory.Krypton.Ribbon.QATLocation.Hidden;
						this.KryptonRibbon.QATUserChange = false;
						this.KryptonRibbon.RibbonAppButton.AppButtonShowRecentDocs = false;
						this.KryptonRibbon.RibbonAppButton.AppButtonVisible = false;
						this.KryptonRibbon.RibbonTabs.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab[] {
            this.kryptonRibbonTab1});
						this.KryptonRibbon.SelectedTab = this.kryptonRibbonTab1;
						this.KryptonRibbon.ShowMinimizeButton = false;
						this.KryptonRibbon.Size = new System.Drawing.Size(1239, 89);
						this.KryptonRibbon.TabIndex = 7;
						// 
						// kryptonRibbonTab1
						// 
						this.kryptonRibbonTab1.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
            this.clockGroup,
            this.MicRibbonGroup,
            this.SelectRibbonGroup,
            this.UnselectRibbonGroup,
            this.toolbarRibbonGroup,
            this.emergencyGroup,
            this.customButtonRibbonGroup,
            this.tabButtonGroup});
						this.kryptonRibbonTab1.Tag = "AppContext";
						this.kryptonRibbonTab1.Text = "Screen";
						// 
						// clockGroup
						// 
						this.clockGroup.AllowCollapsed = false;
						this.clockGroup.DialogBoxLauncher = false;
						this.clockGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.clockTriple});
						this.clockGroup.ShowTitle = false;
						this.clockGroup.TextLine1 = "Clock Control";
						this.clockGroup.Visible = false;
						// 
						// clockTriple
						// 
						this.clockTriple.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupCustomControl1});
						this.clockTriple.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// kryptonRibbonGroupCustomControl1
						// 
						this.kryptonRibbonGroupCustomControl1.CustomControl = this.clockControl1;
						// 
						// clockControl1
						// 
						this.clockControl1.AutoSize = true;
						this.clockControl1.Location = new System.Drawing.Point(17, 4);
						this.clockControl1.Name = "clockControl1";
						this.clockControl1.Size = new System.Drawing.Size(119, 79);
						this.clockControl1.TabIndex = 11;
						this.clockControl1.TabStop = false;
						// 
						// MicRibbonGroup
						// 
						this.MicRibbonGroup.AllowCollapsed = false;
						this.MicRibbonGroup.DialogBoxLauncher = false;
						this.MicRibbonGroup.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.MicRibbonGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.micRibbonTriple});
						this.MicRibbonGroup.MinimumWidth = 100;
						this.MicRibbonGroup.ShowTitle = true;
						this.MicRibbonGroup.TextLine1 = "Microphone";
						// 
						// micRibbonTriple
						// 
						this.micRibbonTriple.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.micRibbonTriple.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.MicTrackBar});
						this.micRibbonTriple.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// MicTrackBar
						// 
						this.MicTrackBar.MaximumLength = 55;
						this.MicTrackBar.MinimumLength = 55;
						this.MicTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
						this.MicTrackBar.TrackBarSize = ComponentFactory.Krypton.Toolkit.PaletteTrackBarSize.Large;
						// 
						// SelectRibbonGroup
						// 
						this.SelectRibbonGroup.AllowCollapsed = false;
						this.SelectRibbonGroup.DialogBoxLauncher = false;
						this.SelectRibbonGroup.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.SelectRibbonGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple1});
						this.SelectRibbonGroup.MinimumWidth = 100;
						this.SelectRibbonGroup.ShowTitle = true;
						this.SelectRibbonGroup.TextLine1 = "Radio";
						// 
						// kryptonRibbonGroupTriple1
						// 
						this.kryptonRibbonGroupTriple1.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.kryptonRibbonGroupTriple1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.SelectTrackBar});
						this.kryptonRibbonGroupTriple1.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// SelectTrackBar
						// 
						this.SelectTrackBar.MaximumLength = 55;
						this.SelectTrackBar.MinimumLength = 55;
						this.SelectTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
						this.SelectTrackBar.TrackBarSize = ComponentFactory.Krypton.Toolkit.PaletteTrackBarSize.Large;
						// 
						// UnselectRibbonGroup
						// 
						this.UnselectRibbonGroup.AllowCollapsed = false;
						this.UnselectRibbonGroup.DialogBoxLauncher = false;
						this.UnselectRibbonGroup.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.UnselectRibbonGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple2});
						this.UnselectRibbonGroup.MinimumWidth = 100;
						this.UnselectRibbonGroup.ShowTitle = true;
						this.UnselectRibbonGroup.TextLine1 = "Phone";
						// 
						// kryptonRibbonGroupTriple2
						// 
						this.kryptonRibbonGroupTriple2.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Far;
						this.kryptonRibbonGroupTriple2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.UnselectTrackBar});
						this.kryptonRibbonGroupTriple2.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// UnselectTrackBar
						// 
						this.UnselectTrackBar.MaximumLength = 55;
						this.UnselectTrackBar.MinimumLength = 55;
						this.UnselectTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
						this.UnselectTrackBar.TrackBarSize = ComponentFactory.Krypton.Toolkit.PaletteTrackBarSize.Large;
						// 
						// toolbarRibbonGroup
						// 
						this.toolbarRibbonGroup.AllowCollapsed = false;
						this.toolbarRibbonGroup.DialogBoxLauncher = false;
						this.toolbarRibbonGroup.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.toolbarRibbonGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.mainButtonsTriple,
            this.systemWarningTriple});
						this.toolbarRibbonGroup.ShowTitle = false;
						// 
						// mainButtonsTriple
						// 
						this.mainButtonsTriple.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.archiveButton,
            this.reportsButton});
						this.mainButtonsTriple.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// archiveButton
						// 
						this.archiveButton.ImageLarge = ((System.Drawing.Image)(resources.GetObject("archiveButton.ImageLarge")));
						this.archiveButton.MinWidth = 75;
						this.archiveButton.TextLine1 = "View Activity";
						this.archiveButton.Click += new EventHandler(this.kryptonRibbonGroupButton3_Click);
						// 
						// reportsButton
						// 
						this.reportsButton.ImageLarge = ((System.Drawing.Image)(resources.GetObject("reportsButton.ImageLarge")));
						this.reportsButton.MinWidth = 75;
						this.reportsButton.TextLine1 = "View Reports";
						this.reportsButton.Click += new EventHandler(this.reportsButton_Click);
						// 
						// systemWarningTriple
						// 
						this.systemWarningTriple.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// emergencyGroup
						// 
						this.emergencyGroup.AllowCollapsed = false;
						this.emergencyGroup.DialogBoxLauncher = false;
						this.emergencyGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.emergencyTriple});
						this.emergencyGroup.ShowTitle = false;
						this.emergencyGroup.Visible = false;
						// 
						// emergencyTriple
						// 
						this.emergencyTriple.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.emerg1Button,
            this.emerge2Button});
						this.emergencyTriple.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// emerg1Button
						// 
						this.emerg1Button.ImageLarge = ((System.Drawing.Image)(resources.GetObject("emerg1Button.ImageLarge")));
						this.emerg1Button.MinWidth = 0;
						this.emerg1Button.TextLine1 = "Emergrency Alert";
						// 
						// emerge2Button
						// 
						this.emerge2Button.ImageLarge = ((System.Drawing.Image)(resources.GetObject("emerge2Button.ImageLarge")));
						this.emerge2Button.MinWidth = 0;
						this.emerge2Button.TextLine1 = "Plan Button Label";
						// 
						// customButtonRibbonGroup
						// 
						this.customButtonRibbonGroup.AllowCollapsed = false;
						this.customButtonRibbonGroup.DialogBoxLauncher = false;
						this.customButtonRibbonGroup.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Centre;
						this.customButtonRibbonGroup.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple5});
						this.customButtonRibbonGroup.ShowTitle = false;
						this.customButtonRibbonGroup.TextLine1 = "Screen";
						this.customButtonRibbonGroup.Visible = false;
						// 
						// kryptonRibbonGroupTriple5
						// 
						this.kryptonRibbonGroupTriple5.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupButton1,
            this.kryptonRibbonGroupButton4,
            this.kryptonRibbonGroupButton5});
						this.kryptonRibbonGroupTriple5.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
						// 
						// kryptonRibbonGroupButton1
						// 
						this.kryptonRibbonGroupButton1.ImageLarge = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton1.ImageLarge")));
						this.kryptonRibbonGroupButton1.MinWidth = 75;
						this.kryptonRibbonGroupButton1.TextLine1 = "Button 1 Label";
						this.kryptonRibbonGroupButton1.Visible = false;
						// 
						// kryptonRibbonGroupButton4
						// 
						this.kryptonRibbonGroupButton4.ImageLarge = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton4.ImageLarge")));
						this.kryptonRibbonGroupButton4.MinWidth = 75;
						this.kryptonRibbonGroupButton4.TextLine1 = "Button 2 Label";
						this.kryptonRibbonGroupButton4.Visible = false;
						// 
						// kryptonRibbonGroupButton5
						// 
						this.kryptonRibbonGroupButton5.ImageLarge = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton5.ImageLarge")));
						this.kryptonRibbonGroupButton5.MinWidth = 75;
						this.kryptonRibbonGroupButton5.TextLine1 = "Button 3 Label";
						this.kryptonRibbonGroupButton5.Visible = false;
						// 
						// tabButtonGroup
						// 
						this.tabButtonGroup.AllowCollapsed = false;
						this.tabButtonGroup.DialogBoxLauncher = false;
						this.tabButtonGroup.ShowTitle = false;
						this.tabButtonGroup.TextLine1 = "ribbonButtonGroup1";
						this.tabButtonGroup.Visible = false;
						// 
						// reportAProblemToolStripMenuItem
						// 
						this.reportAProblemToolStripMenuItem.Enabled = false;
						this.reportAProblemToolStripMenuItem.Name = "reportAProblemToolStripMenuItem";
						this.reportAProblemToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
						this.reportAProblemToolStripMenuItem.Visible = false;
						this.reportAProblemToolStripMenuItem.Text = "Report a Bug...";
						this.reportAProblemToolStripMenuItem.Click += new EventHandler(this.reportAProblemToolStripMenuItem_Click);
						// 
						// TurboVUi_Dispatch
						// 
						this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.ClientSize = new System.Drawing.Size(1239, 474);
						this.Controls.Add(this.mainPanel);
						this.Controls.Add(this.KryptonRibbon);
						this.Controls.Add(this.menuStrip);
						this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
						this.IsMdiContainer = true;
						this.Name = "TurboVUi_Dispatch";
						this.Text = "Turbo V-Uí";
						this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
						this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TurboVUi_Dispatch_FormClosing);
						this.Load += new EventHandler(this.TurboVUi_Dispatch_Load);
						this.SizeChanged += new EventHandler(this.TurboVUi_Dispatch_SizeChanged);
						((ISupportInitialize)(this.mainPanel)).EndInit();
						this.mainPanel.ResumeLayout(false);
						((ISupportInitialize)(this.tabControl1)).EndInit();
						this.tabControl1.ResumeLayout(false);
						((ISupportInitialize)(this.kryptonPage2)).EndInit();
						this.menuStrip.ResumeLayout(false);
						this.menuStrip.PerformLayout();
						((ISupportInitialize)(this.KryptonRibbon)).EndInit();
						this.ResumeLayout(false);
						this.PerformLayout();
				}
	}
}
