/*
 * Represents one dispatch user under a DispatchUserListNode, with Delete and Rename menu items. A
 * rename is rejected if it matches any label in the parent list, ignoring case. Each accepted
 * rename and each delete raises OnLabelChange, and the list node handles it by rewriting the saved
 * user array.
 */
using System;
using ComponentFactory.Krypton.Ribbon;

namespace SettingsEditor.TreeNodes
{
    public class DispatchUserNode : SettingsTreeNode
    {
        #region Private Constants

        private const string ItemDelete = "Delete User";
        private const string ItemRename = "Rename User";

        #endregion

        #region Private Members

        private DispatchUserListNode dispatchUserListNode;

        private System.Windows.Forms.ContextMenuStrip menu;

        #endregion

        #region Events

        public event System.Windows.Forms.MethodInvoker OnLabelChange;

        #endregion

        #region Constructor

        public DispatchUserNode(string name, SelvoRix.GeneralSettings settings, DispatchUserListNode dispatchUserListNode)
            :
            base(name, true, null)
        {
            this.dispatchUserListNode = dispatchUserListNode;

            AddMenuItem(ItemDelete);
            AddMenuItem(ItemRename);

            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(DispatchUserNode_OnTreeNodeMenuItemClicked);
        }

        #endregion

        #region Private Methods

        private void DispatchUserNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == ItemDelete)
            {
                // The node is removed before OnLabelChange fires, so the rebuilt array no longer
                // holds the deleted name; in the reverse order the name would be saved again.
                Remove();

                if(OnLabelChange != null)
                    OnLabelChange();

                return;
            }

            if (item == ItemRename)
            {
                BeginEdit();
                return;
            }
        }

        public override bool OnLabelEdit(string newLabel)
        {
            // The check covers every child of the list node, including this one; with a sibling
            // "Ops1", the label "ops1" returns false and leaves Text unchanged.
            foreach(SettingsTreeNode node in dispatchUserListNode.Nodes)
            {
                if(node.Text.ToLower() == newLabel.ToLower())
                {
                    return false;
                }
            }

            Text = newLabel;

            if (OnLabelChange != null)
                OnLabelChange();

            return true;
        }

        #endregion
    }
}
