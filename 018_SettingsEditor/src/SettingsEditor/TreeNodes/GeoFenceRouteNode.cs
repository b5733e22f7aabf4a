/*
 * Shows one route geofence, with its fence conditions as children and a route editor control. All
 * route nodes share one route request manager of the no-filtering kind, which is handed to each
 * editor. The context menu adds a default condition, deletes or renames. In-place edits write the
 * fence name, echo it to the editor and put it in the delete entry; renames from the editor update
 * only the label and reset the delete entry. Deleting asks first, removes the fence from the GPS
 * settings, then removes the node.
 */
using DispatchCore.UserManager;
using GPSHandler;
using System;
using System.Windows.Forms;
using SelvoRix;

namespace SettingsEditor.TreeNodes
{
    public class GeoFenceRouteNode : SimpleSettingsTreeNode<GeoFenceRouteData>
    {
        /// <summary>
        /// Static, so it is created once for the type and shared by every route node's editor.
        /// </summary>
        static readonly RouteRequestManager ROUTE_REQUEST_MANAGER = new RouteRequestManagerNoFiltering();
        GPSFileSettings settings;
        /// <summary>
        /// The route fence that new conditions are added to.
        /// </summary>
        GeoFenceRouteData routeData;
        ToolStripButton deleteItm;
        ToolStripButton renameItem;
        ContactSettings contactSettings;
        DispatchSubscriberList subscriberList;
        public GeoFenceRouteNode(GeoFenceRouteData routeData, ContactSettings contactSettings, DispatchSubscriberList subscriberList, GPSFileSettings settings) : base(routeData.name,
            new UserControls.GeoFenceRouteEditorControl(settings, ROUTE_REQUEST_MANAGER, routeData), routeData)
        {
            this.contactSettings = contactSettings;
            ImageKey = "Fence";
            this.subscriberList = subscriberList;
            this.routeData = routeData;
            ((UserControls.GeoFenceRouteEditorControl)GetSettingsControl()).OnRenamed += new Rename(control_OnRenamed);
            foreach (var condition in routeData.fenceConditionData)
            {
                // Each condition gets the route data as its owning fence, so deleting it removes
                // it from this route.
                FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, condition, routeData);
                AddNode(node);
            }
            this.settings = settings;
            IsLabelEditable = true;
            var rcm = new ContextMenuStrip();
            var newDetourContext = new ToolStripButton("New Condition");

            deleteItm = new ToolStripButton("Delete");
            deleteItm.Click += new EventHandler(deleteItm_Click);
            renameItem = new ToolStripButton("Rename");

            renameItem.Click += new EventHandler(renameItem_Click);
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
            this.Text = name;
            // An editor rename sets the delete entry back to its plain text.
            deleteItm.Text = "Delete";
        }


        void newCondition_Click(object sender, EventArgs e)
        {
            // Same defaults as the polygon and global fences: 60000 as the first value, no users,
            // empty text, a hit test on inside.
            SelvoRix.FenceConditionFileSettings fenceCondition = new FenceConditionFileSettings(60000, new TurboVUi.User[0], "", FenceType.HIT_TEST, HitTestType.INSIDE);

            routeData.AddFenceCondition(fenceCondition);
            FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, fenceCondition, SettingsObject);
            AddNode(node);
            Expand();
            // The new child is selected as soon as it is attached.
            TreeView.SelectedNode = node;
        }

        public override bool OnLabelEdit(string newLabel)
        {
            SettingsObject.Name = newLabel;
            ((UserControls.GeoFenceRouteEditorControl)GetSettingsControl()).SetFenceName(newLabel);
            // The delete entry shows the new name; renaming to North loop gives Delete fence
            // 'North loop'.
            deleteItm.Text = "Delete fence '" + newLabel + "'";
            return true;
        }



        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                // F2 falls through to the delete check and the base handler as well.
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
