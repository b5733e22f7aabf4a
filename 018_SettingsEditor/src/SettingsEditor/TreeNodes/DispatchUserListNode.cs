/*
 * Builds the tree node that lists dispatch users from GeneralSettings.DispatchUsers, with one
 * DispatchUserNode child per name and a "New User" menu item that adds a child and opens its label
 * for editing. After construction the child labels are what gets saved: every add, rename or
 * delete rebuilds the whole DispatchUsers array from them, in tree order.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRix;
using SettingsEditor.UserControls;

namespace SettingsEditor.TreeNodes
{
    public class DispatchUserListNode : SimpleSettingsTreeNode<GeneralSettings>
    {
        #region Private Constnats

        private const string ItemNew = "New User";

        #endregion

        #region Private members

        private GeneralSettings settings;

        #endregion

        #region Constructor

        public DispatchUserListNode(string name, GeneralSettings settings, string imageKey)
            : base(name, new UserLoginSettingsControl(), settings)
        {
            ImageKey = imageKey;
            this.settings = settings;

            AddMenuItem(ItemNew);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(DispatchUserListNode_OnTreeNodeMenuItemClicked);

            // Existing users are added with edit false, so loading neither starts label editing
            // nor writes back to settings.
            foreach(string userName in settings.DispatchUsers)
            {
                AddNewUser(userName, false);
            }
        }

        #endregion

        #region Private Methods

        private void DispatchUserListNode_OnTreeNodeMenuItemClicked(string item)
        {
            if(item == ItemNew)
            {
                AddNewUser(ItemNew, true);
                // The placeholder "New User" is saved at once, so it stays in DispatchUsers until
                // the user renames it.
                PersistUsersToFileSettings();
            }
        }

        private void AddNewUser(string name, bool edit)
        {
            DispatchUserNode node = new DispatchUserNode(name, settings, this);
            node.ImageKey = ImageKey;

            node.OnLabelChange += new System.Windows.Forms.MethodInvoker(node_OnLabelChange);

            AddNode(node);

            if(edit)
            {
                node.EnsureVisible();
                node.BeginEdit();
            }
        }

        private void node_OnLabelChange()
        {
            PersistUsersToFileSettings();
        }

        /// <summary>
        /// Overwrites DispatchUsers with the current child labels in tree order; for example,
        /// children "ops1" and "New User" give the array { "ops1", "New User" }.
        /// </summary>
        private void PersistUsersToFileSettings()
        {
            List<string> users = new List<string>();

            foreach(System.Windows.Forms.TreeNode node in this.Nodes)
            {
                users.Add(node.Text);
            }

            settings.DispatchUsers = users.ToArray();
        }

        #endregion
    }
}
