/*
 * Dialog for naming a tab, picking a contact group from the controller's configured group order,
 * and toggling missed-call alerts. Callers read the three properties after it closes with OK.
 */
using System;
using System.Windows.Forms;

namespace SelvoRix {
	public partial class GroupSelectorForm : Form {
		DispatchController dispatchController;
		public GroupSelectorForm(DispatchController controller) {
			InitializeComponent();
			dispatchController = controller;
			string[] cgs = dispatchController.DispatchUserList.ContactList.GroupOrder;
			// With no groups, the list stays empty, so Done only shows the selection message.
			if (cgs.Length == 0) {
				MessageBox.Show("No contact groups have been configured.");
				return;
			}
			foreach (string sGroup in cgs) groupComboBox.Items.Add(sGroup);
		}

		public string TabName {
			// Trimmed, so whitespace-only input reads as "".
			get { return tabNameTextBox.Text.Trim(); }
			set { tabNameTextBox.Text = value; }
		}

		public string GroupSelection {
			get { return groupComboBox.Text; }
			set { groupComboBox.Text = value; }
		}

		public bool FlashMissedCalls {
			get { return flashMissedCalls.Checked; }
			set { flashMissedCalls.Checked = value; }
		}

		private void kryptonButton1_Click(object sender, EventArgs e) {
			// Only a chosen group closes with OK; a blank tab name is allowed.
			if (groupComboBox.Text != "") 
				DialogResult = DialogResult.OK;
			else 
				MessageBox.Show("You must make a selection.");
		}
	}
}
