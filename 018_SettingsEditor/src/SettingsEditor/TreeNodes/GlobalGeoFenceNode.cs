/*
 * Shows the global geofence with its fence conditions as children and a New Condition menu item.
 * Adding builds a default hit-test condition and stores it in the global fence data, then
 * attaches, expands to and selects its node. The node has no delete or rename handling of its own.
 */
using SelvoRix;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DispatchCore.UserManager;
namespace SettingsEditor.TreeNodes
{
    public class GlobalGeofenceNode : SimpleSettingsTreeNode<GlobalGeoFenceData>
    {
        const string NEW_CONDITION = "New Condition";
        /// <summary>
        /// Same object as SettingsObject; new conditions are stored through this field, while the
        /// new node is given SettingsObject.
        /// </summary>
        GlobalGeoFenceData globalData;
        GPSFileSettings settings;
        DispatchSubscriberList subscriberList;
        ContactSettings contactSettings;
        public GlobalGeofenceNode(GPSFileSettings settings,ContactSettings contactSettings,  DispatchSubscriberList subscriberList, GlobalGeoFenceData data, string imageKey) : base(data.Name, new GlobalGeoFenceControl(), data)
        {
            globalData = data;
            this.contactSettings = contactSettings;
            this.subscriberList = subscriberList;
            this.settings = settings;
            ImageKey = imageKey;
            AddMenuItem(NEW_CONDITION);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(GlobalGeofenceNode_OnTreeNodeMenuItemClicked);
            // Each existing condition becomes a child that has the global fence as its owner.
            foreach (SelvoRix.FenceConditionFileSettings condition in data.FenceConditionData)
            {
                FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, condition, data);
                AddNode(node);
            }
        }

        private void GlobalGeofenceNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == NEW_CONDITION)
            {
                addFenceCondition();
            }
        }

        private void addFenceCondition()
        {
            // Default condition: 60000 for its first value, no users, empty text, inside, which
            // every vehicle is for this fence.
            SelvoRix.FenceConditionFileSettings fenceCondition = new FenceConditionFileSettings(60000, new TurboVUi.User[0], "", FenceType.HIT_TEST, HitTestType.INSIDE);

            fenceCondition.fenceType = FenceType.HIT_TEST;

            // The condition is stored in the fence before its node is created and attached.
            globalData.AddFenceCondition(fenceCondition);
            FenceConditionNode node = new FenceConditionNode(settings, contactSettings, subscriberList, fenceCondition, SettingsObject);
            AddNode(node);
            Expand();
            TreeView.SelectedNode = node;
        }


    }

}
