/*
 * Builds the root of the alert-contact tree, with one group node per contact group in the settings
 * and an Add Group menu item. Adding creates a group with the lowest free numeric identifier and
 * the first unused "Group N" label among the child nodes. It appends the group to the settings
 * list, attaches its node, expands the root and selects the new node.
 */
using System.Linq;
using SelvoRix;
namespace SettingsEditor.TreeNodes
{
    public class EmailContactRootNode : SimpleSettingsTreeNode<ContactSettings>
    {
        public const string AddContactGroup = "Add Group";
        /// <summary>
        /// The same object the base receives as SettingsObject; loading reads the groups through
        /// this field, while adding writes through SettingsObject.
        /// </summary>
        ContactSettings contactSettings;
        public EmailContactRootNode(ContactSettings settings, string imageKey) : base("E-Mail & Text Alerts", new UserControls.ContactSettingsRootControl(), settings, imageKey)
        {
            contactSettings = settings;
            AddMenuItem(AddContactGroup);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(EmailContactRootNode_OnTreeNodeMenuItemClicked);
            loadNodesForSettings();
        }



        private void loadNodesForSettings()
        {
            foreach (ContactGroup group in contactSettings.contactGroups)
            {
                createNode(group);
            }
            // Expanded after loading so the group nodes are visible right away.
            Expand();
        }


        void EmailContactRootNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == AddContactGroup)
            {
                string name = GenerateNodeName();
                ContactGroup add = new ContactGroup(getContactGroupUID(), name);
                SettingsObject.contactGroups.Add(add);

                EmailContactGroupNode newNode = createNode(add);
                Expand();
                TreeView.SelectedNode = newNode; ;

            }
        }

        private int getContactGroupUID()
        {
            int uid = 0;
            // Searches upward from 0 for an identifier no group uses, so gaps are reused; with 0,
            // 1 and 3 taken, the result is 2.
            while (SettingsObject.contactGroups.Where(s => s.contactGroupUID == uid).FirstOrDefault() != null)
            {
                uid++;
            }
            return uid;
        }


        private EmailContactGroupNode createNode(ContactGroup group)
        {
            // The group node receives the whole contact settings plus its own group, and its label
            // is the group's stored name.
            EmailContactGroupNode newGroupNode = new EmailContactGroupNode(group.groupName, contactSettings, group);
            AddNode(newGroupNode);
            return newGroupNode;
        }

        private string GenerateNodeName()
        {
            string baseName = "Group";
            int i = 1;
            // Counts up from 1 until no child label matches exactly, with case mattering; with
            // Group 1 and Group 2 present, the result is Group 3.
            while (!isNodeNameUnique(baseName + " " + i.ToString()))
            {
                i++;
            }
            return baseName + " " + i.ToString();
        }

        bool isNodeNameUnique(string nodeName)
        {
            return Nodes.Where(s => s.Text == nodeName).Count() == 0;
        }
    }
}
