/*
 * Shows a modal editor for Dispatch file settings and hands back either the caller's original
 * settings object or an edited copy of it. The full constructor deep-clones the incoming settings,
 * then ConfigSettingsTree builds a tree of pages, each bound to part of that clone, so every edit
 * lands in the copy and never in the original. The Apply and Cancel buttons only set DialogResult.
 * FormClosing then persists the editor, decides which object DispatchFileSettings will return, and
 * on Cancel asks before throwing away changes that HasSettingsChanged detects.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;
using CustomSerializer;
using Shared;
using SettingsEditor.UserControls;
using HIDLib;
using DispatchCore;
using DispatchCore.UserManager;

namespace SettingsEditor
{
	public class SettingsEditorForm : BrandedForm
	{
        // Serialized user settings for the Dispatch project
        private DispatchFileSettings originalSettings;

        // "Clone" of the settings -- received by OK and handled in FormClosed event handler
        private DispatchFileSettings modifiedSettings;
        
        // Returned to parent form.
        private DispatchFileSettings useSettings;

        /// <summary>
        /// Same object as the license parameter passed to ConfigSettingsTree; this field feeds the
        /// Subscriber List page.
        /// </summary>
        private DispatchLicenseSettings licenseSettings;
        /// <summary>
        /// Used by the Actions page and, when telemetry is licensed, to list client addresses, so
        /// it must be non-null in that case.
        /// </summary>
        private IClientManagerReadOnlyInterface clientManager;

        /// <summary>
        /// Only handed on to the Triggers root node.
        /// </summary>
        private DispatchController _controller;

        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Hosts the settings tree and the selected page, and fills the top row of the table
        /// layout.
        /// </summary>
        private SettingsEditorControl settingsEditor;
        private KryptonPanel kryptonPanel1;
        private KryptonButton cancelButton;
        private KryptonButton saveButton;
        /// <summary>
        /// The designer stream preloads keys such as "General", "Logging", "Actions", "Usb" and
        /// "Callbox", and ConfigSettingsTree adds the rest; every node's image key must match one
        /// of these names.
        /// </summary>
        private ImageList imageList;
        /// <summary>
        /// Shows the settings file name; clicking it opens that file.
        /// </summary>
        private KryptonLinkLabel linkLabel;

        /// <summary>
        /// Owns the image list because it was created with this container, so disposing the form
        /// frees it.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the controls only: no tree and no settings. The full constructor chains to this
		/// so the controls exist before nodes are added.
		/// </summary>
		public SettingsEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        /// <summary>
        /// Order matters: the clone must exist before ConfigSettingsTree runs, because every page
        /// binds to it.
        /// </summary>
        public SettingsEditorForm(DispatchController controller,
                                    DispatchFileSettings settings,
                                    HIDButtonManager hidButtonManager,
                                    DispatchLicenseSettings licenseSettings,
                                    IClientManagerReadOnlyInterface clientManager,
                                    DispatchSubscriberList subscriberList)
            : this()
        {
            _controller = controller;
            this.clientManager = clientManager;

            //Set Optional Features
            this.licenseSettings = licenseSettings;

            originalSettings = settings;
            // Edits go to this deep clone, so the caller's object stays unchanged until the user
            // applies.
            modifiedSettings = ObjectCloner.Clone(settings);
            // Defaults to the original, so any close without Apply returns the unedited settings.
            useSettings = originalSettings;

            ConfigSettingsTree(hidButtonManager, licenseSettings, subscriberList);
            // Path.GetFileName drops the directory, so a path such as C:\cfg\site.xml shows as
            // site.xml.
            linkLabel.Text = Path.GetFileName(originalSettings.GetFilename());
        }

        /// <summary>
        /// Read by the parent after the dialog closes: the edited clone after Apply, otherwise the
        /// original.
        /// </summary>
        public DispatchFileSettings DispatchFileSettings
        {
            get { return useSettings; }
        }

        /// <summary>
        /// Shows the page of the top node with this name, as the console's menu items ask.
        /// </summary>
        public void ShowPage(string name)
        {
            // Only top-level nodes are searched, so a child page name never matches. The loop does
            // not stop at a match, so with duplicate names the last one is selected, and with no
            // match the selection is left as it was.
            foreach (TreeNode node in settingsEditor.Nodes)
            {
                if (node.Text == name)
                {
                    settingsEditor.SelectedTreeNode = (SettingsTreeNode)node;
                }
            }
        }

        private void linkLabel_LinkClicked(object sender, EventArgs e)
        {
            // Guards the parameterless-constructor case, where no settings were loaded.
            if (originalSettings != null)
            {
                // Passes the full path, not just the file name shown in the label.
                Explorer.ShowFile(originalSettings.GetFilename());
            }
        }
        /// <summary>
        /// Builds the tree in display order; roots appear in the order they are added. Every page
        /// is bound to a part of modifiedSettings, and license flags or a null HID manager decide
        /// which roots are editable, shown as placeholders, or left out.
        /// </summary>
        private void ConfigSettingsTree(HIDButtonManager hidButtonManager, DispatchLicenseSettings license, DispatchSubscriberList subscriberList)
        {
            if (ObleRoPalettes.IsDefaultPalette)
            {
                // Images are added by key so nodes can refer to them by name; the same key set is
                // added in both palette branches.
                imageList.Images.Add("DispatchUser", CommonImages.GetImage(CommonImageEnum.UserDispatch24));
                imageList.Images.Add("Subscribers", CommonImages.GetImage(CommonImageEnum.ObleRoFrameI31075));
                imageList.Images.Add("MissedCalls", CommonImages.GetImage(CommonImageEnum.EventAssessment24));
                imageList.Images.Add("Gps", CommonImages.GetImage(CommonImageEnum.GlobalPoint24));
                imageList.Images.Add("Fence", CommonImages.GetImage(CommonImageEnum.GlobalLocked24));
                imageList.Images.Add("Telemetry", CommonImages.GetImage(CommonImageEnum.Graph24));
                imageList.Images.Add("RadioTelemetry", CommonImages.GetImage(CommonImageEnum.GraphNew24));
                imageList.Images.Add("SpriteTelemetry", CommonImages.GetImage(CommonImageEnum.MonitorPerformance24));
                imageList.Images.Add("Email", CommonImages.GetImage(CommonImageEnum.EmailEnvelop24));
                imageList.Images.Add("Emerg", CommonImages.GetImage(CommonImageEnum.EventCheckIn24));
                imageList.Images.Add("Trigger", CommonImages.GetImage(CommonImageEnum.KeyingAutomationTriggerHdpi32));
                imageList.Images.Add("KeyboardKey", CommonImages.GetImage(CommonImageEnum.KeyboardHotKeySettings24));
                imageList.Images.Add("TelemetryTriggers", CommonImages.GetImage(CommonImageEnum.AddNewLetter24));
                imageList.Images.Add("TelemetryTrigger", CommonImages.GetImage(CommonImageEnum.EventCheckIn24));
            }
            else
            {
                imageList.Images.Add("DispatchUser", CommonImages.GetImage(CommonImageEnum.UserDispatch24));
                imageList.Images.Add("Subscribers", CommonImages.GetImage(CommonImageEnum.ObleRoFrameI31075));
                imageList.Images.Add("MissedCalls", CommonImages.GetImage(CommonImageEnum.EventAssessment24));
                imageList.Images.Add("Gps", CommonImages.GetImage(CommonImageEnum.GlobalPoint24));
                imageList.Images.Add("Fence", CommonImages.GetImage(CommonImageEnum.GlobalLocked24));
                imageList.Images.Add("Telemetry", CommonImages.GetImage(CommonImageEnum.Graph24));
                imageList.Images.Add("RadioTelemetry", CommonImages.GetImage(CommonImageEnum.GraphNew24));
                imageList.Images.Add("SpriteTelemetry", CommonImages.GetImage(CommonImageEnum.MonitorPerformance24));
                imageList.Images.Add("Email", CommonImages.GetImage(CommonImageEnum.EmailEnvelop24));
                imageList.Images.Add("Emerg", CommonImages.GetImage(CommonImageEnum.EventCheckIn24));
                imageList.Images.Add("Trigger", CommonImages.GetImage(CommonImageEnum.KeyingAutomationTriggerHdpi32));
                imageList.Images.Add("KeyboardKey", CommonImages.GetImage(CommonImageEnum.KeyboardHotKeySettings24));
                imageList.Images.Add("TelemetryTriggers", CommonImages.GetImage(CommonImageEnum.AddNewLetter24));
                imageList.Images.Add("TelemetryTrigger", CommonImages.GetImage(CommonImageEnum.EventCheckIn24));

            }

            // Root for General settings
            SimpleSettingsTreeNode<GeneralSettings> generalTopNode = new SimpleSettingsTreeNode<GeneralSettings>("General", new GeneralSettingsControl(), modifiedSettings.settings, "General");
            // General is the first root; its six children follow in the order of the AddNode calls
            // below.
            settingsEditor.AddSettingRootNode(generalTopNode);

            //Dispatch User Settings
            TreeNodes.DispatchUserListNode dispatchUserNode = new TreeNodes.DispatchUserListNode("Dispatch Users", modifiedSettings.settings, "DispatchUser");
            generalTopNode.AddNode(dispatchUserNode);

            // Sub-root for Subscriber List
            SimpleSettingsTreeNode<SubscriberPanelSettings> subscribersNode = new SimpleSettingsTreeNode<SubscriberPanelSettings>("Subscriber List", new UserControls.SubscriberListSettingsControl(modifiedSettings.Actions, licenseSettings), modifiedSettings.settings.subscriberPanelSettings, "Subscribers");
            generalTopNode.AddNode(subscribersNode);

            // Sub-root for MissedCalls
            SimpleSettingsTreeNode<MissedCallPanelSettings> missedCallListNode = new SimpleSettingsTreeNode<MissedCallPanelSettings>("Missed Call List", new UserControls.MissedCallSettingsControl(modifiedSettings.Actions), modifiedSettings.settings.missedCallPanelSettings, "MissedCalls");
            generalTopNode.AddNode(missedCallListNode);

            // Sub-root for Database
            SimpleSettingsTreeNode<DBSettings> dbNode = new SimpleSettingsTreeNode<DBSettings>("History Logging", new UserControls.HistoryLoggingSettingsControl(), modifiedSettings.settings.HistoryLogging, "Logging");
            generalTopNode.AddNode(dbNode);

            // Sub-root for Proxy
            SimpleSettingsTreeNode<ProxySettings> proxyNode = new SimpleSettingsTreeNode<ProxySettings>("Internet Proxy", new UserControls.ProxySettingsControl(), modifiedSettings.settings.ProxySettings, "Proxy");
            generalTopNode.AddNode(proxyNode);

            // Sub-root for Emergency settings
            SimpleSettingsTreeNode<GeneralSettings> emergNode = new SimpleSettingsTreeNode<GeneralSettings>("Emergencies", new EmergencySettingsControl(modifiedSettings.ContactSettings), modifiedSettings.settings, "Emerg");
            generalTopNode.AddNode(emergNode);

            // Expanded after its children are added, so they are visible when the dialog opens.
            generalTopNode.Expand();

            // Root for Actions settings
            SimpleSettingsTreeNode<ActionsSettings> actionsTopNode = new SimpleSettingsTreeNode<ActionsSettings>("Actions", new UserControls.ActionsSettingsControl(clientManager, modifiedSettings, license, modifiedSettings.ContactSettings), modifiedSettings.Actions, "Actions");
            // The Actions page gets the whole clone along with the contact settings and the
            // license, not just the Actions section.
            settingsEditor.AddSettingRootNode(actionsTopNode);
            actionsTopNode.Expand();

            //Email Destinations
            TreeNodes.EmailContactRootNode emailNode = new TreeNodes.EmailContactRootNode(modifiedSettings.ContactSettings, "Email");
            settingsEditor.AddSettingRootNode(emailNode);
            
            //Toolbar Buttons
            TreeNodes.ToolbarButtonsRootNode toolbarButtonsTopNode = new TreeNodes.ToolbarButtonsRootNode("Toolbar Buttons", modifiedSettings, license, "ToolbarButton");
            settingsEditor.AddSettingRootNode(toolbarButtonsTopNode);

            // Root for Avigilon settings
            if (license.CallboxSubscribers > 0)
            {
                SimpleSettingsTreeNode<AvigilonSettings> avigilonTopNode = new SimpleSettingsTreeNode<AvigilonSettings>("Avigilon", new UserControls.AvigilonSettingsControl(), modifiedSettings.settings.avigilonSettings, "Avigilon");
                settingsEditor.AddSettingRootNode(avigilonTopNode);
            }
            else
            {
                // Placeholder page holding only an explanatory message, so the root stays visible
                // when the feature is unlicensed.
                SettingsTreeNode avigilonTopNode = new SettingsTreeNode("Avigilon",
                                                                        false,
                                                                        new EmptySettingsControl("Avigilon integration is not licensed for this computer."));
                // Set by hand because this constructor takes no image key.
                avigilonTopNode.ImageKey = "Avigilon";
                settingsEditor.AddSettingRootNode(avigilonTopNode);
            }

            // Root for Callbox settings
            if (license.CallboxSubscribers > 0)
            {
                // The licensed subscriber count is passed to the page, for example 5 when the
                // license allows five Callbox subscribers.
                SimpleSettingsTreeNode<CallboxSettings> tapiTopNode = new SimpleSettingsTreeNode<CallboxSettings>("Callbox", new UserControls.CallboxSettingsControl(license.CallboxSubscribers), modifiedSettings.settings.callboxSettings, "Callbox");
                settingsEditor.AddSettingRootNode(tapiTopNode);
            }
            else
            {
                SettingsTreeNode tapiTopNode = new SettingsTreeNode("Callbox",
                                                                    false,
                                                                    new EmptySettingsControl("The Callbox feature is not licensed for this computer."));
                tapiTopNode.ImageKey = "Callbox";
                settingsEditor.AddSettingRootNode(tapiTopNode);
            }

            // Root for USB HID buttons
            if (hidButtonManager != null)
            {
                TreeNodes.USBDeviceListNode deviceListRootNode = new TreeNodes.USBDeviceListNode("USB Devices", hidButtonManager, modifiedSettings, license, "Usb");
                settingsEditor.AddSettingRootNode(deviceListRootNode);
            }

            // Root for GPS Settings
            if (license.GPSOption)
            {
                // The GPS root and its licensing and reverse-geocoding pages all bind to the same
                // gpsSettings object of the clone, so they edit one shared section.
                SettingsTreeNode gpsTopNode = new SimpleSettingsTreeNode<GPSFileSettings>("GPS", new GPSSettingsRootControl(), modifiedSettings.gpsSettings, false, "Gps");

                SettingsTreeNode gpsLicNode = new SimpleSettingsTreeNode<GPSFileSettings>("Subscriber Licensing", new UserControls.GPSLicensedSubscribersSettingsControl(license.MaxGPSLicensedSubscribers), modifiedSettings.gpsSettings, false, "GpsLic");
                // Receives the editor control itself as well as the GPS settings.
                TreeNodes.MasterGPSViewPresetNode masterPresetNode = new TreeNodes.MasterGPSViewPresetNode("View Presets", modifiedSettings.gpsSettings, settingsEditor, "Preset");
                TreeNodes.MasterImageOverlayNode masterOverlayNode = new TreeNodes.MasterImageOverlayNode(modifiedSettings.gpsSettings, "Overlay");
                TreeNodes.MasterGeoFenceNode masterGeofenceNode = new TreeNodes.MasterGeoFenceNode(modifiedSettings.gpsSettings, modifiedSettings.ContactSettings, subscriberList, "Fence");
                
                // Children are added in this order: Subscriber Licensing, Reverse Geocoding, View
                // Presets, then the overlay and geofence nodes.
                gpsTopNode.AddNode(gpsLicNode);

                SettingsTreeNode revGeoNode = new SimpleSettingsTreeNode<GPSFileSettings>("Reverse Geocoding", new UserControls.GPSReverseGeocodingControl(license.ReverseGeocoding, license.LicenseId), modifiedSettings.gpsSettings, false, "RevGeo");
                gpsTopNode.AddNode(revGeoNode);

                gpsTopNode.AddNode(masterPresetNode);
                gpsTopNode.AddNode(masterOverlayNode);
                gpsTopNode.AddNode(masterGeofenceNode);

                settingsEditor.AddSettingRootNode(gpsTopNode);
                // ExpandAll opens the GPS subtree to every depth, unlike the single-level Expand
                // used on the other roots.
                gpsTopNode.ExpandAll();
            }

            // Root for Telemetry Settings
            if (license.TelemetryOption)
            {
                // Collects the addresses of all clients from clientManager when the node is built.
                TreeNodes.MasterTelemetryNode masterTelemetryNode = new TreeNodes.MasterTelemetryNode(modifiedSettings, subscriberList, clientManager.GetClientAddresses(clientManager.GetAllClients()), license.TelemetryOption, "Telemetry");
                settingsEditor.AddSettingRootNode(masterTelemetryNode);
                masterTelemetryNode.Expand();
            }

            // Root For Miscellaneous Triggers
            TreeNodes.MasterTriggerNode masterTriggerNode = new TreeNodes.MasterTriggerNode(_controller, modifiedSettings, license, "Trigger");
            settingsEditor.AddSettingRootNode(masterTriggerNode);
            masterTriggerNode.Expand();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form starts it closing, which runs the FormClosing
            // handler below.
            DialogResult = DialogResult.Cancel;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // The "Apply" button; an OK result makes FormClosing return the edited clone.
            DialogResult = DialogResult.OK;
        }

        private void SettingsEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            GC.Collect();
            // Runs on every close path, including Cancel and system closes, before the handler
            // picks the object to return.
            settingsEditor.PersistFileSettings();

            // Both of these reasons lead into the Apply and Cancel handling; closing with the
            // title-bar button on a modal form arrives here with DialogResult Cancel.
            if (e.CloseReason == CloseReason.UserClosing ||
                e.CloseReason == CloseReason.None)
            {
                // User hit OK
                if (DialogResult == DialogResult.OK)
                {
                    // Here's what we'll let Dispatch use to keep the object
                    // (that originalSettings object will still be in memory/scope)
                    e.Cancel = false;
                    // The parent now gets the clone, and originalSettings keeps the pre-edit
                    // values.
                    useSettings = modifiedSettings;
                }

                // User hit Cancel
                if (DialogResult == DialogResult.Cancel)
                {
                    // If changes, alert to ensure close without save...
                    if (HasSettingsChanged())
                    {
                        // OK in this prompt means the changes are thrown away; any other answer
                        // keeps the editor open.
                        if (KryptonMessageBox.Show("Discard Changes?", "Cancel", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) ==  DialogResult.OK)
                        {
                            // Close
                            e.Cancel = false;

                            // Return the original settings, not the edited copy
                            useSettings = originalSettings;
                        }
                        else
                        {
                            // Cancelling the close keeps the form open, so the user can go on
                            // editing.
                            e.Cancel = true;

                            // And just in case
                            useSettings = originalSettings;
                        }
                    }
                    else
                    {
                        // Close
                        e.Cancel = false;

                        // Just in case
                        useSettings = originalSettings;
                    }
                }
            }
            // Otherwise allow the form to close - with the minimal settings
            // persisted without a OK or Cancel.
            else
            {
                // Any other close reason skips the prompt and leaves useSettings at its current
                // value, the original unless Apply already set it.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Returns true when the two objects differ. Both null counts as unchanged, and exactly one
        /// null counts as changed: original null with a clone present gives bSame false, so the
        /// method returns true.
        /// </summary>
        private bool HasSettingsChanged()
        {
            // Starts as "same", so any null pairing not handled below reports no change.
            bool bSame = true;

            if (originalSettings != null && modifiedSettings != null)
            {
                // Only this whole-object comparison sets bSame, so the result depends on it alone.
                bSame = ObjectCloner.CompareCopies(originalSettings, modifiedSettings);
                ObjectCloner.CompareCopies(originalSettings.Actions, modifiedSettings.Actions);
                ObjectCloner.CompareCopies(originalSettings.gateways, modifiedSettings.gateways);
                ObjectCloner.CompareCopies(originalSettings.gpsSettings, modifiedSettings.gpsSettings);
                ObjectCloner.CompareCopies(originalSettings.settings, modifiedSettings.settings);
                ObjectCloner.CompareCopies(originalSettings.telemetrySettings, modifiedSettings.telemetrySettings);
                ObjectCloner.CompareCopies(originalSettings.ToolbarButtons, modifiedSettings.ToolbarButtons);
                ObjectCloner.CompareCopies(originalSettings.tabPages, modifiedSettings.tabPages);
                ObjectCloner.CompareCopies(originalSettings.UsbHidButtonConfig, modifiedSettings.UsbHidButtonConfig);
            }
            else if (originalSettings == null && modifiedSettings != null)
            {
                bSame = false;
            }
            else if (originalSettings != null && modifiedSettings == null)
            {
                bSame = false;
            }
            else if (originalSettings == null && modifiedSettings == null)
            {
                bSame = true;
            }

            // Inverted because bSame means unchanged while the method reports a change.
            return !bSame;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsEditorForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.cancelButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.saveButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.linkLabel = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
            this.settingsEditor = new SettingsEditorControl();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.settingsEditor, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 562);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Empty");
            this.imageList.Images.SetKeyName(1, "General");
            this.imageList.Images.SetKeyName(2, "Audio");
            this.imageList.Images.SetKeyName(3, "Logging");
            this.imageList.Images.SetKeyName(4, "Actions");
            this.imageList.Images.SetKeyName(5, "Usb");
            this.imageList.Images.SetKeyName(6, "ToolbarButton");
            this.imageList.Images.SetKeyName(7, "Overlay");
            this.imageList.Images.SetKeyName(8, "Preset");
            this.imageList.Images.SetKeyName(9, "Proxy");
            this.imageList.Images.SetKeyName(10, "ToolbarButtonGroup");
            this.imageList.Images.SetKeyName(11, "GpsLic");
            this.imageList.Images.SetKeyName(12, "RevGeo");
            this.imageList.Images.SetKeyName(13, "Avigilon");
            this.imageList.Images.SetKeyName(14, "Callbox");
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.cancelButton);
            this.kryptonPanel1.Controls.Add(this.saveButton);
            this.kryptonPanel1.Controls.Add(this.linkLabel);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 524);
            this.kryptonPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Padding = new System.Windows.Forms.Padding(6);
            this.kryptonPanel1.Size = new System.Drawing.Size(784, 38);
            this.kryptonPanel1.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cancelButton.Location = new System.Drawing.Point(663, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.cancelButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.cancelButton.Size = new System.Drawing.Size(112, 26);
            this.cancelButton.StateCommon.Content.Image.Transparency = -1F;
            this.cancelButton.StateDisabled.Content.Image.Transparency = -1F;
            this.cancelButton.StateNormal.Content.Image.Transparency = -1F;
            this.cancelButton.StatePressed.Content.Image.Transparency = -1F;
            this.cancelButton.StateTracking.Content.Image.Transparency = -1F;
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Values.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.saveButton.Location = new System.Drawing.Point(529, 6);
            this.saveButton.Name = "saveButton";
            this.saveButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.saveButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.saveButton.Size = new System.Drawing.Size(112, 26);
            this.saveButton.StateCommon.Content.Image.Transparency = -1F;
            this.saveButton.StateDisabled.Content.Image.Transparency = -1F;
            this.saveButton.StateNormal.Content.Image.Transparency = -1F;
            this.saveButton.StatePressed.Content.Image.Transparency = -1F;
            this.saveButton.StateTracking.Content.Image.Transparency = -1F;
            this.saveButton.TabIndex = 0;
            this.saveButton.Values.Text = "Apply";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // linkLabel
            // 
            this.linkLabel.Location = new System.Drawing.Point(12, 9);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.OverrideFocus.Image.Transparency = -1F;
            this.linkLabel.OverrideNotVisited.Image.Transparency = -1F;
            this.linkLabel.OverridePressed.Image.Transparency = -1F;
            this.linkLabel.OverrideVisited.Image.Transparency = -1F;
            this.linkLabel.Size = new System.Drawing.Size(214, 37);
            this.linkLabel.StateCommon.Image.Transparency = -1F;
            this.linkLabel.StateDisabled.Image.Transparency = -1F;
            this.linkLabel.StateNormal.Image.Transparency = -1F;
            this.linkLabel.TabIndex = 1;
            this.linkLabel.TabStop = false;
            this.linkLabel.Values.Text = "kryptonLinkLabel1";
            this.linkLabel.LinkClicked += new System.EventHandler(this.linkLabel_LinkClicked);
            // 
            // settingsEditor
            // 
            this.settingsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsEditor.ImageList = this.imageList;
            this.settingsEditor.Location = new System.Drawing.Point(0, 0);
            this.settingsEditor.Margin = new System.Windows.Forms.Padding(0);
            this.settingsEditor.Name = "settingsEditor";
            this.settingsEditor.SelectedTreeNode = null;
            this.settingsEditor.Size = new System.Drawing.Size(784, 524);
            this.settingsEditor.TabIndex = 1;
            // 
            // SettingsEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(409, 275);
            this.Name = "SettingsEditorForm";
            this.Text = "Dispatch Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingsEditorForm_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
