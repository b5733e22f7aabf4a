/*
 * Builds the Triggers branch of the settings tree: a root node with one hot-key branch and one
 * telemetry-trigger branch, each holding a child node for every non-null entry already in
 * DispatchFileSettings. Each branch adds entries through a context-menu item. It writes the new
 * config into the file settings first, then attaches its node and selects it. Leaf nodes delete
 * through a menu item or the Delete or Backspace key, after a Yes/No prompt, and remove the config
 * from the file settings before detaching the node. Hot-key names follow the chosen key
 * combination, while telemetry-trigger names come from label edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using SelvoRix;
using SettingsEditor.UserControls;

namespace SettingsEditor.TreeNodes
{
    /// <summary>
    /// All triggers node (TelemetryTrigger, etc.)
    /// </summary>
    public class MasterTriggerNode : SimpleSettingsTreeNode<object>
    {
        private DispatchFileSettings dispatchSettings = null;

        public MasterTriggerNode(DispatchController controller, DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, string imageKey)
            : base("Triggers", new LicensePanel(), null, imageKey)
        {
            if (license == null) throw new ArgumentNullException("Dispatch license settings cannot be null.");
            if (dispatchSettings == null) throw new ArgumentNullException("Dispatch settings cannot be null.");
            this.dispatchSettings = dispatchSettings;

            MasterHotKeyNode hkNode = new MasterHotKeyNode(dispatchSettings, license, "KeyboardKey");         
            AddNode(hkNode);

            // The controller goes only to the telemetry branch, which passes it to each trigger's
            // settings control.
            MasterTelemetryTriggerNode telemetryTriggerNode = new MasterTelemetryTriggerNode(controller, dispatchSettings, license, "TelemetryTriggers");
            AddNode(telemetryTriggerNode);
        }
    }

    /// <summary>
    /// All hotkeys node
    /// </summary>
    public class MasterHotKeyNode : SimpleSettingsTreeNode<object>
    {
        /// <summary>
        /// Kept so that nodes created later from the menu get the same licence and settings as the
        /// nodes built in the constructor.
        /// </summary>
        private DispatchLicenseSettings license = null;
        private DispatchFileSettings dispatchSettings = null;
        private HotkeyFileSettings hotkeyFileSettings = null;

        public MasterHotKeyNode(DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, string imageKey)
            : base("Hot Keys", new LicensePanel(), null, imageKey)
        {
            if (license == null) throw new ArgumentNullException("Dispatch license settings cannot be null.");
            if (dispatchSettings == null) throw new ArgumentNullException("Dispatch settings cannot be null.");

            this.license = license;
            // hotkeyFileSettings is the list this branch reads at build time and changes on add;
            // isUniqueName also searches it.
            this.hotkeyFileSettings = dispatchSettings.HotkeyFileSettings;
            this.dispatchSettings = dispatchSettings;

            AddMenuItem("Add HotKey", new System.Drawing.Size(140, 0));

            // Null entries in HotKeys get no node but stay in the list.
            foreach (HotkeyConfig settings in hotkeyFileSettings.HotKeys)
            {
                if (settings != null)
                {
                    HotKeyNode hkNode = this.createHotKeyNode(settings);
                    AddNode(hkNode);
                }
            }

            this.Expand();
            this.OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(treeNodeClicked);

        }

        private void treeNodeClicked(string item)
        {
            switch (item)
            {
                case "Add HotKey":
                    // Any exception from adding is caught and ignored, including the one thrown
                    // when no unique key combination is left, so the click ends quietly; the
                    // message box in createNewHotkeyConfig is then the only feedback.
                    try
                    {
                        this.addHotKey();
                        this.Expand();
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    break;
            }
        }

        private void addHotKey()
        {
            // The config is stored in the file settings before its node exists, and the node is
            // added to this branch before it is selected, so it is already part of the tree when
            // it becomes the selection.
            HotkeyConfig config = createNewHotkeyConfig();
            hotkeyFileSettings.AddHotkey(config);
            HotKeyNode node = this.createHotKeyNode(config);
            AddNode(node);
            this.Expand();
            this.TreeView.SelectedNode = node;
        }

        /// <summary>
        /// Looks for a key combination whose name no existing hot key uses. It starts at Keys.F13
        /// with no modifiers and raises the key code by one for each clash. Once the code passes
        /// 135, it resets to 124 and the next modifier is switched on, in the order Ctrl, Alt,
        /// Shift. The candidates therefore run through plain keys, then Ctrl, then Ctrl+Alt, then
        /// Ctrl+Alt+Shift. A clash after that last round shows a message and throws
        /// InvalidOperationException.
        /// </summary>
        private HotkeyConfig createNewHotkeyConfig()
        {
            HotkeyConfig newHotkeyConfig = new HotkeyConfig(Keys.F13, false, false, false, 0);
            string name = newHotkeyConfig.FriendlyName;
            int _ct = 0;

            while (!isUniqueName(name))
            {
                newHotkeyConfig.Key += 1;

                // Each modifier starts false and is flipped at most once, so every wrap adds one
                // modifier and removes none; _ct counts the wraps.
                if (newHotkeyConfig.Key > 135)
                {
                    newHotkeyConfig.Key = 124;
                    switch (_ct)
                    {
                        case 0:
                            newHotkeyConfig.Ctrl = !newHotkeyConfig.Ctrl;
                            break;
                        case 1:
                            newHotkeyConfig.Alt = !newHotkeyConfig.Alt;
                            break;
                        case 2:
                            newHotkeyConfig.Shift = !newHotkeyConfig.Shift;
                            break;
                        case 3:
                            KryptonMessageBox.Show("Unable to generate new unique hotkey.");
                            throw new InvalidOperationException("Unable to generate new unique hotkey.");
                    }
                    _ct++;
                }
                // The name is rebuilt from keyCmd after each change of key or modifier, so the
                // next isUniqueName call tests the current combination.
                newHotkeyConfig.FriendlyName = newHotkeyConfig.keyCmd.GetName();

                name = newHotkeyConfig.FriendlyName;
            }

            return newHotkeyConfig;
        }

        /// <summary>
        /// Compares with exact string equality against each existing FriendlyName, so an empty
        /// HotKeys list makes any name unique, and names that differ only in case count as
        /// different.
        /// </summary>
        private bool isUniqueName(string name)
        {
            bool isUnique = true;

            foreach (HotkeyConfig hkCfg in hotkeyFileSettings.HotKeys)
            {
                if (hkCfg.FriendlyName == name)
                {
                    isUnique = false;
                    break;
                }
            }

            return isUnique;
        }

        private HotKeyNode createHotKeyNode(HotkeyConfig settings)
        {
            return new HotKeyNode(dispatchSettings, license, settings);
        }


    }

    /// <summary>
    /// Tree leaf for one HotkeyConfig. Its label cannot be edited by the user; it follows the key
    /// combination chosen in its HotkeySettingsControl.
    /// </summary>
    public class HotKeyNode : SimpleSettingsTreeNode<HotkeyConfig>
    {
        public const string DELETE_DEVICE = "Delete";

        private HotkeyConfig settings;
        private HotkeyFileSettings fileSettings;
        private DispatchFileSettings dispatchSettings;

        public HotKeyNode(DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, HotkeyConfig settings) :
            base(settings.FriendlyName, new HotkeySettingsControl(dispatchSettings.Actions, license, dispatchSettings), settings)
        {
            this.ImageKey = "KeyboardKey";
            this.settings = settings;
            this.dispatchSettings = dispatchSettings;
            this.fileSettings = this.dispatchSettings.HotkeyFileSettings;
            this.IsLabelEditable = false;
            this.AddMenuItem(DELETE_DEVICE);

            this.OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(treeNodeClicked);
            ((HotkeySettingsControl)this.GetSettingsControl()).KeyCmdChanged += new EventHandler<KeyChangedEventArgs>(HotKeyNode_KeyCmdChanged);

        }

        /// <summary>
        /// Copies the new combination into the stored HotkeyConfig field by field. It sets both the
        /// node text and FriendlyName from GetName, so the label and the stored name stay equal,
        /// and the parent's uniqueness check reads that FriendlyName.
        /// </summary>
        void HotKeyNode_KeyCmdChanged(object sender, KeyChangedEventArgs e)
        {
            HotkeyLib.KeyCmd _kc = e.keyCmd;

            this.Text = _kc.GetName();

            settings.Key = (int)_kc.Key;
            settings.Ctrl = _kc.Ctrl;
            settings.Alt = _kc.Alt;
            settings.Shift = _kc.Shift;
            settings.FriendlyName = _kc.GetName();
        }

        private void treeNodeClicked(string item)
        {

            switch (item)
            {
                case DELETE_DEVICE:
                    deleteNode();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// The config leaves HotkeyFileSettings before the node leaves the tree; answering No
        /// changes neither.
        /// </summary>
        private void deleteNode()
        {
            if (KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Hot Key?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                fileSettings.RemoveHotkey(SettingsObject);
                this.Remove();
            }
        }

        private void deleteItm_Click(object sender, EventArgs e)
        {
            deleteNode();
        }

        /// <summary>
        /// Delete and Backspace both go through the same confirmation as the menu item; other keys
        /// do nothing.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteNode();
            }


        }
    }
    /// <summary>
    /// All trigger telemetry node
    /// </summary>
    public class MasterTelemetryTriggerNode : SimpleSettingsTreeNode<object>
    {
        /// <summary>
        /// The controller is only stored so it can be passed to each TelemetryTriggerNode.
        /// </summary>
        private DispatchController _controller = null;
        private DispatchLicenseSettings license = null;
        private DispatchFileSettings dispatchSettings = null;
        private TelemetryTriggerFileSettings telemetryTriggerFileSettings = null;
        public MasterTelemetryTriggerNode(DispatchController controller, DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, string imageKey)
            : base("Telemetry Triggers", new LicensePanel(), null, imageKey)
        {
            if (license == null) throw new ArgumentNullException("Dispatch license settings cannot be null.");
            if (dispatchSettings == null) throw new ArgumentNullException("Dispatch settings cannot be null.");

            _controller = controller;
            this.license = license;
            this.telemetryTriggerFileSettings = dispatchSettings.TelemetryTriggerFileSettings;
            this.dispatchSettings = dispatchSettings;
            AddMenuItem("Add Telemetry Trigger", new System.Drawing.Size(140, 0));

            // As with hot keys, null entries get no node but remain in TelemetryTriggers.
            foreach (TelemetryTriggerConfig settings in telemetryTriggerFileSettings.TelemetryTriggers)
            {
                if (settings != null)
                {
                    TelemetryTriggerNode telemetryTriggerNode = this.createTelemetryTriggerNode(settings);
                    AddNode(telemetryTriggerNode);
                }
            }

            this.Expand();
            this.OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(treeNodeClicked);

        }

        private void treeNodeClicked(string item)
        {
            switch (item)
            {
                case "Add Telemetry Trigger":
                    // Exceptions from adding are caught and ignored, so a failure ends the click
                    // with no message.
                    try
                    {
                        this.addTelemetryTrigger();
                        this.Expand();
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    break;
            }
        }

        private void addTelemetryTrigger()
        {
            TelemetryTriggerConfig config = createNewTelemetryTriggerConfig();
            telemetryTriggerFileSettings.AddTelemetryTrigger(config);
            TelemetryTriggerNode node = this.createTelemetryTriggerNode(config);
            AddNode(node);
            this.Expand();
            this.TreeView.SelectedNode = node;
        }

        /// <summary>
        /// Returns a default-constructed config; unlike the hot-key branch, no name check is made
        /// here.
        /// </summary>
        private TelemetryTriggerConfig createNewTelemetryTriggerConfig()
        {
            TelemetryTriggerConfig newTelemetryTriggerConfig = new TelemetryTriggerConfig();

            return newTelemetryTriggerConfig;
        }

        private TelemetryTriggerNode createTelemetryTriggerNode(TelemetryTriggerConfig settings)
        {
            return new TelemetryTriggerNode(_controller, dispatchSettings, license, settings);
        }



    }

    /// <summary>
    /// Tree leaf for one TelemetryTriggerConfig; unlike HotKeyNode, its label is editable and is
    /// stored as the trigger's FriendlyName.
    /// </summary>
    public class TelemetryTriggerNode : SimpleSettingsTreeNode<TelemetryTriggerConfig>
    {
        public const string DELETE_DEVICE = "Delete";

        private TelemetryTriggerConfig settings;
        private TelemetryTriggerFileSettings fileSettings;
        private DispatchFileSettings dispatchSettings;

        public TelemetryTriggerNode(DispatchController controller, DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, TelemetryTriggerConfig settings) :
            base(settings.FriendlyName, new TelemetryTriggerSettingsControl(controller, dispatchSettings.Actions, license, dispatchSettings), settings)
        {
            this.ImageKey = "TelemetryTrigger";
            this.settings = settings;
            this.dispatchSettings = dispatchSettings;
            this.fileSettings = this.dispatchSettings.TelemetryTriggerFileSettings;
            this.IsLabelEditable = true;
            this.AddMenuItem(DELETE_DEVICE);

            this.OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(treeNodeClicked);

        }

        private void treeNodeClicked(string item)
        {

            switch (item)
            {
                case DELETE_DEVICE:
                    deleteNode();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Removes the config from TelemetryTriggerFileSettings before detaching the node;
        /// answering No leaves both in place.
        /// </summary>
        private void deleteNode()
        {
            if (KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Telemetry Trigger?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                fileSettings.RemoveTelemetryTrigger(SettingsObject);
                this.Remove();
            }
        }

        private void deleteItm_Click(object sender, EventArgs e)
        {
            deleteNode();
        }

        /// <summary>
        /// The new label is the trigger's name.
        /// </summary>
        public override bool OnLabelEdit(string newLabel)
        {
            // Any label is accepted, with no check for empty or duplicate names.
            settings.FriendlyName = newLabel;
            return true;
        }

        /// <summary>
        /// Delete and Backspace reuse the confirmed delete; other keys are ignored.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteNode();
            }


        }
    }
}
