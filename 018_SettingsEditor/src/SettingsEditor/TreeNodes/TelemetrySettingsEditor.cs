/*
 * Builds the telemetry branch of the settings tree. A "Telemetry" root holds an "IO Modules" node
 * and a "Pin Monitor & Control" node. They turn each entry of the shared
 * DispatchFileSettings.telemetrySettings into a device node or a pin-config node, and add new
 * entries to it. When telemetry is unlicensed, these labels get " (unlicensed)" and no add menu
 * items are offered. Leaf nodes allow F2 renaming, accepted only when no other entry in the same
 * list has that FriendlyName. They also allow deletion after a Yes/No prompt, which removes the
 * entry from telemetrySettings before removing the node.
 */
using System;
using System.Windows.Forms;
using SettingsEditor.UserControls;
using SelvoRix;
using TurboVUi;
using DispatchCore.UserManager;
using System.Drawing;

namespace SettingsEditor.TreeNodes {
	/// <summary>
	/// Root of the telemetry branch; an unlicensed root shows as "Telemetry (unlicensed)".
	/// </summary>
	public class MasterTelemetryNode: SimpleSettingsTreeNode<object> {
		bool isTelemetryLicensed;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		
		public MasterTelemetryNode(DispatchFileSettings dispatchSettings, DispatchSubscriberList subscriberList, ObleRoClientConnectionDefinition[] endpoints, bool telemetryLicensed, string imageKey): 
			base("Telemetry" + (telemetryLicensed?"":" (unlicensed)"), new TelemetryLicensePanel(telemetryLicensed), null, imageKey) {
		
			// Throws before any child is built, so no half-filled branch is made from missing
			// settings.
			if (dispatchSettings==null) {
				throw new ArgumentNullException("Dispatch settings cannot be null.");
			}
			
			this.dispatchSettings = dispatchSettings;
			fileSettings = this.dispatchSettings.telemetrySettings;
			this.isTelemetryLicensed = telemetryLicensed;
				
			// Both children get the image key "Telemetry", whatever imageKey this node received.
			TelemetryModuleCreationNode moduleCreationNode = new TelemetryModuleCreationNode(this.dispatchSettings, subscriberList, endpoints, telemetryLicensed, "Telemetry");
			TelemetryDitialPinCreationNode digitalIONode = new TelemetryDitialPinCreationNode(this.dispatchSettings, telemetryLicensed, "Telemetry");
			
			AddNode(moduleCreationNode);
			AddNode(digitalIONode);
		}
	}
	
	/// <summary>
	/// Parent of one TelemetryDigitalPinConfigNode per DigitalPinControlConfig in
	/// telemetrySettings.digitalPinConfig.
	/// </summary>
	public class TelemetryDitialPinCreationNode: SimpleSettingsTreeNode<object> {
		bool isTelemetryLicensed;
		TelemetryFileSettings fileSettings;
		public const string ADD_DIGITAL_CONTROL="Add Digital Pin Control";
		DispatchFileSettings dispatchSettings;
		public TelemetryDitialPinCreationNode(DispatchFileSettings dispatchSettings, bool telemetryLicensed, string imageKey):
			base("Pin Monitor & Control"+(telemetryLicensed?"":" (unlicensed)"), new TelemetryLicensePanel(telemetryLicensed), null, imageKey) {
			if (dispatchSettings==null) {
				throw new ArgumentNullException("Dispatch settings cannot be null.");
			}
			fileSettings = dispatchSettings.telemetrySettings;
			this.dispatchSettings = dispatchSettings;
			
			this.isTelemetryLicensed = telemetryLicensed;

			// Without a licence, existing pin configs are still listed but none can be added.
			if (isTelemetryLicensed) {
				AddMenuItem(ADD_DIGITAL_CONTROL, new Size(140, 0));
			}
			
			foreach (DigitalPinControlConfig config in dispatchSettings.telemetrySettings.digitalPinConfig) {
				TelemetryDigitalPinConfigNode node = createDigitalPincontrol(config);
				AddNode(node);
			}
			
			Expand();
			OnTreeNodeMenuItemClicked+=treeNodeClicked;
		}
		
