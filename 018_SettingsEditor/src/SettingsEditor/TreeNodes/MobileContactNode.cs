/*
 * Tree node for one mobile contact in a ContactGroup, edited through a MobileContactPanel. Its
 * label is rebuilt from the panel's OnRename value. Deletion comes from the "Delete" menu item or
 * the Delete or Backspace key, and after confirmation it drops the contact from the group's list
 * and the node from its parent.
 */
using System;
using System.Collections.Generic;
using SettingsEditor.UserControls;
using SelvoRix;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace SettingsEditor.TreeNodes {
	public class MobileContactNode: SimpleSettingsTreeNode<SettingsContact> {
		public const string DeleteContact="Delete";
		ContactGroup group;
		
		public MobileContactNode(ContactGroup group, SettingsContact contact): base (contact.phoneNumber, new MobileContactPanel(), contact) {
			this.group = group;
			
			AddMenuItem(DeleteContact);
			(GetSettingsControl() as MobileContactPanel).OnRename += panel_OnRename;
			OnTreeNodeMenuItemClicked+=MobileContactNode_OnTreeNodeMenuItemClicked;
			panel_OnRename(contact.phoneNumber);
		}
		/// <summary>
		/// A value of exactly ten characters is split 3-3-4, so "1234567890" becomes
		/// "123-456-7890". Any other non-empty value is shown unchanged, and null or empty shows
		/// "[Unconfigured]". The constructor calls this once, so the first label follows the same
		/// rules.
		/// </summary>
		void panel_OnRename(string name) {
			if (!String.IsNullOrEmpty(name)) {
				if (name.Length==10) {
					string prefix = name.Substring(0, 3);
					string mid = name.Substring(3, 3);
					string suffix = name.Substring(6);
				
					string result = String.Format("{0}-{1}-{2}", prefix, mid, suffix);
					Text = result;
				}
				else {
					Text = name;
				}
			}
			else {
				Text = "[Unconfigured]";
			}
		}

		void MobileContactNode_OnTreeNodeMenuItemClicked(string item)
		{
			if (item == DeleteContact) {
				deleteNode();
			}
		}
		
		public override void OnKeyDown(KeyEventArgs args)
		{
			if (args.KeyCode == Keys.Back || args.KeyCode == Keys.Delete) {
				deleteNode();
			}
			// Runs after any delete prompt, whether the user answered Yes or No.
			base.OnKeyDown(args);
		}

		void deleteNode() {
			DialogResult result = KryptonMessageBox.Show("Delete this contact?", "Delete Contact", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				// On Yes, the contact leaves the group's list first and the node is then detached
				// through its parent; on No, both stay.
				group.contacts.Remove(SettingsObject);
				Parent.RemoveNode(this);
			}
		}
	}
}
