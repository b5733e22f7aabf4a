/*
 * Lets the user pick a microphone, edit its volume settings, and write them back into an
 * AudioFileSettings when Save is pressed. LoadSettings copies the stored device entries into a
 * working list and rebuilds that list through MicrophoneDevicesHelper. It then fills the combo box
 * and selects a device. SetCurrentMicrophone resolves a Vid/Pid matcher and pushes that device's
 * values into the controls. Control events copy the values back into the matching working entry
 * through AnyChanges and recheck the Reset button. SaveSettings merges the working list into the
 * stored array, while boolean flags silence handlers whenever code, not the user, sets a control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Shared;
using DispatchCore;
using NAudio.CoreAudioApi;
using System.IO;

namespace SelvoRix
{
    /// <summary>
    /// Callers pass the settings to LoadSettings before showing the form, and can read
    /// NoMicrophonesAvailable afterwards. Save sets DialogResult to OK and Cancel sets it to
    /// Cancel. Edits reach the passed settings only inside SaveSettings.
    /// </summary>
    public class ConfigMicrophoneForm : BrandedForm
    {
        /// <summary>
        /// The object given to LoadSettings. It stays null until then, and SaveSettings writes the
        /// merged device array back into it.
        /// </summary>
        private AudioFileSettings audioFileSettings;
        /// <summary>
        /// Working copies edited through the controls. Entries are tied to the current device by
        /// exact Vid and Pid string equality.
        /// </summary>
        List<MicrophoneDeviceSettings> tempDeviceSetting;
        private bool _noMicrophonesAvailable = false;

        /// <summary>
        /// Raised while the combo box is rebuilt, so the SelectedIndex assignments made then do not
        /// run SetCurrentMicrophone.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// While true, AnyChanges writes nothing. Pushing a device's stored values into the
        /// controls therefore cannot overwrite that device's working copy halfway through.
        /// </summary>
        private bool micChanging;
        /// <summary>
        /// Identifies which working entry the control edits belong to. While it is null,
        /// getCurrentDevice reports Unknown and AnyChanges writes nothing.
        /// </summary>
        private MMDeviceVidPidMatcher currentDeviceMatcher;

        /// <summary>
        /// Created before the controls exist so that LoadSettings can append to it.
        /// </summary>
        public ConfigMicrophoneForm()
        {
            tempDeviceSetting = new List<MicrophoneDeviceSettings>();
            InitializeComponent();
        }

        // Indicates whether the user is trying to edit mic settings without any available microphones detected
        public bool NoMicrophonesAvailable
        {
            // Only LoadExistingMicrophoneDevices sets the flag, and nothing resets it to false.
            get { return _noMicrophonesAvailable; }
        }

        /// <summary>
        /// Rebuilds the working list and the combo box, then picks the initial selection. isLoading
        /// stays raised, so the selection made here is ignored by the change handler. LoadSettings
        /// calls SetCurrentMicrophone afterwards instead.
        /// </summary>
        private void LoadExistingMicrophoneDevices()
        {
            try
            {
                isLoading = true;
                cboMicrophone.Items.Clear();
                MicrophoneDevicesHelper micDeviceHelper = new MicrophoneDevicesHelper();
                MMDevice currentWindowsAudioInput = micDeviceHelper.getDefaultMultimediaCaptureDevice();
                MMDeviceVidPidMatcher windowsAudioInputVidPidMatcher = micDeviceHelper.GetDeviceVidPidMatcher(currentWindowsAudioInput);
                // The helper receives the current working copies, and its returned list replaces
                // the working list. The combo items and all later Vid/Pid lookups use the returned
                // entries.
                tempDeviceSetting = micDeviceHelper.GetExistingMicrophoneDevicesList(tempDeviceSetting.ToArray(), null);

                int selectedIndex = -1;
                for (int i = 0; i < tempDeviceSetting.Count; i++)
                {
                    var device = tempDeviceSetting[i];
                    cboMicrophone.Items.Add(new MicrophoneDeviceComboItem(device));

                    // The loop does not stop at a match, so if several entries equal the Windows
                    // default capture device the last one is chosen. Example: with entries A, B
                    // and C, where only B matches, selectedIndex becomes 1.
                    if (windowsAudioInputVidPidMatcher != null && windowsAudioInputVidPidMatcher.Equals(device))
                    {
                        selectedIndex = i;
                    }
                }

                // With no match but at least one item, index 0 is selected. With an empty combo
                // box, NoMicrophonesAvailable is raised and nothing is selected.
                if (selectedIndex >= 0)
                {
                    cboMicrophone.SelectedIndex = selectedIndex;
                }
                else if (cboMicrophone.Items.Count > 0)
                {
                    cboMicrophone.SelectedIndex = 0;
                }
                else
                {
                    _noMicrophonesAvailable = true;
                }

                isLoading = false;
            }
            catch (Exception)
            {
                // Any failure in the helper or the device queries is swallowed. The no-microphones
                // flag is raised only if no item was added before the failure, so a partly filled
                // combo box can be left with no selection.
                isLoading = false;
                if (cboMicrophone.Items.Count == 0)
                {
                    _noMicrophonesAvailable = true;
                }
            }
        }

        //Show the settings file in Explorer
        private void showFileLabel_LinkClicked(object sender, EventArgs e)
        {
            // Does nothing until LoadSettings has stored a settings object.
            if (audioFileSettings != null)
                Shared.Explorer.ShowFile(audioFileSettings.GetFilename());
        }

        //Load the settings
        public void LoadSettings(AudioFileSettings audioFileSettings)
        {
            // Raised first so that control events fired while stored values are pushed into the
            // controls are not written back by AnyChanges.
            micChanging = true;
            if (audioFileSettings == null) return;
            this.audioFileSettings = audioFileSettings;

            // Each stored entry is duplicated through the copy constructor and appended to the
            // working list. Control edits therefore change only these copies until SaveSettings
            // runs.
            foreach (MicrophoneDeviceSettings settings in audioFileSettings.MicrophoneDevices)
            {
                var newMicDevice = new MicrophoneDeviceSettings(settings);
                tempDeviceSetting.Add(newMicDevice);
            }

            LoadExistingMicrophoneDevices();
            
            // Set the name of the file referred to in the panel. As a link
            this.showFileLabel.Text = Path.GetFileName(audioFileSettings.GetFilename());

            // Needed because the selection made during loading was skipped by the
            // SelectedIndexChanged handler.
            SetCurrentMicrophone();
            micChanging= false;
        }

        private void cboMicrophone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only user selections get here. They load the chosen device's values with micChanging
            // raised, so the resulting control events leave the working copies alone.
            if (!isLoading)
            {
                micChanging = true;
                SetCurrentMicrophone();
                micChanging= false;
            }
        }

        /// <summary>
        /// Resolves the selected entry to a device identity in two ways. It first looks for a WinMM
        /// wave-in device whose name equals the entry's WaveInDeviceName and that the helper can
        /// match to a Windows device. Failing that, it uses the Vid and Pid stored in the entry.
        /// With no selection both routes fail and the volume controls are disabled.
        /// </summary>
        private void SetCurrentMicrophone()
        {
            string waveInDeviceName = "";

            MicrophoneDeviceSettings micDeviceSettings = null;
            if (cboMicrophone.SelectedIndex >= 0)
            {
                // The cast holds because LoadExistingMicrophoneDevices adds only
                // MicrophoneDeviceComboItem objects.
                var item = (MicrophoneDeviceComboItem)cboMicrophone.Items[cboMicrophone.SelectedIndex];
                waveInDeviceName = item.MicDeviceSettings.WaveInDeviceName;
                micDeviceSettings = item.MicDeviceSettings;
            }

            WinMM.WaveInDeviceCaps waveInDevice = null;
            // The scan uses exact, case-sensitive name equality and keeps going after a hit, so
            // with duplicate names the last listed device wins.
            foreach (var curr in WinMM.WaveIn.Devices)
            {
                if (curr.Name == waveInDeviceName)
                {
                    waveInDevice = curr;
                }
            }

            bool match = false;
            // SetCurrentDevice repeats this helper lookup and stores the matcher it finds.
            if (waveInDevice != null && new MicrophoneDevicesHelper().matchWaveInDevice(waveInDevice.Name) != null)
            {
                SetCurrentDevice(waveInDevice);
                match = true;
            }
            else if (micDeviceSettings != null)
            {
                SetCurrentDevice(micDeviceSettings.Vid, micDeviceSettings.Pid);
                match = true;
            }

            if (!match)
            {
                DisableAll();
            }
        }

        //Disable all microphone controls if no microphone could be matched.
        private void DisableAll()
        {
            // Only the enabled state changes; visibility and values stay as they were. A later
            // successful selection re-enables the software-volume checkbox, and
            // UpdateUseSoftwareVolumeControl then enables the rest according to the checkboxes.
            chkUseSoftwareVolumeControl.Enabled = false;
            chkApplyStaticWindowsMicVolume.Enabled = false;
            trackStaticWindowsMicVolume.Enabled = false;
            trackAudioBoost.Enabled = false;
        }

        /// <summary>
        /// Asks the helper again for the Windows device behind the wave-in name and stores its
        /// Vid/Pid matcher. If none is found, the previous matcher is kept and no stored values are
        /// loaded.
        /// </summary>
        private void SetCurrentDevice(WinMM.WaveInDeviceCaps devin)
        {
            var helper = new MicrophoneDevicesHelper();
            var windowsDevice = helper.matchWaveInDevice(devin.Name);

            bool match = false;
            if (windowsDevice != null)
            {
                currentDeviceMatcher = helper.GetDeviceVidPidMatcher(windowsDevice);
                match = true;
            }
            SetCurrentDevice(match);
        }

        /// <summary>
        /// Builds a matcher straight from the stored Vid and Pid without checking that such a
        /// device is present, and always loads values as matched.
        /// </summary>
        private void SetCurrentDevice(string vid, string pid)
        {
            var helper = new MicrophoneDevicesHelper();
            currentDeviceMatcher = new MMDeviceVidPidMatcher();
            currentDeviceMatcher.DeviceVid = vid;
            currentDeviceMatcher.DevicePid = pid;
            SetCurrentDevice(true);
        }

        /// <summary>
        /// Sets the current microphone settings.
        /// </summary>
        /// <param name="matched">if set to <c>true</c> [matched].</param>
        private void SetCurrentDevice(bool matched)
        {
            // Whether or not values were loaded, the software-volume checkbox is enabled and the
            // dependent controls' visibility is refreshed.
            if (matched)
            {
                SetCurrentDeviceValues();
            }

            chkUseSoftwareVolumeControl.Enabled = true;
            UpdateUseSoftwareVolumeControl();
        }

        /// <summary>
        /// Each flag is raised while code assigns its own control's value. The matching
        /// ValueChanged handler then returns early instead of writing back or rechecking defaults.
        /// </summary>
        private bool initialMicVolumeSettingsUpdating;
        private bool minMicVolumeSettingsUpdating;
        private bool micVolumeUpdating;
        private bool initialAmplificationUpdating;

        private void btnResetToDefaults_Click(object sender, EventArgs e)
        {
            SetCurrentDeviceDefaults();
        }

        /// <summary>
        /// Loads the helper's defaults for the current device type into the controls. This runs
        /// with micChanging false, so checkbox events fired inside ApplyControlSettings already
        /// write partial state. The AnyChanges call afterwards records the final values in the
        /// matching working entry, if one exists.
        /// </summary>
        private void SetCurrentDeviceDefaults()
        {
            chkUseSoftwareVolumeControl.Enabled = true;

            MicrophoneDeviceEnum currentDevice = getCurrentDevice();
            var deviceSettings = new MicrophoneDevicesHelper().getDefaultMicrophoneSettingsForDevice(currentDevice);
            ApplyControlSettings(deviceSettings);
            AnyChanges(); // Temporarily force any changes through to our config

            lblDeviceIdentification.Text = getCurrentDeviceFriendlyName();
        }

        /// <summary>
        /// Used on device selection. It loads the device's working copy, or the defaults when none
        /// matches, while the caller keeps micChanging raised.
        /// </summary>
        private void SetCurrentDeviceValues()
        {
            chkUseSoftwareVolumeControl.Enabled = true;

            MicrophoneDeviceSettings deviceSettings = getSettingsForDevice(currentDeviceMatcher);
            ApplyControlSettings(deviceSettings);
            lblDeviceIdentification.Text = getCurrentDeviceFriendlyName();
        }

        //Retreives user-entered mic settings or uses the defaults
        private MicrophoneDeviceSettings getSettingsForDevice(MMDeviceVidPidMatcher device)
        {
            // The first working entry with equal Vid and Pid strings wins. Otherwise a fresh
            // defaults object is returned that is never added to the working list. AnyChanges then
            // finds no entry for that device, so edits to it are not kept.
            MicrophoneDeviceSettings returnValue = null;

            if (device != null)
            {
                returnValue = tempDeviceSetting.Where(q => q.Vid == device.DeviceVid && q.Pid == device.DevicePid).FirstOrDefault();
            }

            if (returnValue == null)
            {
                var currentDevice = getCurrentDevice();
                returnValue = new MicrophoneDevicesHelper().getDefaultMicrophoneSettingsForDevice(currentDevice);
            }

            return returnValue;
        }

        /// <summary>
        /// Applies the control settings.
        /// </summary>
        /// <param name="deviceSettings">The device settings.</param>
        private void ApplyControlSettings(MicrophoneDeviceSettings deviceSettings)
        {
            // This needs to be set first because of the interplay between these controls
            chkUseSoftwareVolumeControl.Checked = deviceSettings.UseSoftwareVolumeControl;
            // The static-volume checkbox and the boost track are written only when software volume
            // control is on. Otherwise they keep the previous device's values, and AnyChanges
            // still copies those into the entry.
            if (deviceSettings.UseSoftwareVolumeControl)
            {
                chkApplyStaticWindowsMicVolume.Checked = deviceSettings.ApplyStaticWindowsMicVolume;
                // The static track is set only when static volume is applied; with it off, the
                // track keeps its previous value.
                if (deviceSettings.ApplyStaticWindowsMicVolume)
                    updateWindowsMicVolume(deviceSettings.StaticWindowsMicVolume);

                updateInitialAmplification(deviceSettings.AudioBoost);
            }

            // MinMic and MicVolume are applied for every device. The final
            // UpdateUseSoftwareVolumeControl call syncs visibility and the Reset button with the
            // values just applied.
            UpdateMinMicVolumeSettings(deviceSettings.MinMic);
            UpdateInitialMicVolumeSettings(deviceSettings.MicVolume);
            UpdateUseSoftwareVolumeControl();
        }

        private void UpdateInitialMicVolumeSettings(int initialMicVolumeValue)
        {
            initialMicVolumeSettingsUpdating = true;
            // The flag raised just before this keeps micVolume_ValueChanged from running for this
            // assignment. Example: 45 shows as "45%"; the track's Maximum is 100.
            micVolume.Value = initialMicVolumeValue;
            micVolLbl.Text = String.Format("{0}%", initialMicVolumeValue);
            initialMicVolumeSettingsUpdating = false;
        }

        private void UpdateMinMicVolumeSettings(int minMicValue)
        {
            minMicVolumeSettingsUpdating = true;
            minMic.Value = (minMicValue);
            minMicVolumeSettingsUpdating = false;
        }

        private void minMic_ValueChanged(object sender, EventArgs e)
        {
            // Only user edits reach here. Elsewhere the decimal value is cast to int when it is
            // stored and compared.
            if (!minMicVolumeSettingsUpdating)
            {
                AnyChanges(); // Temporarily force any changes through to our config
                checkDefualtButton();
            }
        }

        private void micVolume_ValueChanged(object sender, EventArgs e)
        {
            if (!initialMicVolumeSettingsUpdating)
            {
                // Re-applying the current value refreshes the percent label, and the flag inside
                // that method stops the assignment from re-entering this handler.
                var micVolumeValue = micVolume.Value;
                UpdateInitialMicVolumeSettings(micVolumeValue);
                AnyChanges(); // Temporarily force any changes through to our config
                checkDefualtButton();
            }
        }

        private void chkUseSoftwareVolumeControl_CheckedChanged(object sender, EventArgs e)
        {
            // There is no guard flag here, so this also runs when ApplyControlSettings sets the
            // checkbox. AnyChanges then writes only if micChanging is down.
            UpdateUseSoftwareVolumeControl();
            AnyChanges(); // Temporarily force any changes through to our config
        }

        private void UpdateUseSoftwareVolumeControl()
        {
            // Checking the box shows the static-volume group and the boost controls, and
            // UpdateForceWindowsMicVolume sets the static track from its own checkbox. Unchecking
            // hides and disables all of them. Either way the Reset button is recomputed.
            if (chkUseSoftwareVolumeControl.Checked)
            {
                chkApplyStaticWindowsMicVolume.Visible = true;
                chkApplyStaticWindowsMicVolume.Enabled = true;
                UpdateForceWindowsMicVolume();
                pnlApplyStaticWindowsMicVolume.Visible = true;
                lblAudioBoost.Visible = true;
                trackAudioBoost.Visible = true;
                trackAudioBoost.Enabled = true;
                lblAudioBoostDecibels.Visible = true;
            }
            else
            {
                pnlApplyStaticWindowsMicVolume.Visible = false;
                chkApplyStaticWindowsMicVolume.Visible = false;
                lblStaticWindowsMicVolume.Visible = false;
                trackStaticWindowsMicVolume.Visible = false;
                trackStaticWindowsMicVolume.Enabled = false;
                lblStaticWindowsMicVolumePercent.Visible = false;
                lblAudioBoost.Visible = false;
                trackAudioBoost.Visible = false;
                trackAudioBoost.Enabled = false;
                lblAudioBoostDecibels.Visible = false;
            }

            checkDefualtButton();
        }

        /// <summary>
        /// Enables Reset when any control differs from the helper's defaults for the current device
        /// type. The static checkbox and boost are compared only when the defaults use software
        /// control, and the static track only when the defaults also apply static volume. Example:
        /// defaults with software control on, static volume off and boost 0, against a boost track
        /// at 3, give true.
        /// </summary>
        private void checkDefualtButton()
        {
            bool needsDefaults = false;
            MicrophoneDeviceEnum currentDevice = getCurrentDevice();
            var defaultDeviceSettings = new MicrophoneDevicesHelper().getDefaultMicrophoneSettingsForDevice(currentDevice);
            if (defaultDeviceSettings.UseSoftwareVolumeControl)
            {
                if (!chkUseSoftwareVolumeControl.Checked)
                {
                    needsDefaults = true;
                }

                if (defaultDeviceSettings.ApplyStaticWindowsMicVolume)
                {
                    if (!chkApplyStaticWindowsMicVolume.Checked)
                    {
                        needsDefaults = true;
                    }

                    if (trackStaticWindowsMicVolume.Value != defaultDeviceSettings.StaticWindowsMicVolume)
                    {
                        needsDefaults = true;
                    }
                }
                else
                {
                    if (chkApplyStaticWindowsMicVolume.Checked)
                    {
                        needsDefaults = true;
                    }
                }

                if (trackAudioBoost.Value != defaultDeviceSettings.AudioBoost)
                {
                    needsDefaults = true;
                }
            }
            else
            {
                if (chkUseSoftwareVolumeControl.Checked)
                {
                    needsDefaults = true;
                }
            }

            // The cast to int means a fractional value is compared by its truncated part.
            if ((int)minMic.Value != defaultDeviceSettings.MinMic)
            {
                needsDefaults = true;
            }

            if (micVolume.Value != defaultDeviceSettings.MicVolume)
            {
                needsDefaults = true;
            }

            btnResetToDefaults.Enabled = needsDefaults;
        }

        /// <summary>
        /// Gets the current device friendly name.
        /// </summary>
        /// <returns></returns>
        private string getCurrentDeviceFriendlyName()
        {
            MicrophoneDeviceEnum currentDevice = getCurrentDevice();
            return new MicrophoneDevicesHelper().getDeviceFriendlyName(currentDevice);
        }

        private MicrophoneDeviceEnum getCurrentDevice()
        {
            // Maps the matcher's Vid and Pid to a device type through the helper. With no matcher
            // yet, the type is Unknown, and the defaults and friendly name come from the helper's
            // answer for Unknown.
            var returnValue = MicrophoneDeviceEnum.MicrophoneDeviceEnumUnknown;
            if (currentDeviceMatcher != null)
            {
                returnValue = new MicrophoneDevicesHelper().getMicDeviceEnumFromVidPid(currentDeviceMatcher.DeviceVid, currentDeviceMatcher.DevicePid);
            }
            return returnValue;
        }

        private void chkApplyStaticWindowsMicVolume_CheckedChanged(object sender, EventArgs e)
        {
            // There is no guard flag here, so this also runs when ApplyControlSettings sets the
            // checkbox.
            UpdateForceWindowsMicVolume();
            checkDefualtButton();
            AnyChanges(); // Temporarily force any changes through to our config
        }

        private void UpdateForceWindowsMicVolume()
        {
            // Shows, enables, hides or disables the static track and its labels together,
            // following only this checkbox.
            if (chkApplyStaticWindowsMicVolume.Checked)
            {
                lblStaticWindowsMicVolume.Visible = true;
                trackStaticWindowsMicVolume.Visible = true;
                trackStaticWindowsMicVolume.Enabled = true;
                lblStaticWindowsMicVolumePercent.Visible = true;
            }
            else
            {
                lblStaticWindowsMicVolume.Visible = false;
                trackStaticWindowsMicVolume.Visible = false;
                trackStaticWindowsMicVolume.Enabled = false;
                lblStaticWindowsMicVolumePercent.Visible = false;
            }
        }

        private void trackStaticWindowsMicVolume_ValueChanged(object sender, EventArgs e)
        {
            if (!micVolumeUpdating)
            {
                // Example: dragging to 70 shows "70%". The track runs up to 100 and starts at 100
                // from the designer setup.
                var micVolumeValue = trackStaticWindowsMicVolume.Value;
                updateWindowsMicVolume(micVolumeValue);
                checkDefualtButton();
                AnyChanges(); // Temporarily force any changes through to our config
            }
        }

        private void updateWindowsMicVolume(int micVolume)
        {
            micVolumeUpdating = true;
            trackStaticWindowsMicVolume.Value = micVolume;
            lblStaticWindowsMicVolumePercent.Text = String.Format("{0}%", micVolume);
            micVolumeUpdating = false;
        }

        private void trackAudioBoost_ValueChanged(object sender, EventArgs e)
        {
            if (!initialAmplificationUpdating)
            {
                // Re-applying the value refreshes the decibel label, and
                // initialAmplificationUpdating keeps that assignment from recursing here.
                var initialAmplification = trackAudioBoost.Value;
                updateInitialAmplification(initialAmplification);
                checkDefualtButton();
                AnyChanges(); // Temporarily force any changes through to our config
            }
        }

        private void updateInitialAmplification(int initialAmplification)
        {
            initialAmplificationUpdating = true;
            trackAudioBoost.Value = initialAmplification;
            // Example: -6 shows as "-6dB". The track runs from -20 to 20 with a large step of 3.
            lblAudioBoostDecibels.Text = String.Format("{0}dB", initialAmplification);
            initialAmplificationUpdating = false;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Any exception from SaveSettings shows a message and leaves DialogResult unchanged.
            // This includes a missing settings object when LoadSettings never ran.
            try
            {
                SaveSettings();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to save file due to error.");
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Working copies are dropped; the settings passed to LoadSettings have not been
            // written to.
            this.DialogResult = DialogResult.Cancel;
        }

        //Check for changes and update the  actively changes device in tempSetting list.
        private void AnyChanges()
        {
            if (!micChanging)
            {
                // Writes all six control values into the first working entry whose Vid and Pid
                // equal the current matcher's. Nothing is written while micChanging is raised,
                // before a device is resolved, or when the current device has no working entry.
                var selectedDevice = tempDeviceSetting.Where(q => currentDeviceMatcher != null && q.Vid == currentDeviceMatcher.DeviceVid && q.Pid == currentDeviceMatcher.DevicePid).FirstOrDefault();

                if (selectedDevice != null)
                {
                    selectedDevice.UseSoftwareVolumeControl = chkUseSoftwareVolumeControl.Checked;
                    selectedDevice.ApplyStaticWindowsMicVolume = chkApplyStaticWindowsMicVolume.Checked;
                    selectedDevice.StaticWindowsMicVolume = trackStaticWindowsMicVolume.Value;
                    selectedDevice.AudioBoost = trackAudioBoost.Value;
                    selectedDevice.MinMic = (int)minMic.Value;
                    selectedDevice.MicVolume = micVolume.Value;
                }

            }
        }

        //Save the microphone settings
        private void SaveSettings()
        {
            // Save the microphone devices settings to 'Settings' class.
            var finalList = new List<MicrophoneDeviceSettings>(audioFileSettings.MicrophoneDevices);

            // Update the settings for the existing microphone devices.
            for (int i = 0; i < finalList.Count(); i++)
            {
                // finalList holds the same entry objects as the stored array, so matching entries
                // are updated in place. Each takes the first working copy with equal Vid and Pid,
                // and an entry without one keeps its old values.
                var updatedMicDevice = tempDeviceSetting.Where(q => q.Vid == finalList[i].Vid && q.Pid == finalList[i].Pid).FirstOrDefault();
                if (updatedMicDevice != null)
                {
                    finalList[i].MicCommonName = updatedMicDevice.MicCommonName;
                    finalList[i].WaveInDeviceName = updatedMicDevice.WaveInDeviceName;
                    finalList[i].FriendlyName = updatedMicDevice.FriendlyName;
                    finalList[i].DeviceFriendlyName = updatedMicDevice.DeviceFriendlyName;
                    finalList[i].UseSoftwareVolumeControl = updatedMicDevice.UseSoftwareVolumeControl;
                    finalList[i].ApplyStaticWindowsMicVolume = updatedMicDevice.ApplyStaticWindowsMicVolume;
                    finalList[i].StaticWindowsMicVolume = updatedMicDevice.StaticWindowsMicVolume;
                    finalList[i].AudioBoost = updatedMicDevice.AudioBoost;
                    finalList[i].MinMic = updatedMicDevice.MinMic;
                    finalList[i].MicVolume = updatedMicDevice.MicVolume;

                }
            }

            // Add the new microphone devices.
            for (int i = 0; i < tempDeviceSetting.Count(); i++)
            {
                // A working entry counts as new when no stored entry shares its Vid and Pid, and
                // new entries are appended as copies. Example: stored A and B with working A and C
                // give A updated, B unchanged and a copy of C.
                if (audioFileSettings.MicrophoneDevices.Where(q => q.Vid == tempDeviceSetting[i].Vid && q.Pid == tempDeviceSetting[i].Pid).FirstOrDefault() == null)
                {
                    var newMicDevice = new MicrophoneDeviceSettings(tempDeviceSetting[i]);
                    finalList.Add(newMicDevice);
                }
            }

            // Ensure we're updating the settings outside this form!
            audioFileSettings.MicrophoneDevices = finalList.ToArray();
        }

        private IContainer components;
        private KryptonButton saveButton;
        private TableLayoutPanel tableLayoutPanel1;
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        private KryptonLinkLabel showFileLabel;
        private KryptonButton cancelButton;
        private TableLayoutPanel presetPanel;
        private KryptonLabel lblMicrophone;
        private KryptonComboBox cboMicrophone;
        private KryptonLabel lblStaticWindowsMicVolume;
        private KryptonLabel lblAudioBoost;
        private TableLayoutPanel tableLayoutPanel3;
        private KryptonComboBox kryptonComboBox1;
        private KryptonComboBox kryptonComboBox2;
        private KryptonComboBox kryptonComboBox3;
        private KryptonComboBox kryptonComboBox5;
        private KryptonComboBox kryptonComboBox6;
        private KryptonComboBox kryptonComboBox7;
        private KryptonLabel kryptonLabel16;
        private KryptonComboBox kryptonComboBox4;
        private KryptonButton kryptonButton1;
        private KryptonCheckBox chkUseSoftwareVolumeControl;
        private KryptonCheckBox chkApplyStaticWindowsMicVolume;
        private KryptonTrackBar trackStaticWindowsMicVolume;
        private KryptonLabel lblStaticWindowsMicVolumePercent;
        private KryptonLabel lblAudioBoostDecibels;
        private KryptonTrackBar trackAudioBoost;
        private KryptonLabel lblDeviceIdentification;
        private KryptonButton btnResetToDefaults;
        private Panel pnlApplyStaticWindowsMicVolume;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private KryptonLabel kryptonLabel1;
        private KryptonTrackBar micVolume;
        private KryptonNumericUpDown minMic;
        private KryptonLabel kryptonLabel12;
        private KryptonLabel micVolLbl;
        private KryptonLabel kryptonLabel13;

        /// <summary>
        /// Disposes the designer container when it is set, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, lays out and wires the controls to the handlers above. The static-volume track
        /// gets its value of 100 before its ValueChanged subscription, so that assignment runs no
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveButton = new KryptonButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.kryptonPanel1 = new KryptonPanel();
            this.kryptonPanel2 = new KryptonPanel();
            this.showFileLabel = new KryptonLinkLabel();
            this.cancelButton = new KryptonButton();
            this.presetPanel = new TableLayoutPanel();
            this.btnResetToDefaults = new KryptonButton();
            this.lblMicrophone = new KryptonLabel();
            this.cboMicrophone = new KryptonComboBox();
            this.lblDeviceIdentification = new KryptonLabel();
            this.pnlApplyStaticWindowsMicVolume = new Panel();
            this.chkApplyStaticWindowsMicVolume = new KryptonCheckBox();
            this.lblStaticWindowsMicVolume = new KryptonLabel();
            this.lblStaticWindowsMicVolumePercent = new KryptonLabel();
            this.trackStaticWindowsMicVolume = new KryptonTrackBar();
            this.panel1 = new Panel();
            this.chkUseSoftwareVolumeControl = new KryptonCheckBox();
            this.panel2 = new Panel();
            this.lblAudioBoost = new KryptonLabel();
            this.trackAudioBoost = new KryptonTrackBar();
            this.lblAudioBoostDecibels = new KryptonLabel();
            this.panel3 = new Panel();
            this.kryptonLabel13 = new KryptonLabel();
            this.micVolLbl = new KryptonLabel();
            this.kryptonLabel12 = new KryptonLabel();
            this.minMic = new KryptonNumericUpDown();
            this.micVolume = new KryptonTrackBar();
            this.kryptonLabel1 = new KryptonLabel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.kryptonComboBox1 = new KryptonComboBox();
            this.kryptonComboBox2 = new KryptonComboBox();
            this.kryptonComboBox3 = new KryptonComboBox();
            this.kryptonComboBox5 = new KryptonComboBox();
            this.kryptonComboBox6 = new KryptonComboBox();
            this.kryptonComboBox7 = new KryptonComboBox();
            this.kryptonLabel16 = new KryptonLabel();
            this.kryptonComboBox4 = new KryptonComboBox();
            this.kryptonButton1 = new KryptonButton();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            this.presetPanel.SuspendLayout();
            ((ISupportInitialize)(this.cboMicrophone)).BeginInit();
            this.pnlApplyStaticWindowsMicVolume.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)(this.kryptonComboBox1)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox2)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox3)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox5)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox6)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox7)).BeginInit();
            ((ISupportInitialize)(this.kryptonComboBox4)).BeginInit();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Anchor = AnchorStyles.Right;
            this.saveButton.Location = new Point(519, 15);
            this.saveButton.Name = "saveButton";
            this.saveButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.saveButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.saveButton.Size = new Size(112, 26);
            this.saveButton.StateCommon.Content.Image.Transparency = -1F;
            this.saveButton.StateDisabled.Content.Image.Transparency = -1F;
            this.saveButton.StateNormal.Content.Image.Transparency = -1F;
            this.saveButton.StatePressed.Content.Image.Transparency = -1F;
            this.saveButton.StateTracking.Content.Image.Transparency = -1F;
            this.saveButton.TabIndex = 1;
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.kryptonPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.kryptonPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            this.tableLayoutPanel1.Size = new Size(780, 361);
            this.tableLayoutPanel1.TabIndex = 27;
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.showFileLabel);
            this.kryptonPanel1.Controls.Add(this.cancelButton);
            this.kryptonPanel1.Controls.Add(this.saveButton);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new Point(0, 306);
            this.kryptonPanel1.Margin = new Padding(0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new Size(780, 55);
            this.kryptonPanel1.TabIndex = 13;
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.presetPanel);
            this.kryptonPanel2.Dock = DockStyle.Fill;
            this.kryptonPanel2.Location = new Point(0, 0);
            this.kryptonPanel2.Margin = new Padding(0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.Size = new Size(774, 300);
            this.kryptonPanel2.TabIndex = 14;
            // 
            // showFileLabel
            // 
            this.showFileLabel.Anchor = AnchorStyles.Left;
            this.showFileLabel.Location = new Point(22, 18);
            this.showFileLabel.Name = "showFileLabel";
            this.showFileLabel.OverrideFocus.Image.Transparency = -1F;
            this.showFileLabel.OverrideNotVisited.Image.Transparency = -1F;
            this.showFileLabel.OverridePressed.Image.Transparency = -1F;
            this.showFileLabel.OverrideVisited.Image.Transparency = -1F;
            this.showFileLabel.Size = new Size(59, 20);
            ((KryptonLabel)this.showFileLabel).StateCommon.Image.Transparency = -1F;
            ((KryptonLabel)this.showFileLabel).StateDisabled.Image.Transparency = -1F;
            ((KryptonLabel)this.showFileLabel).StateNormal.Image.Transparency = -1F;
            this.showFileLabel.TabIndex = 3;
            this.showFileLabel.LinkClicked += new EventHandler(this.showFileLabel_LinkClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Right;
            this.cancelButton.Location = new Point(653, 15);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.cancelButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.cancelButton.Size = new Size(112, 26);
            this.cancelButton.StateCommon.Content.Image.Transparency = -1F;
            this.cancelButton.StateDisabled.Content.Image.Transparency = -1F;
            this.cancelButton.StateNormal.Content.Image.Transparency = -1F;
            this.cancelButton.StatePressed.Content.Image.Transparency = -1F;
            this.cancelButton.StateTracking.Content.Image.Transparency = -1F;
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // presetPanel
            // 
            this.presetPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.presetPanel.BackColor = Color.Transparent;
            this.presetPanel.ColumnCount = 7;
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 175F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.presetPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.presetPanel.Controls.Add(this.btnResetToDefaults, 3, 0);
            this.presetPanel.Controls.Add(this.lblMicrophone, 0, 0);
            this.presetPanel.Controls.Add(this.cboMicrophone, 1, 0);
            this.presetPanel.Controls.Add(this.lblDeviceIdentification, 4, 0);
            this.presetPanel.Controls.Add(this.pnlApplyStaticWindowsMicVolume, 0, 3);
            this.presetPanel.Controls.Add(this.panel1, 0, 2);
            this.presetPanel.Controls.Add(this.panel2, 0, 4);
            this.presetPanel.Controls.Add(this.panel3, 0, 1);
            this.presetPanel.Location = new Point(3, 3);
            this.presetPanel.Name = "presetPanel";
            this.presetPanel.RowCount = 6;
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 14.28591F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 28.57041F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 14.28592F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 28.57184F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 14.28592F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.presetPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.presetPanel.Size = new Size(774, 300);
            this.presetPanel.TabIndex = 25;
            // 
            // btnResetToDefaults
            // 
            this.btnResetToDefaults.Anchor = AnchorStyles.Right;
            this.btnResetToDefaults.Location = new Point(386, 5);
            this.btnResetToDefaults.Name = "btnResetToDefaults";
            this.btnResetToDefaults.OverrideDefault.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.OverrideFocus.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.Size = new Size(145, 31);
            this.btnResetToDefaults.StateCommon.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.StateDisabled.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.StateNormal.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.StatePressed.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.StateTracking.Content.Image.Transparency = -1F;
            this.btnResetToDefaults.TabIndex = 16;
            this.btnResetToDefaults.Click += new EventHandler(this.btnResetToDefaults_Click);
            // 
            // lblMicrophone
            // 
            this.lblMicrophone.Anchor = AnchorStyles.Right;
            this.lblMicrophone.Location = new Point(20, 11);
            this.lblMicrophone.Name = "lblMicrophone";
            this.lblMicrophone.Size = new Size(77, 20);
            this.lblMicrophone.StateCommon.Image.Transparency = -1F;
            this.lblMicrophone.StateDisabled.Image.Transparency = -1F;
            this.lblMicrophone.StateNormal.Image.Transparency = -1F;
            this.lblMicrophone.TabIndex = 3;
            // 
            // cboMicrophone
            // 
            this.cboMicrophone.AlwaysActive = false;
            this.cboMicrophone.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.presetPanel.SetColumnSpan(this.cboMicrophone, 2);
            this.cboMicrophone.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMicrophone.DropDownWidth = 163;
            this.cboMicrophone.Location = new Point(103, 9);
            this.cboMicrophone.Name = "cboMicrophone";
            this.cboMicrophone.Size = new Size(244, 23);
            this.cboMicrophone.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.cboMicrophone.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.cboMicrophone.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.cboMicrophone.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.cboMicrophone.StateCommon.ComboBox.Border.Rounding = 3;
            this.cboMicrophone.StateCommon.Item.Content.Image.Transparency = -1F;
            this.cboMicrophone.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.cboMicrophone.StateNormal.Item.Content.Image.Transparency = -1F;
            this.cboMicrophone.StateTracking.Item.Content.Image.Transparency = -1F;
            this.cboMicrophone.TabIndex = 5;
            this.cboMicrophone.SelectedIndexChanged += new EventHandler(this.cboMicrophone_SelectedIndexChanged);
            // 
            // lblDeviceIdentification
            // 
            this.lblDeviceIdentification.Anchor = AnchorStyles.None;
            this.presetPanel.SetColumnSpan(this.lblDeviceIdentification, 2);
            this.lblDeviceIdentification.Location = new Point(583, 11);
            this.lblDeviceIdentification.Name = "lblDeviceIdentification";
            this.lblDeviceIdentification.Size = new Size(102, 20);
            this.lblDeviceIdentification.StateCommon.Image.Transparency = -1F;
            this.lblDeviceIdentification.StateDisabled.Image.Transparency = -1F;
            this.lblDeviceIdentification.StateNormal.Image.Transparency = -1F;
            this.lblDeviceIdentification.TabIndex = 14;
            this.lblDeviceIdentification.Values.Text = "Unknown";
            // 
            // pnlApplyStaticWindowsMicVolume
            // 
            this.pnlApplyStaticWindowsMicVolume.Anchor = AnchorStyles.Right;
            this.pnlApplyStaticWindowsMicVolume.BorderStyle = BorderStyle.FixedSingle;
            this.presetPanel.SetColumnSpan(this.pnlApplyStaticWindowsMicVolume, 6);
            this.pnlApplyStaticWindowsMicVolume.Controls.Add(this.chkApplyStaticWindowsMicVolume);
            this.pnlApplyStaticWindowsMicVolume.Controls.Add(this.lblStaticWindowsMicVolume);
            this.pnlApplyStaticWindowsMicVolume.Controls.Add(this.lblStaticWindowsMicVolumePercent);
            this.pnlApplyStaticWindowsMicVolume.Controls.Add(this.trackStaticWindowsMicVolume);
            this.pnlApplyStaticWindowsMicVolume.Location = new Point(37, 171);
            this.pnlApplyStaticWindowsMicVolume.Name = "pnlApplyStaticWindowsMicVolume";
            this.pnlApplyStaticWindowsMicVolume.Size = new Size(694, 78);
            this.pnlApplyStaticWindowsMicVolume.TabIndex = 15;
            // 
            // chkApplyStaticWindowsMicVolume
            // 
            this.chkApplyStaticWindowsMicVolume.CheckPosition = VisualOrientation.Right;
            this.chkApplyStaticWindowsMicVolume.Location = new Point(20, 10);
            this.chkApplyStaticWindowsMicVolume.Name = "chkApplyStaticWindowsMicVolume";
            this.chkApplyStaticWindowsMicVolume.OverrideFocus.Image.Transparency = -1F;
            this.chkApplyStaticWindowsMicVolume.Size = new Size(213, 20);
            this.chkApplyStaticWindowsMicVolume.StateCommon.Image.Transparency = -1F;
            this.chkApplyStaticWindowsMicVolume.StateDisabled.Image.Transparency = -1F;
            this.chkApplyStaticWindowsMicVolume.StateNormal.Image.Transparency = -1F;
            this.chkApplyStaticWindowsMicVolume.TabIndex = 7;
            this.chkApplyStaticWindowsMicVolume.CheckedChanged += new EventHandler(this.chkApplyStaticWindowsMicVolume_CheckedChanged);
            // 
            // lblStaticWindowsMicVolume
            // 
            this.lblStaticWindowsMicVolume.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblStaticWindowsMicVolume.Location = new Point(69, 42);
            this.lblStaticWindowsMicVolume.Name = "lblStaticWindowsMicVolume";
            this.lblStaticWindowsMicVolume.Size = new Size(165, 20);
            this.lblStaticWindowsMicVolume.StateCommon.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolume.StateDisabled.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolume.StateNormal.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolume.TabIndex = 3;
            // 
            // lblStaticWindowsMicVolumePercent
            // 
            this.lblStaticWindowsMicVolumePercent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblStaticWindowsMicVolumePercent.Location = new Point(642, 40);
            this.lblStaticWindowsMicVolumePercent.Name = "lblStaticWindowsMicVolumePercent";
            this.lblStaticWindowsMicVolumePercent.Size = new Size(41, 20);
            this.lblStaticWindowsMicVolumePercent.StateCommon.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolumePercent.StateDisabled.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolumePercent.StateNormal.Image.Transparency = -1F;
            this.lblStaticWindowsMicVolumePercent.TabIndex = 12;
            // 
            // trackStaticWindowsMicVolume
            // 
            this.trackStaticWindowsMicVolume.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.trackStaticWindowsMicVolume.AutoSize = false;
            this.trackStaticWindowsMicVolume.DrawBackground = false;
            this.trackStaticWindowsMicVolume.Location = new Point(241, 37);
            this.trackStaticWindowsMicVolume.Maximum = 100;
            this.trackStaticWindowsMicVolume.Name = "trackStaticWindowsMicVolume";
            this.trackStaticWindowsMicVolume.Size = new Size(378, 30);
            this.trackStaticWindowsMicVolume.TabIndex = 9;
            this.trackStaticWindowsMicVolume.TickStyle = TickStyle.None;
            this.trackStaticWindowsMicVolume.TrackBarSize = PaletteTrackBarSize.Large;
            this.trackStaticWindowsMicVolume.Value = 100;
            this.trackStaticWindowsMicVolume.ValueChanged += new EventHandler(this.trackStaticWindowsMicVolume_ValueChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Right;
            this.presetPanel.SetColumnSpan(this.panel1, 6);
            this.panel1.Controls.Add(this.chkUseSoftwareVolumeControl);
            this.panel1.Location = new Point(37, 129);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(694, 36);
            this.panel1.TabIndex = 17;
            // 
            // chkUseSoftwareVolumeControl
            // 
            this.chkUseSoftwareVolumeControl.Anchor = AnchorStyles.Left;
            this.chkUseSoftwareVolumeControl.CheckPosition = VisualOrientation.Right;
            this.chkUseSoftwareVolumeControl.Location = new Point(48, 9);
            this.chkUseSoftwareVolumeControl.Name = "chkUseSoftwareVolumeControl";
            this.chkUseSoftwareVolumeControl.OverrideFocus.Image.Transparency = -1F;
            this.chkUseSoftwareVolumeControl.Size = new Size(187, 20);
            this.chkUseSoftwareVolumeControl.StateCommon.Image.Transparency = -1F;
            this.chkUseSoftwareVolumeControl.StateDisabled.Image.Transparency = -1F;
            this.chkUseSoftwareVolumeControl.StateNormal.Image.Transparency = -1F;
            this.chkUseSoftwareVolumeControl.TabIndex = 6;
            this.chkUseSoftwareVolumeControl.CheckedChanged += new EventHandler(this.chkUseSoftwareVolumeControl_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Right;
            this.presetPanel.SetColumnSpan(this.panel2, 6);
            this.panel2.Controls.Add(this.lblAudioBoost);
            this.panel2.Controls.Add(this.trackAudioBoost);
            this.panel2.Controls.Add(this.lblAudioBoostDecibels);
            this.panel2.Location = new Point(37, 255);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(694, 36);
            this.panel2.TabIndex = 18;
            // 
            // lblAudioBoost
            // 
            this.lblAudioBoost.Anchor = AnchorStyles.Left;
            this.lblAudioBoost.Location = new Point(123, 9);
            this.lblAudioBoost.Name = "lblAudioBoost";
            this.lblAudioBoost.Size = new Size(110, 20);
            this.lblAudioBoost.StateCommon.Image.Transparency = -1F;
            this.lblAudioBoost.StateDisabled.Image.Transparency = -1F;
            this.lblAudioBoost.StateNormal.Image.Transparency = -1F;
            this.lblAudioBoost.TabIndex = 3;
            // 
            // trackAudioBoost
            // 
            this.trackAudioBoost.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.trackAudioBoost.AutoSize = false;
            this.trackAudioBoost.DrawBackground = false;
            this.trackAudioBoost.LargeChange = 3;
            this.trackAudioBoost.Location = new Point(242, 4);
            this.trackAudioBoost.Maximum = 20;
            this.trackAudioBoost.Minimum = -20;
            this.trackAudioBoost.Name = "trackAudioBoost";
            this.trackAudioBoost.Size = new Size(378, 27);
            this.trackAudioBoost.TabIndex = 11;
            this.trackAudioBoost.TickStyle = TickStyle.None;
            this.trackAudioBoost.TrackBarSize = PaletteTrackBarSize.Large;
            this.trackAudioBoost.ValueChanged += new EventHandler(this.trackAudioBoost_ValueChanged);
            // 
            // lblAudioBoostDecibels
            // 
            this.lblAudioBoostDecibels.Anchor = AnchorStyles.Right;
            this.lblAudioBoostDecibels.Location = new Point(642, 9);
            this.lblAudioBoostDecibels.Name = "lblAudioBoostDecibels";
            this.lblAudioBoostDecibels.Size = new Size(35, 20);
            this.lblAudioBoostDecibels.StateCommon.Image.Transparency = -1F;
            this.lblAudioBoostDecibels.StateDisabled.Image.Transparency = -1F;
            this.lblAudioBoostDecibels.StateNormal.Image.Transparency = -1F;
            this.lblAudioBoostDecibels.TabIndex = 13;
            // 
            // panel3
            // 
            this.panel3.Anchor = AnchorStyles.Right;
            this.panel3.BorderStyle = BorderStyle.FixedSingle;
            this.presetPanel.SetColumnSpan(this.panel3, 6);
            this.panel3.Controls.Add(this.kryptonLabel13);
            this.panel3.Controls.Add(this.micVolLbl);
            this.panel3.Controls.Add(this.kryptonLabel12);
            this.panel3.Controls.Add(this.minMic);
            this.panel3.Controls.Add(this.micVolume);
            this.panel3.Controls.Add(this.kryptonLabel1);
            this.panel3.Location = new Point(37, 45);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(694, 78);
            this.panel3.TabIndex = 19;
            // 
            // kryptonLabel13
            // 
            this.kryptonLabel13.Location = new Point(439, 10);
            this.kryptonLabel13.Name = "kryptonLabel13";
            this.kryptonLabel13.Size = new Size(86, 20);
            this.kryptonLabel13.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel13.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel13.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel13.TabIndex = 18;
            // 
            // micVolLbl
            // 
            this.micVolLbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.micVolLbl.Location = new Point(642, 40);
            this.micVolLbl.Name = "micVolLbl";
            this.micVolLbl.Size = new Size(41, 20);
            this.micVolLbl.StateCommon.Image.Transparency = -1F;
            this.micVolLbl.StateDisabled.Image.Transparency = -1F;
            this.micVolLbl.StateNormal.Image.Transparency = -1F;
            this.micVolLbl.TabIndex = 17;
            // 
            // kryptonLabel12
            // 
            this.kryptonLabel12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.kryptonLabel12.Location = new Point(256, 10);
            this.kryptonLabel12.Name = "kryptonLabel12";
            this.kryptonLabel12.Size = new Size(32, 20);
            this.kryptonLabel12.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel12.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel12.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel12.TabIndex = 16;
            // 
            // minMic
            // 
            this.minMic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.minMic.Location = new Point(241, 41);
            this.minMic.Name = "minMic";
            this.minMic.Size = new Size(67, 22);
            this.minMic.TabIndex = 15;
            this.minMic.TextAlign = HorizontalAlignment.Center;
            this.minMic.ValueChanged += new EventHandler(this.minMic_ValueChanged);
            // 
            // micVolume
            // 
            this.micVolume.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.micVolume.AutoSize = false;
            this.micVolume.DrawBackground = false;
            this.micVolume.Location = new Point(317, 37);
            this.micVolume.Maximum = 100;
            this.micVolume.Name = "micVolume";
            this.micVolume.Size = new Size(302, 27);
            this.micVolume.TabIndex = 14;
            this.micVolume.TickStyle = TickStyle.None;
            this.micVolume.TrackBarSize = PaletteTrackBarSize.Large;
            this.micVolume.ValueChanged += new EventHandler(this.micVolume_ValueChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.kryptonLabel1.Location = new Point(154, 42);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new Size(78, 20);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 3;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel3.BackColor = Color.Transparent;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 78F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 62F));
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox1, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox2, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox3, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox5, 2, 4);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox6, 2, 3);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox7, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.kryptonLabel16, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.kryptonComboBox4, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.kryptonButton1, 2, 0);
            this.tableLayoutPanel3.Location = new Point(26, 20);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 5;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel3.Size = new Size(505, 236);
            this.tableLayoutPanel3.TabIndex = 7;
            // 
            // kryptonComboBox1
            // 
            this.kryptonComboBox1.AlwaysActive = false;
            this.kryptonComboBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox1.DropDownWidth = 141;
            this.kryptonComboBox1.Location = new Point(107, 200);
            this.kryptonComboBox1.Name = "kryptonComboBox1";
            this.kryptonComboBox1.Size = new Size(255, 23);
            this.kryptonComboBox1.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox1.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox1.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox1.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox1.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox1.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox1.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox1.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox1.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox1.TabIndex = 5;
            // 
            // kryptonComboBox2
            // 
            this.kryptonComboBox2.AlwaysActive = false;
            this.kryptonComboBox2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox2.DropDownWidth = 141;
            this.kryptonComboBox2.Location = new Point(107, 153);
            this.kryptonComboBox2.Name = "kryptonComboBox2";
            this.kryptonComboBox2.Size = new Size(255, 23);
            this.kryptonComboBox2.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox2.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox2.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox2.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox2.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox2.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox2.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox2.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox2.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox2.TabIndex = 5;
            // 
            // kryptonComboBox3
            // 
            this.kryptonComboBox3.AlwaysActive = false;
            this.kryptonComboBox3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox3.DropDownWidth = 141;
            this.kryptonComboBox3.Location = new Point(107, 106);
            this.kryptonComboBox3.Name = "kryptonComboBox3";
            this.kryptonComboBox3.Size = new Size(255, 23);
            this.kryptonComboBox3.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox3.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox3.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox3.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox3.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox3.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox3.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox3.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox3.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox3.TabIndex = 5;
            // 
            // kryptonComboBox5
            // 
            this.kryptonComboBox5.AlwaysActive = false;
            this.kryptonComboBox5.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox5.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox5.DropDownWidth = 141;
            this.kryptonComboBox5.Location = new Point(368, 200);
            this.kryptonComboBox5.Name = "kryptonComboBox5";
            this.kryptonComboBox5.Size = new Size(72, 23);
            this.kryptonComboBox5.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox5.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox5.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox5.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox5.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox5.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox5.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox5.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox5.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox5.TabIndex = 5;
            // 
            // kryptonComboBox6
            // 
            this.kryptonComboBox6.AlwaysActive = false;
            this.kryptonComboBox6.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox6.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox6.DropDownWidth = 141;
            this.kryptonComboBox6.Location = new Point(368, 153);
            this.kryptonComboBox6.Name = "kryptonComboBox6";
            this.kryptonComboBox6.Size = new Size(72, 23);
            this.kryptonComboBox6.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox6.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox6.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox6.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox6.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox6.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox6.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox6.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox6.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox6.TabIndex = 5;
            // 
            // kryptonComboBox7
            // 
            this.kryptonComboBox7.AlwaysActive = false;
            this.kryptonComboBox7.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox7.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox7.DropDownWidth = 153;
            this.kryptonComboBox7.Location = new Point(368, 106);
            this.kryptonComboBox7.Name = "kryptonComboBox7";
            this.kryptonComboBox7.Size = new Size(72, 23);
            this.kryptonComboBox7.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox7.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox7.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox7.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox7.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox7.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox7.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox7.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox7.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox7.TabIndex = 5;
            // 
            // kryptonLabel16
            // 
            this.kryptonLabel16.Anchor = AnchorStyles.Right;
            this.kryptonLabel16.Location = new Point(24, 13);
            this.kryptonLabel16.Name = "kryptonLabel16";
            this.kryptonLabel16.Size = new Size(77, 20);
            this.kryptonLabel16.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel16.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel16.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel16.TabIndex = 3;
            // 
            // kryptonComboBox4
            // 
            this.kryptonComboBox4.AlwaysActive = false;
            this.kryptonComboBox4.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonComboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kryptonComboBox4.DropDownWidth = 163;
            this.kryptonComboBox4.Location = new Point(107, 12);
            this.kryptonComboBox4.Name = "kryptonComboBox4";
            this.kryptonComboBox4.Size = new Size(255, 23);
            this.kryptonComboBox4.StateActive.ComboBox.Border.Color1 = Color.Gray;
            this.kryptonComboBox4.StateActive.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox4.StateCommon.ComboBox.Border.Color1 = Color.LightGray;
            this.kryptonComboBox4.StateCommon.ComboBox.Border.DrawBorders = PaletteDrawBorders.All;
            this.kryptonComboBox4.StateCommon.ComboBox.Border.Rounding = 3;
            this.kryptonComboBox4.StateCommon.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox4.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox4.StateNormal.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox4.StateTracking.Item.Content.Image.Transparency = -1F;
            this.kryptonComboBox4.TabIndex = 5;
            // 
            // kryptonButton1
            // 
            this.kryptonButton1.Anchor = AnchorStyles.Right;
            this.tableLayoutPanel3.SetColumnSpan(this.kryptonButton1, 2);
            this.kryptonButton1.Location = new Point(390, 10);
            this.kryptonButton1.Name = "kryptonButton1";
            this.kryptonButton1.OverrideDefault.Content.Image.Transparency = -1F;
            this.kryptonButton1.OverrideFocus.Content.Image.Transparency = -1F;
            this.kryptonButton1.Size = new Size(112, 27);
            this.kryptonButton1.StateCommon.Content.Image.Transparency = -1F;
            this.kryptonButton1.StateDisabled.Content.Image.Transparency = -1F;
            this.kryptonButton1.StateNormal.Content.Image.Transparency = -1F;
            this.kryptonButton1.StatePressed.Content.Image.Transparency = -1F;
            this.kryptonButton1.StateTracking.Content.Image.Transparency = -1F;
            this.kryptonButton1.TabIndex = 4;
            // 
            // ConfigMicrophoneForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(780, 361);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigMicrophoneForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.presetPanel.ResumeLayout(false);
            this.presetPanel.PerformLayout();
            ((ISupportInitialize)(this.cboMicrophone)).EndInit();
            this.pnlApplyStaticWindowsMicVolume.ResumeLayout(false);
            this.pnlApplyStaticWindowsMicVolume.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((ISupportInitialize)(this.kryptonComboBox1)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox2)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox3)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox5)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox6)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox7)).EndInit();
            ((ISupportInitialize)(this.kryptonComboBox4)).EndInit();
            this.ResumeLayout(false);
        }

        // Microphones have Wave In devices
        // and also MMDevice(s) accessible through the Windows Core Audio API.
        public class MicrophoneDeviceComboItem

        {
            /// <summary>
            /// Holds a working entry itself, so SetCurrentMicrophone reads the same object that
            /// AnyChanges edits.
            /// </summary>
            public MicrophoneDeviceSettings MicDeviceSettings { get; set; }

            public MicrophoneDeviceComboItem(MicrophoneDeviceSettings micDeviceSettings)
            {
                MicDeviceSettings = micDeviceSettings;
            }

            /// <summary>
            /// Supplies the combo text. MicCommonName is used unless it is null, empty or exactly
            /// "Unknown", in which case WaveInDeviceName is used. A fixed placeholder is returned
            /// when no settings are attached.
            /// </summary>
            public override string ToString()
            {
                if (MicDeviceSettings != null)
                {
                    // Overrides the MicCommonName by returning the WaveInDeviceName 
                    if (!string.IsNullOrEmpty(MicDeviceSettings.MicCommonName) && MicDeviceSettings.MicCommonName != "Unknown")
                    {
                        return MicDeviceSettings.MicCommonName;
                    }
                    else
                    {
                        return MicDeviceSettings.WaveInDeviceName;
                    }
                }

                return "No Name";
            }
        }
    }
}
