/*
 * Edits one geofence condition through a WinForms control: a display name, the subscribers it
 * applies to, inside or outside the fence, a condition kind (blank, stopped, or speed below or
 * above a limit), a time-in-state in minutes, an acknowledge flag and email/text contact groups.
 * The constructor fills the two combo boxes and the subscriber checklist, then assigns Condition.
 * The Condition setter pushes a FenceConditionFileSettings into the controls and keeps it. The
 * getter goes the other way, building a fresh settings object from the controls on top of the kept
 * one. Nearly every control change calls fireRename, which rebuilds Condition and reports its
 * generated name through OnRename.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using TurboVUi;
using SelvoRix;
using DispatchCore.UserManager;

namespace SettingsEditor
{
    public partial class FenceConditionEditorControl : UserControl, ISettingsControl<FenceConditionFileSettings>
    {
        /// <summary>
        /// Only tested for null, in the Condition getter, which refuses to build a condition
        /// without it.
        /// </summary>
        private readonly GeoFenceData fenceData;
        /// <summary>
        /// The object last passed to the Condition setter; the getter copies it into each new
        /// object so fields with no control here survive an edit.
        /// </summary>
        private FenceConditionFileSettings fileSettings;
        /// <summary>
        /// Supplies the full list of contact groups shown in lstContactGroups.
        /// </summary>
        private ContactSettings contactSettings;
        /// <summary>
        /// Its SpeedUnits sets the unit label beside the speed spinner, the unit the spinner value
        /// is converted from, and the unit passed to name generation.
        /// </summary>
        private GPSFileSettings gpsFileSettings;
        private MileUnitConverter mphConverter;

        /// <summary>
        /// A cmbCondition entry: the fence type and comparison it maps to, its display text, and
        /// the extra controls cmbCondition_SelectedIndexChanged inserts into the condition row.
        /// Passing a single null for controls leaves Controls null, meaning no extra controls.
        /// </summary>
        public class FenceTypeWrapper
        {
            public FenceType FenceType { get; set; }
            public NumberCheck NumberCheck { get; set; }
            public Control[] Controls { get; private set; }
            private string message;

            /// <summary>
            /// A single thing to display in a combo box.
            /// </summary>
            /// <param name="controls">List of controls to show when this is selected</param>
            public FenceTypeWrapper(FenceType type, NumberCheck numCheck, string message, params Control[] controls)
            {
                this.Controls = controls;
                this.FenceType = type;
                this.NumberCheck = numCheck;
                this.message = message;
            }

            public override string ToString()
            {
                return message;
            }
        }

        /// <summary>
        /// A cmbHitTest entry; ToString supplies the combo box text and throws for any type other
        /// than INSIDE or OUTSIDE, so only those two may be added.
        /// </summary>
        public class HitTestWrapper
        {
            public HitTestType HitTest { get; set; }

            public HitTestWrapper(HitTestType type)
            {
                this.HitTest = type;
            }

            public override string ToString()
            {
                switch (HitTest)
                {
                    case HitTestType.INSIDE:
                        return "inside fence";
                    case HitTestType.OUTSIDE:
                        return "outside fence";
                    default:
                        throw new ArgumentException("Unhandled type " + HitTest.ToString());
                }
            }
        }

        public FenceConditionEditorControl()
            : this(null, null, null, new DispatchSubscriberList(new GatewaySubscriberList(true)), null)
        {
        }

        public FenceConditionEditorControl(GPSFileSettings settings, ContactSettings contactSettings, FenceConditionFileSettings condition, DispatchSubscriberList subscriberList, GeoFenceData fence)
        {
            this.InitializeComponent();
            this.contactSettings = contactSettings;
            this.mphConverter = new MileUnitConverter();

            this.gpsFileSettings = settings;

            // The designed size becomes the floor, so a host cannot shrink the control below its
            // laid-out contents.
            this.MinimumSize = this.Size;

            // Hit types
            this.cmbHitTest.Items.Add(new HitTestWrapper(HitTestType.INSIDE));
            this.cmbHitTest.Items.Add(new HitTestWrapper(HitTestType.OUTSIDE));

            // Fence types.

            if (fence is GlobalGeoFenceData)
            {
                // A global fence has no inside/outside choice: the hit test is pinned to the first
                // entry, INSIDE, and hidden along with its joining word, and no blank entry is
                // offered, so cmbCondition starts at stopped.
                cmbHitTest.SelectedIndex = 0;
                cmbHitTest.Enabled = false;
                cmbHitTest.Visible = false;
                lblAnd.Visible = false;
            }
            else
            {
                // For other fences the blank HIT_TEST entry comes first, so cmbCondition indices
                // differ by one between the two kinds of fence.
                cmbCondition.Items.Add(new FenceTypeWrapper(FenceType.HIT_TEST, NumberCheck.LESS_THAN, "(blank)", null)); // blank
            }

            this.cmbHitTest.SelectedIndex = 0;

            cmbCondition.Items.Add(new FenceTypeWrapper(FenceType.STOP, NumberCheck.GREATER_THAN, "stopped", null)); // stopped
            cmbCondition.Items.Add(new FenceTypeWrapper(FenceType.SPEED, NumberCheck.LESS_THAN, "speed less than", new Control[] { spnSpeed, lblSpeed })); // speed less than
            cmbCondition.Items.Add(new FenceTypeWrapper(FenceType.SPEED, NumberCheck.GREATER_THAN, "speed greater than", new Control[] { spnSpeed, lblSpeed })); // speed greater than
            // This raises cmbCondition_SelectedIndexChanged, but its fireRename does nothing yet
            // because no OnRename handler can be attached during construction.
            cmbCondition.SelectedIndex = 0;

            loadUsers(subscriberList);

            fenceData = fence;
            
            // Pushes the given condition into every control and stores it as the base for later
            // getter calls.
            this.Condition = condition;
        }

        /// <summary>
        /// Lists only entries whose User is a radio and not a group, so other users can never be
        /// checked.
        /// </summary>
        private void loadUsers(DispatchSubscriberList subscriberList)
        {
            foreach (DispatchSubscriberStatus d in subscriberList.GetAllUserStatuses())
            {
                User u = d.User;
                if (u.isMototrboRadio && !u.isGroup)
                {
                    this.lstUsers.Items.Add(d.User);
                }
            }
        }

        /// <summary>
        /// Returns the checked subscribers, or an empty list while All Subscribers is chosen, so
        /// checks left in the disabled list are not saved.
        /// </summary>
        private List<User> getSelectedUsers()
        {
            List<User> selectedUsers = new List<User>();
            if (!radAllUsers.Checked)
            {
                for (int i = 0; i < lstUsers.CheckedItems.Count; i++)
                {
                    selectedUsers.Add((User)lstUsers.CheckedItems[i]);
                }
            }
            return selectedUsers;
        }

        /// <summary>
        /// The getter maps the combo selection to its wrapper and throws when nothing is selected.
        /// </summary>
        public FenceTypeWrapper GUIFenceType
        {
            get
            {
                int selectedIndex = cmbCondition.SelectedIndex;
                if (selectedIndex > -1)
                {
                    return (FenceTypeWrapper)cmbCondition.Items[selectedIndex];
                }
                else
                {
                    throw new ArgumentException("Should always have a condition type.");
                }
            }
            set
            {
                // STOP and HIT_TEST entries match on fence type alone, because the stored
                // comparison need not equal the one their single entry carries; SPEED has two
                // entries and also needs the comparison. For example, SPEED with GREATER_THAN
                // skips the less-than entry and selects speed greater than. With no match the
                // selection stays unchanged.
                for (int i = 0; i < cmbCondition.Items.Count; i++)
                {
                    FenceTypeWrapper wrapper = (FenceTypeWrapper)cmbCondition.Items[i];
                    if ((value.FenceType == FenceType.STOP || value.FenceType == FenceType.HIT_TEST) && wrapper.FenceType == value.FenceType)
                    {
                        cmbCondition.SelectedIndex = i;
                        break;
                    }
                    else if (wrapper.FenceType == value.FenceType && wrapper.NumberCheck == value.NumberCheck)
                    {
                        cmbCondition.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        public HitTestType GUIHitTestType
        {
            get
            {
                int selectedIndex = cmbHitTest.SelectedIndex;
                if (selectedIndex > -1)
                {
                    return ((HitTestWrapper)cmbHitTest.Items[selectedIndex]).HitTest;
                }
                else
                {
                    throw new ArgumentException("A hit test type should always be selected.");
                }
            }
            set
            {
                // Selects the entry with the given type; a type not in the list leaves the
                // selection unchanged.
                for (int i = 0; i < cmbHitTest.Items.Count; i++)
                {
                    HitTestWrapper wrapper = (HitTestWrapper)cmbHitTest.Items[i];
                    if (wrapper.HitTest == value)
                    {
                        cmbHitTest.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        public FenceConditionFileSettings Condition
        {
            get
            {
                if (fenceData == null)
                {
                    throw new ArgumentNullException("Don't know what fence object this condition belongs to.");
                }
                string name = txtDescription.Text;
                // Spinner minutes to milliseconds: 1.5 gives 90,000.
                int persistMs = (int)TimeSpan.FromMinutes((double)this.spnTimeInState.Value).TotalMilliseconds;
                bool applyToAllUsers = radAllUsers.Checked;
                List<User> selectedUsers = getSelectedUsers();
                HitTestType hitTestType = this.GUIHitTestType;
                int cAmt = 0; // congestion is currently unused
                // The spinner shows speed in the configured unit, and the mile converter turns it
                // into the stored speed. The setter reverses this with convertSpeed, so the two
                // must stay paired or a speed shifts on each load and save.
                double mph = mphConverter.Convert((double)spnSpeed.Value, gpsFileSettings.SpeedUnits);

                FenceTypeWrapper wrapper = this.GUIFenceType;

                // The kept object is copied in first and control values are written over it
                // afterwards; reversing the order would let old values overwrite the edit.
                FenceConditionFileSettings fileSettings = new FenceConditionFileSettings(persistMs, selectedUsers.ToArray(), name, wrapper.FenceType, hitTestType);
                fileSettings.copy(this.fileSettings);

                fileSettings.ApplyToAllUsers = applyToAllUsers;
                fileSettings.fenceType = wrapper.FenceType;
                fileSettings.HitTest = hitTestType;
                fileSettings.persistenceMS = persistMs;
                fileSettings.ApplyToAllUsers = applyToAllUsers;
                fileSettings.speed = mph;
                fileSettings.SetName(txtDescription.Text);
                fileSettings.users = selectedUsers.ToArray();
                fileSettings.IsAlertCondition = chkIsAlert.Checked;

                // The comparison is taken from the wrapper only for speed; other types keep
                // whatever the copy brought in.
                if (fileSettings.fenceType == FenceType.SPEED)
                {
                    fileSettings.numberCheck = wrapper.NumberCheck;
                }
                if (fileSettings.fenceType == FenceType.CONGEST)
                {
                    fileSettings.congestedCount = cAmt;
                }
                // Populate contact info.
                fileSettings.contactGroupUIDs = new List<int>(lstContactGroups.GetCheckedContactGroups().Select(s => s.contactGroupUID));

                return fileSettings;
            }
            set
            {
                // This wrapper serves only as a search key for GUIFenceType; its message is never
                // shown.
                FenceTypeWrapper wrapper = new FenceTypeWrapper(value.fenceType, value.numberCheck, value.GetName(gpsFileSettings.SpeedUnits), null);
                wrapper.FenceType = value.fenceType;
                // Speed is loaded before the fence type, so when the speed controls appear they
                // already hold the converted value.
                spnSpeed.Value = (decimal)convertSpeed(value.speed);
                this.GUIFenceType = wrapper;

                List<User> users = new List<User>();
                foreach (User u in value.User)
                {
                    users.Add(u);
                }

                // A name that is only generated from the settings is kept out of the text box, so
                // it is regenerated rather than frozen as user text; any text already in the box
                // stays.
                if (value.HasGeneratedName(this.gpsFileSettings.SpeedUnits) == false)
                {
                    this.txtDescription.Text = value.userDefinedName;
                }

                decimal timeInState;
                // Milliseconds to minutes, then clamped to the spinner's range, because assigning
                // a NumericUpDown value outside Minimum..Maximum throws. For example, 100,000,000
                // ms is about 1666.7 minutes and becomes 1440.
                timeInState = (decimal)TimeSpan.FromMilliseconds(value.persistenceMS).TotalMinutes;

                timeInState = Math.Min(Math.Max(spnTimeInState.Minimum, timeInState), spnTimeInState.Maximum);
                this.spnTimeInState.Value = timeInState;

                chkIsAlert.Checked = value.IsAlertCondition;

                // Checking either radio unchecks the other, and their handlers set whether the
                // subscriber list is editable.
                if (value.ApplyToAllUsers == true)
                {
                    radAllUsers.Checked = value.ApplyToAllUsers;
                }
                else
                {
                    radSpecificUsers.Checked = true;
                }

                // Each listed subscriber is checked only if IsEqualTo matches one in the
                // condition; stored users absent from the list cannot be shown.
                for (int i = 0; i < lstUsers.Items.Count; i++)
                {
                    object item = lstUsers.Items[i];
                    bool selected = false;
                    foreach (User u in users)
                    {
                        if (u.IsEqualTo((User)item))
                        {
                            selected = true;
                            break;
                        }
                    }
                    lstUsers.SetItemChecked(i, selected);
                }


                this.GUIHitTestType = value.HitTest;
                // Replaces the designer's MPH with the abbreviation for the configured unit.
                this.lblSpeed.Text = DistanceConvertUtil.GetPerHourAbberviation(gpsFileSettings.SpeedUnits);
                // Stored last, so renames raised by the steps above still build on the previously
                // kept object.
                this.fileSettings = value;
            }
        }


        /// <summary>
        /// Turns a stored speed into the spinner's unit, choosing a converter by SpeedUnits; any
        /// unit other than Mile or Kilometer throws.
        /// </summary>
        private double convertSpeed(double speedMPH)
        {
            switch (gpsFileSettings.SpeedUnits)
            {
                case DistanceUnit.Mile:
                    MileUnitConverter mphConverter = new MileUnitConverter();
                    return mphConverter.Convert(speedMPH, DistanceUnit.Mile);
                case DistanceUnit.Kilometer:
                    KilometerUnitConverter kmphConverter = new KilometerUnitConverter();
                    return kmphConverter.Convert(speedMPH, DistanceUnit.Mile);
                default:
                    throw new NotImplementedException("Unsupported speed type " + gpsFileSettings.SpeedUnits.ToString());
            }
        }

        /// <summary>
        /// Raised with the condition's generated name whenever an edit may change it.
        /// </summary>
        public event Rename OnRename;

        /// <summary>
        /// Switching to All Subscribers disables the checklist, whose checks getSelectedUsers
        /// ignores in that mode.
        /// </summary>
        private void radAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            this.lstUsers.Enabled = false;
            fireRename();
        }

        private void radSpecificUsers_CheckedChanged(object sender, EventArgs e)
        {
            this.lstUsers.Enabled = true;
            fireRename();
        }

        /// <summary>
        /// Builds the whole condition through the getter only to read its name, so every keystroke
        /// or spinner step runs the full getter; with no handler attached, nothing is built.
        /// </summary>
        private void fireRename()
        {
            if (OnRename != null)
            {
                string name = Condition.GetName(gpsFileSettings.SpeedUnits);
                OnRename(name);
            }
        }

        private void spnTimeInState_ValueChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void radInsideFence_CheckedChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void radOutsideFence_CheckedChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void cmbCongestedComparison_SelectedIndexChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void spnCongestedNumUsers_ValueChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void cmbNumberCheck_SelectedIndexChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void spnSpeed_ValueChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        /// <summary>
        /// The wrapper whose extra controls currently sit in the flow panel, so they can be removed
        /// on the next change.
        /// </summary>
        FenceTypeWrapper lastSelectedWrapper = null;
        private void cmbCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flow panel lays out its children in Controls order, forming a sentence. The
            // previous entry's extras are removed. If the new entry has extras, the time-in-state
            // trio is pulled out and re-added after them, so going from stopped to speed greater
            // than gives: speed spinner, unit label, "for", minutes spinner, "minutes.". An entry
            // without extras leaves the trio in place.
            int index = cmbCondition.SelectedIndex;
            FenceTypeWrapper wrapper = (FenceTypeWrapper)cmbCondition.Items[index];
            if(this.lastSelectedWrapper != null && this.lastSelectedWrapper.Controls != null)
            {
                foreach (Control control in this.lastSelectedWrapper.Controls)
                {
                    flowLayoutPanel1.Controls.Remove(control);
                }
            }

            if (wrapper.Controls != null)
            {
                this.flowLayoutPanel1.Controls.Remove(this.spnTimeInState);
                this.flowLayoutPanel1.Controls.Remove(this.lblTimeInState1);
                this.flowLayoutPanel1.Controls.Remove(this.lblTimeInState2);

                foreach (Control control in wrapper.Controls)
                {
                    control.Visible = true;
                    flowLayoutPanel1.Controls.Add(control);
                }

                this.flowLayoutPanel1.Controls.Add(this.lblTimeInState1);
                this.flowLayoutPanel1.Controls.Add(this.spnTimeInState);
                this.flowLayoutPanel1.Controls.Add(this.lblTimeInState2);
            }

            this.lastSelectedWrapper = wrapper;

            fireRename();
        }

        private void cmbHitTest_SelectedIndexChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            fireRename();
        }

        /// <summary>
        /// Fills the contact list from contactSettings, then checks the given group UIDs.
        /// </summary>
        private void loadContactSettings(List<int> contactGroupNames)
        {
            this.lstContactGroups.SetContactGroups(contactSettings.contactGroups);

            this.lstContactGroups.SetChecked(contactGroupNames);
        }

        /// <summary>
        /// Loads the condition first, then its contact groups, which the Condition setter does not
        /// touch.
        /// </summary>
        public void SettingsToForm(FenceConditionFileSettings settingsObject)
        {
            this.Condition = settingsObject;
            this.loadContactSettings(settingsObject.contactGroupUIDs);
        }

        /// <summary>
        /// Copies a freshly built condition into the caller's object, so the caller keeps its own
        /// instance.
        /// </summary>
        public void FormToSettings(FenceConditionFileSettings settingsObject)
        {
            settingsObject.copy(this.Condition);
        }
    }
}
