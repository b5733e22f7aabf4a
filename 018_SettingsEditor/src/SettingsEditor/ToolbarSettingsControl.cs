/*
 * Builds settings pages on the shared SettingsPage row helpers: one for the seven visibility
 * choices of the ribbon's built-in controls, and two that pick the action a custom or USB button
 * runs. Each page implements ISettingsControl, so SettingsToForm copies a settings object into the
 * controls and FormToSettings copies the controls back. The visibility combo boxes hold
 * description strings, which EnumHelper turns to and from ToolbarButtonVisibility values. The two
 * action pages share ActionChoicePage, whose ChosenAction setter reloads the action list from the
 * layout's ActionsSettings before it selects an id.
 */
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;
using Shared;
using SettingsEditor.UserControls;

namespace SettingsEditor
{
    /// <summary>
    /// The Toolbar Buttons page: when the ribbon's own groups and buttons show (always, never, or
    /// in edit mode only); the map button needs the GPS option. The custom buttons are the nodes
    /// under it.
    /// </summary>
    public class ToolbarSettingsControl : SettingsPage, ISettingsControl<DispatchFileSettings>
    {
        /// <summary>
        /// Each combo box lists the same ToolbarButtonVisibility descriptions; which setting a box
        /// stands for is fixed only by the pairing in SettingsToForm and FormToSettings.
        /// </summary>
        private readonly KryptonComboBox mic, select, unselect, map, report, archive, clock;

        public ToolbarSettingsControl(DispatchLicenseSettings license)
        {
            mic = Visibility("Microphone volume");
            select = Visibility("Selected volume");
            unselect = Visibility("Unselected volume");
            map = Visibility("Map button");
            report = Visibility("View Reports");
            archive = Visibility("View Activity");
            clock = Visibility("Clock");
            // Only the map choice depends on the licence. A disabled box still shows and saves the
            // loaded value, because neither SettingsToForm nor FormToSettings checks Enabled.
            map.Enabled = license.GPSOption;
        }

        /// <summary>
        /// The items are boxed to object for AddChoice, and they must be the same strings that
        /// EnumToDescription returns so that SettingsToForm can select them.
        /// </summary>
        private KryptonComboBox Visibility(string label)
        {
            return AddChoice(label, EnumHelper.ToStringList(typeof(ToolbarButtonVisibility)).Cast<object>().ToArray());
        }

        public void SettingsToForm(DispatchFileSettings settings)
        {
            mic.SelectedItem = EnumHelper.EnumToDescription(settings.MicVolumeVisibility);
            select.SelectedItem = EnumHelper.EnumToDescription(settings.SelectVolumeVisibility);
            unselect.SelectedItem = EnumHelper.EnumToDescription(settings.UnselectVolumeVisibility);
            map.SelectedItem = EnumHelper.EnumToDescription(settings.MapButtonVisibility);
            report.SelectedItem = EnumHelper.EnumToDescription(settings.ReportButtonVisibility);
            archive.SelectedItem = EnumHelper.EnumToDescription(settings.ArchiveViewerButtonVisibility);
            clock.SelectedItem = EnumHelper.EnumToDescription(settings.ClockVisibility);
        }

        public void FormToSettings(DispatchFileSettings settings)
        {
            // Each cast assumes a string is selected; DescriptionToEnum reverses the
            // EnumToDescription mapping used in SettingsToForm.
            settings.MicVolumeVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)mic.SelectedItem);
            settings.SelectVolumeVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)select.SelectedItem);
            settings.UnselectVolumeVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)unselect.SelectedItem);
            settings.MapButtonVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)map.SelectedItem);
            settings.ReportButtonVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)report.SelectedItem);
            settings.ArchiveViewerButtonVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)archive.SelectedItem);
            settings.ClockVisibility = EnumHelper.DescriptionToEnum<ToolbarButtonVisibility>((string)clock.SelectedItem);
        }
    }

    /// <summary>
    /// A page of the action that a button runs.
    /// </summary>
    public abstract class ActionChoicePage : SettingsPage
    {
        /// <summary>
        /// Held by reference so that the ChosenAction setter reads the action list as it is when a
        /// page is loaded, not as it was when the page was built.
        /// </summary>
        private readonly ActionsSettings actions;
        private readonly ActionSelectionComboBox action;

        protected ActionChoicePage(ActionsSettings actions)
        {
            this.actions = actions;
            action = AddRow("Action", new ActionSelectionComboBox { Name = "action" });
        }

        /// <summary>
        /// The chosen action's id; setting it lists the layout's actions as they are now.
        /// </summary>
        protected uint ChosenAction
        {
            get { return action.SelectedAction; }
            set
            {
                // The list is reloaded before the id is selected so that an action added after
                // construction can be matched. In the reverse order, the id would be looked up in
                // the old list.
                action.SetActions(actions.ActionList);
                action.SelectedAction = value;
            }
        }
    }

    /// <summary>
    /// A custom button's page: the action it runs.
    /// </summary>
    public class ToolbarButtonSettingsControl : ActionChoicePage, ISettingsControl<ToolbarButtonConfig>
    {
        public ToolbarButtonSettingsControl(ActionsSettings actions) : base(actions)
        {
        }

        public void SettingsToForm(ToolbarButtonConfig settings)
        {
            ChosenAction = settings.ActionId;
        }

        public void FormToSettings(ToolbarButtonConfig settings)
        {
            // Both button pages copy only ActionId; the rest of the button config is left as it
            // was.
            settings.ActionId = ChosenAction;
        }
    }

    /// <summary>
    /// A USB button's page: the action it runs.
    /// </summary>
    public class UsbButtonActionSettingsControl : ActionChoicePage, ISettingsControl<USBHidButtonConfig>
    {
        public UsbButtonActionSettingsControl(ActionsSettings actions, DispatchLicenseSettings license) : base(actions)
        {
        }

        public void SettingsToForm(USBHidButtonConfig settings)
        {
            ChosenAction = settings.ActionId;
        }

        public void FormToSettings(USBHidButtonConfig settings)
        {
            settings.ActionId = ChosenAction;
        }
    }
}
