/*
 * Shows one ContactGroup from ContactSettings as an editable tree node whose children are mobile
 * or email contact nodes built from the group's contacts. Menu items and keys add contacts, rename
 * the group or delete it. Each action changes the shared settings objects directly, so the tree
 * and the settings stay matched without a separate save. A new contact goes into group.contacts
 * before its node is created, and a delete removes both the node from its parent and the group
 * from settings.contactGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelvoRix;
using SettingsEditor.UserControls;
using ComponentFactory.Krypton.Toolkit;

namespace SettingsEditor.TreeNodes
{
    class EmailContactGroupNode : SimpleSettingsTreeNode<ContactSettings>
    {
        #region Private Constants

        public const string AddMobileContact = "Add Mobile Contact";
        public const string AddEmailContact = "Add Email Contact";
        public const string DeleteGroup = "Delete";

        #endregion

        #region Private Members

        /// <summary>
        /// The group this node edits, which is also held in settings.contactGroups; the rename and
        /// delete code change this same object.
        /// </summary>
        private ContactGroup group;
        private ContactSettings settings;
        
        #endregion

        #region Constructor

        public EmailContactGroupNode(string name, ContactSettings settings, ContactGroup contactGroup)
            :
            base(name, null, settings)
        {
            this.ImageKey = "Email";
            this.IsLabelEditable = true;
            this.settings = settings;
            
            group = contactGroup;
            
            AddMenuItem(AddMobileContact);
            AddMenuItem(AddEmailContact);
            AddMenuItem(DeleteGroup);
            
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(EmailContactGroupNode_OnTreeNodeMenuItemClicked);
            
            createContactNodes();
        }
        
        private void createContactNodes()
        {
            // Each contact gets a node class that matches its contactType; any other value throws
            // and stops construction of the group node.
            foreach (SettingsContact c in group.contacts)
            {
                switch (c.contactType)
                {
                    case ContactType.Mobile:
                        MobileContactNode m = new MobileContactNode(group, c);
                        AddNode(m);
                        break;
                    case ContactType.Email:
                        EmailContactNode e = new EmailContactNode(group, c);
                        AddNode(e);
                        break;
                    default:
                        throw new ArgumentException("Unhandled contact type");
                }
                
                this.Expand();
            }
        }
        
        #endregion
        
        #region Overriden Methods
        
        public override bool OnLabelEdit(string newLabel)
        {
            // An empty or null label is refused, so a group can never end up with a blank name.
            if (string.IsNullOrEmpty(newLabel))
                return false;
            
            if (isNameUnique(newLabel))
            {
                this.group.groupName = newLabel;
                return true;
            }
            
            return false;
        }
        
        private bool isNameUnique(string name)
        {
            // The node's own group is excluded, so keeping the current name is allowed. With
            // groups "Ops" and "Sales", renaming "Sales" to "Ops" finds one match and fails, while
            // renaming it to "Sales" finds none and succeeds. The comparison is case sensitive.
            return settings.contactGroups.Where(s => s.groupName == name && s != group).Count() == 0;
        }
        
        #endregion
        
        #region Input Event Handling
        
        public override void OnKeyDown(KeyEventArgs args)
        {
            // F2 starts a rename, and both Delete and Backspace ask to delete the group; the base
            // handler still runs for every key.
            if (args.KeyCode == Keys.F2)
            {
                this.BeginEdit();
            }
            else if (args.KeyCode == Keys.Delete || args.KeyCode == Keys.Back)
            {
                deleteNode();
            }
            
            base.OnKeyDown(args);
        }
        
        private void deleteNode()
        {
            // Removal only happens after the user answers Yes. The node is taken out of the tree
            // and the group out of settings, so its contacts are dropped together with it.
            if (KryptonMessageBox.Show("Delete '" + group.groupName + "'? This will remove all contacts within this group.", "Delete Group?",
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                this.Parent.RemoveNode(this);
                settings.contactGroups.Remove(group);
            }
        }
        
        #endregion
        
        #region Overridden Handling
        
        void EmailContactGroupNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == AddMobileContact)
            {
                this.createMobileContact();
            }
            else if (item == AddEmailContact)
            {
                createEmailContact();
            }
            else if (item == DeleteGroup)
            {
                deleteNode();
            }
        }
        
        private void createMobileContact()
        {
            SettingsContact contact = new SettingsContact();
            contact.contactType = ContactType.Mobile;
            // The contact is added to the group first, so it is part of the settings even before
            // any of its fields are filled in.
            group.contacts.Add(contact);
            
            MobileContactNode node = new MobileContactNode(group, contact);
            // The placeholder text marks a contact whose details are not yet set; it is only the
            // node label and does not change the contact itself.
            node.Text = "[Unconfigured Contact]";
            
            this.AddNode(node);
            
            this.Expand();
            // Selecting the new node, after expanding so it is visible, brings it into view for
            // editing straight away.
            this.TreeView.SelectedNode = node;
        }
        
        private void createEmailContact()
        {
            SettingsContact contact = new SettingsContact();
            contact.contactType = ContactType.Email;
            group.contacts.Add(contact);
            
            EmailContactNode node = new EmailContactNode(group, contact);
            node.Text = "[Unconfigured Contact]";
            
            this.AddNode(node);
            
            this.Expand();
            this.TreeView.SelectedNode = node;
        }
        
        #endregion
    }
}
