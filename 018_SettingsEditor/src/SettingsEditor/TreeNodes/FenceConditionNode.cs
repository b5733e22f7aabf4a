/*
 * Represents one fence condition under a fence node, with an editor control built from the GPS
 * settings, contacts, subscribers and the owning fence. The label starts as the condition's name
 * formatted for the configured speed units, then follows renames from the editor. Deleting,
 * through the node's own context menu or the Delete or Backspace key, asks first, then removes the
 * node and drops the condition from the owning fence.
 */
using System;
using System.Windows.Forms;
using DispatchCore.UserManager;
using SelvoRix;
using SettingsEditor.UserControls;
using ComponentFactory.Krypton.Toolkit;
namespace SettingsEditor.TreeNodes
{
    public class FenceConditionNode : SimpleSettingsTreeNode<FenceConditionFileSettings>
    {
        GeoFenceData fenceData;
 
        public FenceConditionNode( GPSFileSettings settings, ContactSettings contactSettings,DispatchSubscriberList subscriberList, FenceConditionFileSettings data, GeoFenceData geofenceData) : 
            base("", new FenceConditionEditorControl(settings,contactSettings, data, subscriberList,geofenceData) , data)
        {

            // The name depends on the speed units, so it is computed here; the base receives an
            // empty label.
            string fenceName = data.GetName(settings.SpeedUnits);
            Text = fenceName;
            fenceData = geofenceData;
            ((FenceConditionEditorControl)GetSettingsControl()).OnRename += new Rename(control_OnRename);
            // Uses its own context menu with a single Delete entry instead of AddMenuItem.
            ContextMenuStrip rcm = new ContextMenuStrip();


            ToolStripButton itmDelete = new ToolStripButton("Delete");
            itmDelete.Click += new EventHandler(itmDelete_Click);
            rcm.Items.Add(itmDelete);
            
            this.ContextMenuStrip = rcm;
        }

        void itmDelete_Click(object sender, EventArgs e)
        {
            deleteNode();
        }

        void control_OnRename(string newName)
        {
            this.Text =  newName;
        }


        private void deleteNode()
        {
            if (KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Condition?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The node leaves the tree before the condition is removed from the fence data.
                Remove();
                fenceData.RemoveFenceCondition((FenceConditionFileSettings)SettingsObject);
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            var key = e.KeyCode;
            if (key == Keys.Back || key == Keys.Delete)
            {
                deleteNode();
            }
        }
    }
}
