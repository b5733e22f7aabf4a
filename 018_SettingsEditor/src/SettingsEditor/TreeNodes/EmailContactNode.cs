/*
 * Shows one e-mail contact of a contact group as a tree node. The node is labelled with the
 * contact's address, or with a placeholder when the address is empty or fails a simple pattern
 * check. The label follows renames raised by the contact panel. Deleting, from the Delete menu
 * item or the Delete or Backspace key, asks for confirmation, then removes the contact from the
 * group's list and the node from its parent.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace SettingsEditor.TreeNodes
{
    public class EmailContactNode : SimpleSettingsTreeNode<SelvoRix.SettingsContact>
    {
        /// <summary>
        /// Owning group; deleting this node removes the contact from this group's contacts list.
        /// </summary>
        SelvoRix.ContactGroup group;

        public EmailContactNode(SelvoRix.ContactGroup settings, SelvoRix.SettingsContact contact) : base(contact.GetContactAddress(), new SettingsEditor.UserControls.EmailContactPanel(), contact)
        {
            group = settings;
            // The label is set again through the validation, so an empty or malformed address
            // shows a placeholder instead of the raw text given to the base.
            setNodeName(contact.GetContactAddress());

            ((SettingsEditor.UserControls.EmailContactPanel)GetSettingsControl()).OnRenamed += new Rename(panel_OnRenamed);
            AddMenuItem(DeleteNode);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(EmailContactNode_OnTreeNodeMenuItemClicked);
        }

        void panel_OnRenamed(string name)
        {
            setNodeName(name);
        }

        void setNodeName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                this.Text = "[Unconfigured Contact]";
            }
            else
            {
                if (isValidEmail(name))
                {
                    this.Text = name;
                }
                else
                {
                    this.Text = "[Invalid Email]";
                }
            }
        }

        bool isValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$");
        }

        const string DeleteNode = "Delete";
        void EmailContactNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == DeleteNode)
            {
                deleteNode();
            }
        }

        public override void OnKeyDown(KeyEventArgs args)
        {
            // Delete and Backspace both start the confirmed delete, and the key is then passed on
            // to the base handler.
            if (args.KeyCode == Keys.Delete || args.KeyCode == Keys.Back)
            {
                deleteNode();
            }

            base.OnKeyDown(args);
        }




        private void deleteNode()
        {
            if (ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Email Contact?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Both removals happen only after a Yes answer, the contact data first and then
                // the node.
                group.contacts.Remove(SettingsObject);
                Parent.RemoveNode(this);
            }
        }
    }
}
