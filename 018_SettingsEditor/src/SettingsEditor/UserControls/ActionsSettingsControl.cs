/*
 * Lists the layout's actions as "Name (Function)" and edits them through the New, Edit and Remove
 * buttons and a double-click on the list. Each change builds a new array and stores it in
 * ActionList of the settings object held since SettingsToForm, and then redraws the list, so
 * FormToSettings has nothing to copy back. SettingsToForm must run before any button is used,
 * because every handler reads that object.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using CustomSerializer;
using SelvoRix;
using SelvoRix.Config_Wizard;
using SelvoRix.Config_Wizard.Forms;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Actions page: the layout's actions. New and Edit run the action wizard (Edit on a copy,
    /// which Finish puts in the action's place); Remove deletes the action, and the buttons that
    /// named it then run none, as for any id that names no action.
    /// </summary>
    public class ActionsSettingsControl : UserControl, ISettingsControl<ActionsSettings>
    {
        private readonly IClientManagerReadOnlyInterface clientManager;
        private readonly DispatchFileSettings fileSettings;
        private readonly DispatchLicenseSettings license;
        private readonly KryptonListBox actionList = new KryptonListBox { Name = "actionList", Dock = DockStyle.Fill };
        private ActionsSettings actions;

        public ActionsSettingsControl(IClientManagerReadOnlyInterface clientManager, DispatchFileSettings settings, DispatchLicenseSettings license, ContactSettings contactSettings)
        {
            this.clientManager = clientManager;
            fileSettings = settings;
            this.license = license;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // The new UID is one above the largest in use: UIDs 3 and 7 give 8, and an empty list
            // gives 1. Index -1 tells RunWizard to append.
            buttons.Controls.Add(Button("newButton", "New...", (sender, e) => RunWizard(new ActionControlSettings { UID = actions.ActionList.Select(a => a.UID).DefaultIfEmpty(0u).Max() + 1 }, -1)));
            buttons.Controls.Add(Button("editButton", "Edit...", (sender, e) => Edit()));
            buttons.Controls.Add(Button("removeButton", "Remove", (sender, e) =>
            {
                // With nothing selected, SelectedIndex is -1 and Remove does nothing.
                if (actionList.SelectedIndex >= 0)
                {
                    // Builds a new array that keeps every action except the one at the selected
                    // index.
                    actions.ActionList = actions.ActionList.Where((a, i) => i != actionList.SelectedIndex).ToArray();
                    ShowActions();
                }
            }));
            actionList.DoubleClick += (sender, e) => Edit();
            Controls.Add(actionList);
            Controls.Add(buttons);
        }

        private static KryptonButton Button(string name, string text, EventHandler click)
        {
            KryptonButton button = new KryptonButton { Name = name, Text = text };
            button.Click += click;
            return button;
        }

        private void Edit()
        {
            if (actionList.SelectedIndex >= 0)
            {
                // The wizard works on a clone, so a cancelled wizard leaves the stored action
                // unchanged.
                RunWizard(ObjectCloner.Clone(actions.ActionList[actionList.SelectedIndex]), actionList.SelectedIndex);
            }
        }

        /// <summary>
        /// The wizard on the action; Finish puts it at the index, or after the others.
        /// </summary>
        private void RunWizard(ActionControlSettings action, int index)
        {
            using (ActionWizardForm wizard = new ActionWizardForm(new WizardSelectFunction(action, clientManager, fileSettings, license)))
            {
                // On Cancel the method returns before ActionList is touched.
                if (wizard.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }
            // A new action goes after the others; an edited copy replaces the action at its index.
            actions.ActionList = index < 0 ? actions.ActionList.Concat(new[] { action }).ToArray()
                : actions.ActionList.Select((a, i) => i == index ? action : a).ToArray();
            ShowActions();
            // ShowActions clears the list and its selection, so the item is selected again: after
            // appending to 3 actions, index 3 of the 4.
            actionList.SelectedIndex = index < 0 ? actions.ActionList.Length - 1 : index;
        }

        private void ShowActions()
        {
            actionList.Items.Clear();
            // Rebuilt from the array each time, so list positions always match ActionList indexes.
            actionList.Items.AddRange(actions.ActionList.Select(a => (object)(a.Name + " (" + a.Function + ")")).ToArray());
        }

        public void SettingsToForm(ActionsSettings settings)
        {
            // Keeps a reference, not a copy: later edits change this same settings object.
            actions = settings;
            ShowActions();
        }

        /// <summary>
        /// The page edits the actions in place.
        /// </summary>
        public void FormToSettings(ActionsSettings settings)
        {
        }
    }
}
