/*
 * Drop-down list of ActionControlSettings headed by a placeholder with UID 0; the selection is
 * read and set by UID, and an unknown UID falls back to the placeholder.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;
using SelvoRix;

namespace SettingsEditor.UserControls
{
	class ActionSelectionComboBox : KryptonComboBox
	{
		ActionControlSettings noneAction = new ActionControlSettings();
		public ActionSelectionComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			noneAction.UID = 0;
			noneAction.Name = "<Not Selected>";
		}
		public void SetActions(ActionControlSettings[] actions)
		{
			Items.Clear();
			Items.Add(noneAction);
			foreach (var act in actions)
				Items.Add(act);
			SelectedAction = 0;
		}
		public uint SelectedAction
		{
			get
			{
				if (SelectedItem != null)
					return ((ActionControlSettings)SelectedItem).UID;
				else return 0;
			}
			set
			{
				// The first item with a matching UID wins, so duplicate UIDs select the earliest
				// one.
				foreach (ActionControlSettings co in Items)
					if (co.UID == value)
					{
						SelectedItem = co;
						return;
					}
				SelectedItem = noneAction;
			}
		}
	}
}