		TelemetryDigitalPinConfigNode createDigitalPincontrol(DigitalPinControlConfig config) {
			return new TelemetryDigitalPinConfigNode(dispatchSettings, config);
		}

		DigitalPinControlConfig createPinControlSettings() {
			return new DigitalPinControlConfig();
		}
		
		/// <summary>
		/// A new default config is stored in fileSettings before its node is created, then the node
		/// is selected; this needs the node to be in a TreeView.
		/// </summary>
		void treeNodeClicked(string item) {
			if (item == ADD_DIGITAL_CONTROL) {
				DigitalPinControlConfig settings = createPinControlSettings();
				fileSettings.AddDigitialPinSettings(settings);
				
				TelemetryDigitalPinConfigNode node = createDigitalPincontrol(settings);
				AddNode(node);
				TreeView.SelectedNode = node;
			}
		}
	}
	
	/// <summary>
	/// Leaf node for one digital pin config, edited through a DigitalPinDisplaySettingsControl
	/// bound to the whole telemetrySettings.
	/// </summary>
	public class TelemetryDigitalPinConfigNode: SimpleSettingsTreeNode<DigitalPinControlConfig> {
		public const string DELETE_DIGITAL_CONTROL="Delete";
		DigitalPinControlConfig settings;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		public TelemetryDigitalPinConfigNode(DispatchFileSettings dispatchSettings, DigitalPinControlConfig settings): 
			base(settings.FriendlyName, new DigitalPinDisplaySettingsControl(dispatchSettings.telemetrySettings), settings) {
			
			ImageKey = "Telemetry";
			this.settings = settings;
			this.dispatchSettings = dispatchSettings;
			fileSettings = this.dispatchSettings.telemetrySettings;
			
			IsLabelEditable = true;
			
			OnTreeNodeMenuItemClicked += treeNodeClicked;
			AddMenuItem(DELETE_DIGITAL_CONTROL);
		}
		void treeNodeClicked(string item) {
			if (item == DELETE_DIGITAL_CONTROL) {
				deleteNode();
			}
		}
		/// <summary>
		/// On Yes, the config is removed from telemetrySettings and then the node is removed from
		/// the tree; on No, nothing changes.
		/// </summary>
		void deleteNode() {		
			DialogResult result = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Telemetry Device?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				fileSettings.RemoveDigitalPinConfig(SettingsObject);
				Remove();
			}
		}
		void deleteItm_Click(object sender, System.EventArgs e)
		{
			deleteNode();
		}
		/// <summary>
		/// Case-sensitive exact match over every pin config, this node's own config included, so
		/// keeping the current name also returns false.
		/// </summary>
		bool isUniqueName(string name) {
			bool unique = true;
			foreach (DigitalPinControlConfig setting in fileSettings.digitalPinConfig) {
				if (setting.FriendlyName == name) {
					unique = false;
					break;
				}
			}
			return unique;
		}
		/// <summary>
		/// A duplicate leaves FriendlyName untouched and returns false.
		/// </summary>
		bool changeName(string newName) {
			if (isUniqueName(newName)) {
				settings.FriendlyName = newName;
				return true;
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// Returns changeName's result: true once the new label is stored as FriendlyName, false
		/// for a duplicate.
		/// </summary>
		public override bool OnLabelEdit(string newLabel) {
			return changeName(newLabel);
		}
		
		/// <summary>
		/// F2 starts label editing, and Delete or Backspace prompts for deletion; base handling
		/// runs afterwards in every case.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F2) {
				BeginEdit();
			}
			else if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back) {
				deleteNode();
			}
			base.OnKeyDown(e);
		}	
	}
	
	/// <summary>
	/// "IO Modules" node: lists every device in PinControllerSettings and, when licensed, offers
	/// menu items to add Advantech or SpriteBox devices.
	/// </summary>
	public class TelemetryModuleCreationNode: SimpleSettingsTreeNode<object> {
		bool isTelemetryLicensed;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		/// <summary>
		/// These menu captions also serve as the keys that treeNodeClicked compares against.
		/// </summary>
		const string ADD_ADVANTECH_TELEMETRY_DEVICE="New Advantech";
		const string ADD_SPRITEBOX_TELEMETRY_DEVICE="New SpriteBox";
		readonly DispatchSubscriberList subscriberList;
		ObleRoClientConnectionDefinition[] endpoints;
		
		public TelemetryModuleCreationNode(DispatchFileSettings dispatchSettings, DispatchSubscriberList subscriberList, ObleRoClientConnectionDefinition[] endpoints, bool telemetryLicensed, string imageKey):
			base("IO Modules"+(telemetryLicensed?"":" (unlicensed)"), new TelemetryLicensePanel(telemetryLicensed), null, imageKey) {
			if (dispatchSettings==null) {
				throw new ArgumentNullException("Dispatch settings cannot be null.");
			}
			this.subscriberList = subscriberList;
			this.endpoints = endpoints;
			fileSettings = dispatchSettings.telemetrySettings;
			this.dispatchSettings = dispatchSettings;
			
			this.isTelemetryLicensed = telemetryLicensed;

			// Picks the node type from deviceType. An entry of any other type gets no node but
			// stays in the settings.
			foreach (TelemetryDeviceSettings settings in fileSettings.PinControllerSettings) {
				if (settings.deviceType == TelemetryDeviceType.ADVANTECH) {
					AdvantechTelemetryDeviceNode node = createAdvantechNode(settings);
					AddNode(node);
				}
				else if (settings.deviceType == TelemetryDeviceType.MOTOTRBO_RADIO) {
					RadioTelemetryNode tnode = createRadioNode(settings);
					AddNode(tnode);
				}
				else if (settings.deviceType == TelemetryDeviceType.SPRITEBOX) {
					SpriteBoxTelemetryNode tnode = createSpriteboxNode(settings);
					AddNode(tnode);
				}
			}
			
			if (isTelemetryLicensed) {
				
				AddMenuItem(ADD_ADVANTECH_TELEMETRY_DEVICE, new Size(140, 0));
				AddMenuItem(ADD_SPRITEBOX_TELEMETRY_DEVICE);
			}
			Expand();
			OnTreeNodeMenuItemClicked+=treeNodeClicked;
		}
		/// <summary>
		/// Order matters: the settings are created with a unique name, stored in fileSettings,
		/// wrapped in a node, added, and then selected.
		/// </summary>
		void addAdvantechTelemetryDevice() {
			TelemetryDeviceSettings settings = createNewAdvantechTelemetrySettings();
			fileSettings.AddTelemetryDeviceSettings(settings);
			
			AdvantechTelemetryDeviceNode node = createAdvantechNode(settings);
			AddNode(node);
			Expand();
			TreeView.SelectedNode = node;			
		}
		/// <summary>
		/// createRadioTelemetrySettings does not set the type, so it is set here before the entry
		/// is stored.
		/// </summary>
		void addRadioTelemetryDevice() {
			TelemetryDeviceSettings settings = createRadioTelemetrySettings();
			settings.deviceType = TelemetryDeviceType.MOTOTRBO_RADIO;
			fileSettings.AddTelemetryDeviceSettings(settings);
			
			RadioTelemetryNode node = createRadioNode(settings);
			AddNode(node);
			Expand();
			TreeView.SelectedNode = node;			
		}
		/// <summary>
		/// createNewSpriteboxTelemetrySettings does not set the type either, so it is set here.
		/// </summary>
		void addSpriteboxTelemetryDevice() {
			TelemetryDeviceSettings settings = createNewSpriteboxTelemetrySettings();
			settings.deviceType = TelemetryDeviceType.SPRITEBOX;
			fileSettings.AddTelemetryDeviceSettings(settings);
			
			SpriteBoxTelemetryNode node = createSpriteboxNode(settings);
			AddNode(node);
			Expand();
			TreeView.SelectedNode = node;
		}
		/// <summary>
		/// Captions other than the two add items are ignored.
		/// </summary>
		void treeNodeClicked(string item) {
			if (item == ADD_ADVANTECH_TELEMETRY_DEVICE) {
				addAdvantechTelemetryDevice();
				Expand();
				return;
			}
			if (item == ADD_SPRITEBOX_TELEMETRY_DEVICE) {
				addSpriteboxTelemetryDevice();
				Expand();
				return;
			}
		}
		/// <summary>
		/// Starts with an empty string and 0, then gives the device the first free "&lt;no name
		/// N&gt;" label and empty SpriteBox sub-settings.
		/// </summary>
		TelemetryDeviceSettings createRadioTelemetrySettings() {

			TelemetryDeviceSettings settings = new TelemetryDeviceSettings("", 0);
			int count=1;
			// Counting starts at 1: if "<no name 1>" and "<no name 2>" are taken, the loop ends at
			// "<no name 3>".
			string name="<no name " + count.ToString() + ">";
			while  (!isUniqueName(name)) {
				count++;
				name = "<no name " + count.ToString() + ">";
			}
			settings.FriendlyName = name;
			settings.spriteboxSettings = new SpriteBoxTelemetrySettings(0, "");
			return settings;
		}
		TelemetryDeviceSettings createNewSpriteboxTelemetrySettings() {
			
			TelemetryDeviceSettings settings = new TelemetryDeviceSettings("", 0);
			int count=1;
			string name="<no name " + count.ToString() + ">";
			while  (!isUniqueName(name)) {
				count++;
				name = "<no name " + count.ToString() + ">";
			}
			settings.FriendlyName = name;
			settings.spriteboxSettings = new SpriteBoxTelemetrySettings(0, "");
			return settings;
		}
		
		/// <summary>
		/// Unlike the other two factories, this one sets deviceType itself, passes 502 instead of
		/// 0, and creates no SpriteBox sub-settings.
		/// </summary>
		TelemetryDeviceSettings createNewAdvantechTelemetrySettings() {
			TelemetryDeviceSettings settings = new TelemetryDeviceSettings("", 502);
			settings.deviceType = TelemetryDeviceType.ADVANTECH;
			int count=1;
			string name="<no name " + count.ToString() + ">";
			while  (!isUniqueName(name)) {
				count++;
				name = "<no name " + count.ToString() + ">";
			}
			settings.FriendlyName = name;
			return settings;
		}
		/// <summary>
		/// Checks names across all device types in PinControllerSettings, so an Advantech and a
		/// SpriteBox cannot share a placeholder name.
		/// </summary>
		bool isUniqueName(string name) {
			bool unique = true;
			foreach (TelemetryDeviceSettings setting in fileSettings.PinControllerSettings) {
				if (setting.FriendlyName == name) {
					unique = false;
					break;
				}
			}
			return unique;
		}
		
		SpriteBoxTelemetryNode createSpriteboxNode(TelemetryDeviceSettings settings) {
			return new SpriteBoxTelemetryNode(dispatchSettings, subscriberList, endpoints, settings);
		}
		RadioTelemetryNode createRadioNode(TelemetryDeviceSettings settings) {
			return new RadioTelemetryNode(dispatchSettings, subscriberList, endpoints, settings);
		}
		/// <summary>
		/// Advantech nodes take no subscriber list or endpoints; their editor is built with no
		/// arguments.
		/// </summary>
		AdvantechTelemetryDeviceNode createAdvantechNode(TelemetryDeviceSettings settings) {
			return new AdvantechTelemetryDeviceNode(dispatchSettings, settings);
		}
	}

	/// <summary>
	/// Leaf node for a radio telemetry device, edited through a RadioTelemetrySettingsControl that
	/// receives the dispatch settings, subscribers and endpoints.
	/// </summary>
	public class RadioTelemetryNode: SimpleSettingsTreeNode<TelemetryDeviceSettings> {
		public const string DELETE_DEVICE="Delete";
		TelemetryDeviceSettings settings;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		
		
		public RadioTelemetryNode(DispatchFileSettings dispatchSettings, DispatchSubscriberList subscriberList, ObleRoClientConnectionDefinition[] endpoints, TelemetryDeviceSettings settings): 
			base(settings.FriendlyName, new RadioTelemetrySettingsControl(dispatchSettings, subscriberList, endpoints), settings) {
			
			ImageKey = "RadioTelemetry";
			this.settings = settings;
			this.dispatchSettings = dispatchSettings;
			fileSettings = this.dispatchSettings.telemetrySettings;
			
			IsLabelEditable = true;
			
			AddMenuItem(DELETE_DEVICE);
			OnTreeNodeMenuItemClicked += treeNodeClicked;
		}
		void treeNodeClicked(string item) {
			if (item == DELETE_DEVICE) {
				deleteNode();
			}
		}
		/// <summary>
		/// On Yes, the device is removed from telemetrySettings before the node leaves the tree; on
		/// No, nothing changes.
		/// </summary>
		void deleteNode() {		
			DialogResult result = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Telemetry Device?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				fileSettings.RemoveTelemetryDeviceSettings(SettingsObject);
				Remove();
			}
		}
		void deleteItm_Click(object sender, System.EventArgs e)
		{
			deleteNode();
		}
		/// <summary>
		/// Scans every device of every type, itself included, so a rename to any name already in
		/// use, its own current name too, is refused.
		/// </summary>
		bool isUniqueName(string name) {
			bool unique = true;
			foreach (TelemetryDeviceSettings setting in fileSettings.PinControllerSettings) {
				if (setting.FriendlyName == name) {
					unique = false;
					break;
				}
			}
			return unique;
		}
		bool changeName(string newName) {
			if (isUniqueName(newName)) {
				settings.FriendlyName = newName;
				return true;
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// Returns true only when changeName stored the new label.
		/// </summary>
		public override bool OnLabelEdit(string newLabel) {
			return changeName(newLabel);
		}
		
		/// <summary>
		/// F2 edits the label, Delete or Backspace prompts for deletion, and base handling always
		/// follows.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F2) {
				BeginEdit();
			}
			else if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back) {
				deleteNode();
			}
			base.OnKeyDown(e);
		}	
	}
	/// <summary>
	/// Leaf node for a SpriteBox device, edited through a SpriteBoxSettingsControl built from the
	/// dispatch settings, subscribers and endpoints.
	/// </summary>
	public class SpriteBoxTelemetryNode: SimpleSettingsTreeNode<TelemetryDeviceSettings> {
		public const string DELETE_DEVICE="Delete";
		TelemetryDeviceSettings settings;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		
		
		public SpriteBoxTelemetryNode(DispatchFileSettings dispatchSettings, DispatchSubscriberList subscriberList, ObleRoClientConnectionDefinition[] endpoints, TelemetryDeviceSettings settings): 
			base(settings.FriendlyName, new SpriteBoxSettingsControl(dispatchSettings, subscriberList, endpoints), settings) {
			
			ImageKey = "SpriteTelemetry";
			this.settings = settings;
			this.dispatchSettings = dispatchSettings;
			fileSettings = this.dispatchSettings.telemetrySettings;
			
			IsLabelEditable = true;
			
			AddMenuItem(DELETE_DEVICE);
			OnTreeNodeMenuItemClicked += treeNodeClicked;
		}
		void treeNodeClicked(string item) {
			if (item == DELETE_DEVICE) {
				deleteNode();
			}
		}
		/// <summary>
		/// The same confirm, remove from telemetrySettings, then remove-node order as the other
		/// device nodes.
		/// </summary>
		void deleteNode() {		
			DialogResult result = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Telemetry Device?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				fileSettings.RemoveTelemetryDeviceSettings(SettingsObject);
				Remove();
			}
		}
		void deleteItm_Click(object sender, System.EventArgs e)
		{
			deleteNode();
		}
		/// <summary>
		/// Case-sensitive match against every device's FriendlyName, this one's included.
		/// </summary>
		bool isUniqueName(string name) {
			bool unique = true;
			foreach (TelemetryDeviceSettings setting in fileSettings.PinControllerSettings) {
				if (setting.FriendlyName == name) {
					unique = false;
					break;
				}
			}
			return unique;
		}
		bool changeName(string newName) {
			if (isUniqueName(newName)) {
				settings.FriendlyName = newName;
				return true;
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// A false result rejects the edited label and leaves FriendlyName unchanged.
		/// </summary>
		public override bool OnLabelEdit(string newLabel) {
			return changeName(newLabel);
		}
		
		public override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F2) {
				BeginEdit();
			}
			else if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back) {
				deleteNode();
			}
			base.OnKeyDown(e);
		}	
	}
	
	/// <summary>
	/// Leaf node for an Advantech module; its editor is built with no arguments, unlike the radio
	/// and SpriteBox editors.
	/// </summary>
	public class AdvantechTelemetryDeviceNode: SimpleSettingsTreeNode<TelemetryDeviceSettings> {
		public const string DELETE_DEVICE="Delete";
		TelemetryDeviceSettings settings;
		TelemetryFileSettings fileSettings;
		DispatchFileSettings dispatchSettings;
		
		public AdvantechTelemetryDeviceNode(DispatchFileSettings dispatchSettings, TelemetryDeviceSettings settings): 
			base(settings.FriendlyName, new AdvantechModuleSettingsControl(), settings) {
			
			ImageKey = "Telemetry";
			this.settings = settings;
			this.dispatchSettings = dispatchSettings;
			fileSettings = this.dispatchSettings.telemetrySettings;
			
			IsLabelEditable = true;
			
			AddMenuItem(DELETE_DEVICE);
			OnTreeNodeMenuItemClicked += treeNodeClicked;
		}
		void treeNodeClicked(string item) {
			if (item == DELETE_DEVICE) {
				deleteNode();
			}
		}
		/// <summary>
		/// On Yes, the module is removed from telemetrySettings first and the node second.
		/// </summary>
		void deleteNode() {		
			DialogResult result = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Telemetry Device?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				fileSettings.RemoveTelemetryDeviceSettings(SettingsObject);
				Remove();
			}
		}
		void deleteItm_Click(object sender, System.EventArgs e)
		{
			deleteNode();
		}
		/// <summary>
		/// Any device with the same FriendlyName blocks a rename, whatever its type, and this
		/// includes the module's own current name.
		/// </summary>
		bool isUniqueName(string name) {
			bool unique = true;
			foreach (TelemetryDeviceSettings setting in fileSettings.PinControllerSettings) {
				if (setting.FriendlyName == name) {
					unique = false;
					break;
				}
			}
			return unique;
		}
		bool changeName(string newName) {
			if (isUniqueName(newName)) {
				settings.FriendlyName = newName;
				return true;
			}
			else {
				return false;
			}
		}
		public override bool OnLabelEdit(string newLabel) {
			return changeName(newLabel);
		}
		
		/// <summary>
		/// Delete and Backspace both lead to the confirmation prompt, and base handling runs after
		/// either key.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F2) {
				BeginEdit();
			}
			else if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back) {
				deleteNode();
			}
			base.OnKeyDown(e);
		}	
	}
}
