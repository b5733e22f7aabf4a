using System.Collections.Generic;
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The contact groups, each with a check box; the checked ones are those an alert goes to.
    /// </summary>
    public class EmailContactList : KryptonCheckedListBox
    {
        public EmailContactList()
        {
            CheckOnClick = true;
        }

        public void SetContactGroups(List<ContactGroup> groups)
        {
            Items.Clear();
            Items.AddRange(groups.ToArray());
        }

        /// <summary>
        /// Checks the groups whose ids are listed, and no others.
        /// </summary>
        public void SetChecked(List<int> contactGroupUIDs)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                SetItemChecked(i, contactGroupUIDs.Contains(((ContactGroup)Items[i]).contactGroupUID));
            }
        }

        public List<ContactGroup> GetCheckedContactGroups()
        {
            return CheckedItems.Cast<ContactGroup>().ToList();
        }
    }
}
