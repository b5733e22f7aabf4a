/*
 * Edits a SubscriberPanelSettings object through three action combos, an availability timeout in
 * seconds, and ten check boxes that choose which buttons show. Each combo's custom-action flag is
 * derived from its id. The license's GPSOption, read once in the constructor, decides whether the
 * GPS controls can be used. SettingsToForm loads the action list into the combos before choosing
 * in them. FormToSettings writes every control back, including the hidden ones.
 */
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Subscriber List page: the actions its buttons run instead of the built-in ones, how long
    /// a subscriber stays available, and which buttons it shows. The GPS ones need the GPS option.
    /// </summary>
    public class SubscriberListSettingsControl : SettingsPage, ISettingsControl<SubscriberPanelSettings>
    {
        private readonly ActionsSettings actions;
        private readonly ActionSelectionComboBox pttAction;
        private readonly ActionSelectionComboBox radioCheckAction;
        private readonly ActionSelectionComboBox gpsUpdateAction;
        private readonly KryptonNumericUpDown availabilityTimeout;
        private readonly KryptonCheckBox showPTT, showCallAlert, showRadioCheck, showRemoteMonitor, showRemoteEnable, showRemoteDisable, showAllGroup;
        /// <summary>
        /// These three GPS check boxes are the ones the constructor hides when there is no GPS
        /// option.
        /// </summary>
        private readonly KryptonCheckBox showGPSLocate, showGPSTrigger, showShowOnMap;

        public SubscriberListSettingsControl(ActionsSettings actions, DispatchLicenseSettings license)
        {
            this.actions = actions;
            pttAction = AddRow("Push-to-talk action", new ActionSelectionComboBox());
            radioCheckAction = AddRow("Radio check action", new ActionSelectionComboBox());
            gpsUpdateAction = AddRow("GPS update action", new ActionSelectionComboBox());
            // The range runs from 1 to 86400 seconds, which is one day.
            availabilityTimeout = AddNumber("Available for (seconds)", 1, 86400);
            showPTT = AddCheck("Show push-to-talk");
            showCallAlert = AddCheck("Show call alert");
            showRadioCheck = AddCheck("Show radio check");
            showRemoteMonitor = AddCheck("Show remote monitor");
            showRemoteEnable = AddCheck("Show remote enable");
            showRemoteDisable = AddCheck("Show remote disable");
            showAllGroup = AddCheck("Show the All group");
            showGPSLocate = AddCheck("Show GPS locate");
            showGPSTrigger = AddCheck("Show GPS trigger");
            showShowOnMap = AddCheck("Show on map");
            // Without the GPS option, the GPS update combo is disabled and the three GPS check
            // boxes are hidden. FormToSettings still writes their values, so what SettingsToForm
            // loaded into them goes back as it was.
            gpsUpdateAction.Enabled = showGPSLocate.Visible = showGPSTrigger.Visible = showShowOnMap.Visible = license.GPSOption;
        }

        public void SettingsToForm(SubscriberPanelSettings settings)
        {
            // Each combo gets the same action list before its SelectedAction is set below.
            foreach (ActionSelectionComboBox box in new[] { pttAction, radioCheckAction, gpsUpdateAction })
            {
                box.SetActions(actions.ActionList);
            }
            // A stored id counts only while its custom flag is set; otherwise the combo shows 0,
            // meaning no custom action.
            pttAction.SelectedAction = settings.PTTCustomAction ? settings.PTTActionId : 0;
            radioCheckAction.SelectedAction = settings.RadioCheckCustomAction ? settings.RadioCheckActionId : 0;
            gpsUpdateAction.SelectedAction = settings.GpsUpdateCustomAction ? settings.GpsUpdateActionId : 0;
            // Only the lower bound is applied here. For example, a stored 0 shows as 1, and
            // FormToSettings would then write 1.
            availabilityTimeout.Value = System.Math.Max(1, settings.userAvailabilityTimeout);
            showPTT.Checked = settings.showPTT;
            showCallAlert.Checked = settings.showCallAlert;
            showRadioCheck.Checked = settings.showRadioCheck;
            showRemoteMonitor.Checked = settings.showRemoteMonitor;
            showRemoteEnable.Checked = settings.showRemoteEnable;
            showRemoteDisable.Checked = settings.showRemoteDisable;
            showAllGroup.Checked = settings.showAllGroup;
            showGPSLocate.Checked = settings.showGPSLocate;
            showGPSTrigger.Checked = settings.showGPSTrigger;
            showShowOnMap.Checked = settings.showShowOnMap;
        }

        public void FormToSettings(SubscriberPanelSettings settings)
        {
            settings.PTTActionId = pttAction.SelectedAction;
            // Each flag follows its id: 0 turns the custom action off and any other id turns it
            // on, which is the reverse of SettingsToForm.
            settings.PTTCustomAction = settings.PTTActionId != 0;
            settings.RadioCheckActionId = radioCheckAction.SelectedAction;
            settings.RadioCheckCustomAction = settings.RadioCheckActionId != 0;
            settings.GpsUpdateActionId = gpsUpdateAction.SelectedAction;
            settings.GpsUpdateCustomAction = settings.GpsUpdateActionId != 0;
            // The control's decimal value is cast to int and stays within the 1 to 86400 range set
            // in the constructor.
            settings.userAvailabilityTimeout = (int)availabilityTimeout.Value;
            settings.showPTT = showPTT.Checked;
            settings.showCallAlert = showCallAlert.Checked;
            settings.showRadioCheck = showRadioCheck.Checked;
            settings.showRemoteMonitor = showRemoteMonitor.Checked;
            settings.showRemoteEnable = showRemoteEnable.Checked;
            settings.showRemoteDisable = showRemoteDisable.Checked;
            settings.showAllGroup = showAllGroup.Checked;
            settings.showGPSLocate = showGPSLocate.Checked;
            settings.showGPSTrigger = showGPSTrigger.Checked;
            settings.showShowOnMap = showShowOnMap.Checked;
        }
    }
}
