/*
 * Shows one polygon geofence, with its fence conditions as children and a polygon editor control.
 * A context menu offers a new condition, delete and rename. A rename can come in place or from the
 * editor, and each path updates the other side's display. New conditions are added to the fence
 * data first and then appear as child nodes. Deleting asks first, removes the fence from the GPS
 * settings, then removes the node.
 */
using DispatchCore.UserManager;
using System;
using System.Windows.Forms;
using SelvoRix;

namespace SettingsEditor.TreeNodes
{
    public class GeoFenceNode : SimpleSettingsTreeNode<GeoFenceData>
    {
        GPSFileSettings settings;
        GeoFenceData geofenceData;
        ToolStripButton deleteItm;
        ToolStripButton renameItem;
        ContactSettings contactSettings;
        DispatchSubscriberList subscriberList;
        public GeoFenceNode(GeoFenceData data, ContactSettings contactSettings, GPSFileSettings settings, DispatchSubscriberList subscriberList) : 
            base(data.Name, new UserControls.GeoFencePolygonEditorControl(settings, data), data)
        {
            this.contactSettings = contactSettings;
            ImageKey = "Fence";
            this.subscriberList = subscriberList;
            ((UserControls.GeoFencePolygonEditorControl)GetSettingsControl()).OnRenamed += new Rename(control_OnRenamed);
            this.geofenceData = data;
            // One child per existing condition; each child is given this fence so it can remove
            // its condition from it.
            foreach (var condition in data.fenceConditionData)
            {
                FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, condition, data);
                AddNode(node);
            }
            // Settings is stored only after the loop; the children receive the constructor
            // argument directly.
            this.settings = settings;
            IsLabelEditable = true;
            var rcm = new ContextMenuStrip();
            // Menu entry that adds a default condition when clicked.
            var newDetourContext = new ToolStripButton("New fence condition");

            deleteItm = new ToolStripButton("Delete");
            renameItem = new ToolStripButton("Rename");

            renameItem.Click += new EventHandler(renameItem_Click);
            deleteItm.Click += new EventHandler(deleteItm_Click);
            newDetourContext.Click += new EventHandler(newCondition_Click);

            rcm.Items.Add(newDetourContext);
            rcm.Items.Add(deleteItm);
            rcm.Items.Add(renameItem);

            this.ContextMenuStrip = rcm;
        }

        void renameItem_Click(object sender, EventArgs e)
        {
            this.BeginEdit();
        }

        void control_OnRenamed(string name)
        {
            // The label follows renames from the editor, and the delete entry keeps its plain
            // text.
            this.Text = name;
            deleteItm.Text = "Delete";
        }


        void newCondition_Click(object sender, EventArgs e)
        {
            // Default condition: 60000 as its first value, no users, empty text, a hit test on
            // inside; the route and global fence nodes use the same defaults.
            SelvoRix.FenceConditionFileSettings fenceCondition = new FenceConditionFileSettings(60000, new TurboVUi.User[0], "", FenceType.HIT_TEST, HitTestType.INSIDE);

            geofenceData.AddFenceCondition(fenceCondition);
            FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, fenceCondition, SettingsObject);
            AddNode(node);
            Expand();
        }

        /// <summary>
        /// In-place edits are written to the fence's Name and echoed to the editor; returning true
        /// accepts the new label.
        /// </summary>
        public override bool OnLabelEdit(string newLabel)
        {
            SettingsObject.Name = newLabel;
            ((UserControls.GeoFencePolygonEditorControl)GetSettingsControl()).SetFenceName(newLabel);
            deleteItm.Text = "Delete";
            return true;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // F2 does not return, so the key also reaches the delete check and the base handler.
            if (e.KeyCode == Keys.F2)
            {
                BeginEdit();
            }

            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteNode();
            }
            base.OnKeyDown(e);
        }

        private void deleteNode()
        {
            if (ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Geofence?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                settings.RemoveGeofence(SettingsObject);
                Remove();
            }
        }

        void deleteItm_Click(object sender, EventArgs e)
        {
            deleteNode();
        }
    }
}
