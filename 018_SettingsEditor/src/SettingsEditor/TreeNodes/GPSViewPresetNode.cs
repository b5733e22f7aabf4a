/*
 * Manages the map view presets of the GPS settings. A master node lists one child per preset and
 * can add new ones; each child edits, renames, reorders or deletes its preset. Every change to the
 * children is matched by an add, remove or insert on the settings, keeping tree order and settings
 * order in step. New presets get the first free "Preset N" name, compared without case, and start
 * at a fixed centre at zoom 4.
 */
using ComponentFactory.Krypton.Toolkit;
using GPSDisplay;
using System;
using System.Windows.Forms;
using SelvoRix;

namespace SettingsEditor.TreeNodes
{
    public class MasterGPSViewPresetNode : SettingsTreeNode
    {
        /// <summary>
        /// Shared with every child node; all preset changes go through it.
        /// </summary>
        GPSFileSettings settings;
        const string ADD_VIEW_PRESET = "Add View Preset";

        public MasterGPSViewPresetNode(string name, GPSFileSettings settings, SettingsEditorControl view, string imageKey) : base(name)
        {
            View = view;
            this.settings = settings;
            ImageKey = imageKey;
            AddMenuItem(ADD_VIEW_PRESET);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(MasterGPSViewPresetNode_OnTreeNodeMenuItemClicked);

            // Children are created in the order PresetsCopy returns them.
            foreach (var preset in settings.PresetsCopy)
            {
                ViewPresetNode node = new ViewPresetNode(settings, preset, imageKey);
                AddNode(node);
            }
        }


        void MasterGPSViewPresetNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == ADD_VIEW_PRESET)
            {
                GPSViewPreset newPreset = createPreset();
                ViewPresetNode node = createNode(newPreset);
                // The preset is stored in the settings, then its node is appended as the last
                // child and selected through the editor view.
                settings.AddPreset(newPreset);
                AddNode(node);
                View.SelectedTreeNode = node;
            }
        }

        /// <summary>
        /// Editor view the master node uses to select new children; it is set once in the
        /// constructor.
        /// </summary>
        SettingsEditorControl View
        {
            get;
            set;
        }

        GPSViewPreset createPreset()
        {
            String NAME;
            Double CENTER_X;
            Double CENTER_Y;
            int ZOOM;
            CENTER_X = Constants.CENTER_OF_USA.X;
            CENTER_Y = Constants.CENTER_OF_USA.Y;
            ZOOM = 4;
            int count = 1;

            NAME = "";
            // Retries with the next number whenever a child label equals the candidate ignoring
            // case; with Preset 1 and preset 2 present, the result is Preset 3.
            while (string.IsNullOrEmpty(NAME))
            {
                NAME = "Preset " + count.ToString();
                foreach (SettingsTreeNode node in Nodes)
                {
                    if (node.Text.ToLower().Equals(NAME.ToLower()))
                    {
                        count++;
                        NAME = "";
                        break;
                    }
                }
            }


            return new GPSViewPreset(NAME, CENTER_X, CENTER_Y, ZOOM);
        }


        private ViewPresetNode createNode(GPSViewPreset preset)
        {
            return new ViewPresetNode(settings, preset, ImageKey);
        }



    }
    /// <summary>
    /// One preset in the tree; its label can be edited in place, and the edit is written back to
    /// the preset's ViewName.
    /// </summary>
    public class ViewPresetNode : SimpleSettingsTreeNode<GPSViewPreset>
    {
        GPSFileSettings settings;
        GPSViewPreset preset;

        const string DEL_PRESET = "Delete";
        const string RENAME_PRESET = "Rename Preset";
        const string MOVE_PRESET_UP = "Move up";
        const string MOVE_PRESET_DOWN = "Move down";
        public ViewPresetNode(GPSFileSettings settings, GPSViewPreset preset, string imageKey) : base(preset.ViewName, new ViewPresetEditorControl(settings, preset), preset)
        {
            this.settings = settings;
            this.preset = preset;
            ImageKey = imageKey;
            IsLabelEditable = true;
            AddMenuItem(DEL_PRESET);
            AddMenuItem(RENAME_PRESET);
            AddMenuItem("-");
            AddMenuItem(MOVE_PRESET_UP);
            AddMenuItem(MOVE_PRESET_DOWN);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(ViewPresetNode_OnTreeNodeMenuItemClicked);
        }

        void ViewPresetNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == DEL_PRESET)
            {
                deleteNode();
            }
            else if (item == RENAME_PRESET)
            {
                BeginEdit();
            }
            else if (item == MOVE_PRESET_UP)
            {
                movePresetUp();
            }
            else if (item == MOVE_PRESET_DOWN)
            {
                movePresetDown();
            }


        }

        void movePresetDown()
        {
            // Moves the node one place down among its siblings and the preset one place down in
            // the settings; a node already last stays put.
            int index = ((TreeNode)Parent).Nodes.IndexOf(this);

            if (index != ((TreeNode)Parent).Nodes.Count - 1)
            {
                ((TreeNode)Parent).Nodes.RemoveAt(index);
                index++;
                ((TreeNode)Parent).Nodes.Insert(index, this);
                // The settings index is looked up separately from the tree index; with presets A,
                // B, C and B at index 1, B is removed and reinserted at 2, giving A, C, B.
                var actualIndex = settings.PresetsCopy.IndexOf(preset);
                settings.RemovePreset(preset);
                settings.InsertPreset(actualIndex + 1, preset);
                // Reselected so the moved node stays the current one.
                TreeView.SelectedNode = this;
            }
        }

        void movePresetUp()
        {
            int index = ((TreeNode)Parent).Nodes.IndexOf(this);
            // At index 0 the preset is already first, so neither list changes.
            if (index != 0)
            {
                ((TreeNode)Parent).Nodes.RemoveAt(index);
                index--;
                ((TreeNode)Parent).Nodes.Insert(index, this);

                var actualIndex = settings.PresetsCopy.IndexOf(preset);
                settings.RemovePreset(preset);
                // With A, B, C and B at index 1, B is reinserted at 0, giving B, A, C.
                settings.InsertPreset(actualIndex - 1, preset);

                TreeView.SelectedNode = this;
            }
        }


       


        void renameItem_Click(object sender, EventArgs e)
        {
        }

        void deleteItm_Click(object sender, EventArgs e)
        {
            deleteNode();
        }

        /// <summary>
        /// Accepting the edit updates the preset name and the editor's name field so both agree
        /// with the new label; returning true keeps the label.
        /// </summary>
        public override bool OnLabelEdit(string newLabel)
        {
            SettingsObject.ViewName = newLabel;
            ((ViewPresetEditorControl)GetSettingsControl()).SetNameField(newLabel);
            return true;
        }

        private void deleteNode()
        {
            if (KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Preset?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // After a Yes answer, the preset is removed from the settings first, then the node
                // from the tree.
                settings.RemovePreset(SettingsObject);
                Remove();
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {

            // F2 starts in-place renaming and returns early, so it is never also treated as a
            // delete key.
            if (e.KeyCode == Keys.F2)
            {
                BeginEdit();
                return;
            }

            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteNode();
            }


        }
    }
}
