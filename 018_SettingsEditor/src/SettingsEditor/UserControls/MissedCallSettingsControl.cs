/*
 * Edits a MissedCallPanelSettings object: a call-back action combo, a sort order chosen by enum
 * name, and four check boxes. SettingsToForm fills the action list before choosing an action.
 * FormToSettings writes every control back and derives the custom-action flag from the chosen id.
 */
using System;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Missed Call List page: the calls it keeps, their order, and the action its call-back
    /// button runs instead of a call.
    /// </summary>
    public class MissedCallSettingsControl : SettingsPage, ISettingsControl<MissedCallPanelSettings>
    {
        private readonly ActionsSettings actions;
        private readonly ActionSelectionComboBox pttAction;
        private readonly KryptonComboBox sortOrder;
        private readonly KryptonCheckBox autoRemove, allowAnalog, allowDigitalPrivate, allowDigitalGroup;

        public MissedCallSettingsControl(ActionsSettings actions)
        {
            this.actions = actions;
            pttAction = AddRow("Call-back action", new ActionSelectionComboBox());
            // The items are the member names of MissedCallSortOrder. SettingsToForm selects one by
            // ToString, and FormToSettings turns the chosen name back with Enum.Parse.
            sortOrder = AddChoice("Order", Enum.GetNames(typeof(MissedCallSortOrder)));
            autoRemove = AddCheck("Remove a missed call once it is answered");
            allowAnalog = AddCheck("Keep analog calls");
            allowDigitalPrivate = AddCheck("Keep digital private calls");
            allowDigitalGroup = AddCheck("Keep digital group calls");
        }

        public void SettingsToForm(MissedCallPanelSettings settings)
        {
            // The actions are loaded first, so the combo holds the list from which SelectedAction
            // is then chosen.
            pttAction.SetActions(actions.ActionList);
            // Id 0 means no custom action. While PTTCustomAction is off, a stored PTTActionId is
            // shown as 0 rather than as its action.
            pttAction.SelectedAction = settings.PTTCustomAction ? settings.PTTActionId : 0;
            sortOrder.SelectedItem = settings.SortOrder.ToString();
            autoRemove.Checked = settings.AutomaticallyRemoveMissedCalls;
            allowAnalog.Checked = settings.AllowAnalogCalls;
            allowDigitalPrivate.Checked = settings.AllowDigitalPrivateCalls;
            allowDigitalGroup.Checked = settings.AllowDigitalGroupCalls;
        }

        public void FormToSettings(MissedCallPanelSettings settings)
        {
            settings.PTTActionId = pttAction.SelectedAction;
            // The flag follows the id: choosing 0 clears PTTCustomAction and any other id sets it.
            // For example, id 3 gives true.
            settings.PTTCustomAction = settings.PTTActionId != 0;
            // An item must be selected here, because a null SelectedItem makes Enum.Parse throw.
            settings.SortOrder = (MissedCallSortOrder)Enum.Parse(typeof(MissedCallSortOrder), (string)sortOrder.SelectedItem);
            settings.AutomaticallyRemoveMissedCalls = autoRemove.Checked;
            settings.AllowAnalogCalls = allowAnalog.Checked;
            settings.AllowDigitalPrivateCalls = allowDigitalPrivate.Checked;
            settings.AllowDigitalGroupCalls = allowDigitalGroup.Checked;
        }
    }
}
