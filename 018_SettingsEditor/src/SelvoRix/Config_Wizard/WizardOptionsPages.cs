/*
 * Builds the action wizard's pages as rows of controls on a SettingsPage, each page editing one
 * part of an ActionControlSettings. Each constructor loads the settings into its controls, and
 * ValidateOnChange hooks them so that any edit calls ValidateWizardControl. That runs Save, which
 * writes the controls back into the settings and returns whether the page is complete, and the
 * result goes out through OnWizardFormChange. WizardSelectFunction makes and caches the pages for
 * the chosen function and returns them from GetNextWizardControls; every other page here inherits
 * the null that means no page follows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DispatchCore;
using SettingsEditor.UserControls;

namespace SelvoRix.Config_Wizard
{
    /// <summary>
    /// A wizard page of options laid out as rows. Each change of its controls is written to the
    /// settings at once, and tells the wizard whether the page is complete.
    /// </summary>
    public abstract class WizardOptionsPage : SettingsPage, IWizardUserControl
    {
        private readonly string title;

        /// <summary>
        /// Raised only by ValidateWizardControl, carrying the result of Save.
        /// </summary>
        public event OnWizardFormChangeDel OnWizardFormChange;

        protected WizardOptionsPage(string title)
        {
            this.title = title;
        }

        public string GetWizardTitleText()
        {
            return title;
        }

        public virtual Image GetWizardTitleIcon()
        {
            return SettingsEditor.Properties.Resources.rss;
        }

        public WizardLayoutMode GetWizardLayoutMode()
        {
            return WizardLayoutMode.DockFull;
        }

        /// <summary>
        /// Null means no page follows; only WizardSelectFunction overrides this here.
        /// </summary>
        public virtual IWizardUserControl[] GetNextWizardControls()
        {
            return null;
        }

        /// <summary>
        /// Save runs on every call, even with no listener, so validating a page also writes its
        /// controls into the settings.
        /// </summary>
        public void ValidateWizardControl()
        {
            OnWizardFormChange?.Invoke(Save());
        }

        /// <summary>
        /// Writes the page to the settings, and says whether the page is complete.
        /// </summary>
        protected abstract bool Save();

        /// <summary>
        /// Validates the page whenever one of the controls changes.
        /// </summary>
        protected void ValidateOnChange(params Control[] controls)
        {
            // Each control is hooked to the event that reports its value changing: checked state
            // for a CheckBox, selection for a ComboBox and value for a NumericUpDown. Any other
            // control falls back to TextChanged. Handlers are never removed, so passing a control
            // twice validates twice per change.
            foreach (Control control in controls)
            {
                if (control is CheckBox check)
                    check.CheckedChanged += (sender, e) => ValidateWizardControl();
                else if (control is ComboBox combo)
                    combo.SelectedIndexChanged += (sender, e) => ValidateWizardControl();
                else if (control is NumericUpDown number)
                    number.ValueChanged += (sender, e) => ValidateWizardControl();
                else
                    control.TextChanged += (sender, e) => ValidateWizardControl();
            }
        }
    }

    /// <summary>
    /// The wizard's first page: the action's name and what it does (the functions that the licence
    /// allows). The pages that follow are those of the function.
    /// </summary>
    public class WizardSelectFunction : WizardOptionsPage
    {
        /// <summary>
        /// This is the action being edited, and each page made in CreateNextPages is given one of
        /// its parts.
        /// </summary>
        private readonly ActionControlSettings settings;
        private readonly IClientManagerReadOnlyInterface clientManager;
        private readonly DispatchFileSettings fileSettings;
        private readonly KryptonTextBox name;
        private readonly KryptonComboBox function;
        /// <summary>
        /// Pages are cached by function, so choosing a function again returns the same page objects
        /// and does not build new ones.
        /// </summary>
        private readonly Dictionary<WizardControlFunction, IWizardUserControl[]> nextPages = new Dictionary<WizardControlFunction, IWizardUserControl[]>();

        public WizardSelectFunction(ActionControlSettings settings, IClientManagerReadOnlyInterface clientManager, DispatchFileSettings fileSettings, DispatchLicenseSettings license)
            : base("Name the Action and Choose What It Does")
        {
            this.settings = settings;
            this.clientManager = clientManager;
            this.fileSettings = fileSettings;
            name = AddText("Name:");
            name.Text = settings.Name;
            // AudioCall always comes first, and text and telemetry are added only when the licence
            // allows them. With neither option the list has six entries, and with both it has
            // eight.
            List<WizardControlFunction> functions = new List<WizardControlFunction> { WizardControlFunction.AudioCall };
            if (license.TextOption)
                functions.Add(WizardControlFunction.TextMessage);
            functions.AddRange(new[] { WizardControlFunction.SendEmergency, WizardControlFunction.PButton, WizardControlFunction.RadioCheck, WizardControlFunction.GpsUpdate, WizardControlFunction.ReportProblem });
            if (license.TelemetryOption)
                functions.Add(WizardControlFunction.Telemetry);
            // The enum values themselves are the combo items, so Save can cast SelectedItem
            // straight back.
            function = AddChoice("Function:", functions.Cast<object>().ToArray());
            // A stored function missing from the list, such as None or one the licence leaves out,
            // leaves nothing selected, and Save then reports the page incomplete.
            function.SelectedItem = settings.Function;
            ValidateOnChange(name, function);
        }

        protected override bool Save()
        {
            // The name is trimmed before it is stored, so a name of only spaces counts as empty.
            settings.Name = name.Text.Trim();
            // With no selection, null is mapped to None, because unboxing null into the enum would
            // throw.
            settings.Function = function.SelectedItem == null ? WizardControlFunction.None : (WizardControlFunction)function.SelectedItem;
            return settings.Name.Length > 0 && settings.Function != WizardControlFunction.None;
        }

        /// <summary>
        /// The pages of the chosen function, made once for each function: the wizard asks for
        /// them at each change.
        /// </summary>
        public override IWizardUserControl[] GetNextWizardControls()
        {
            // The key is settings.Function as Save last wrote it, so this reflects a new choice
            // only after Save has run. For example, choosing AudioCall, then PButton, then
            // AudioCall again returns the AudioCall pages made the first time. For None, the null
            // from CreateNextPages is cached and returned like any other entry.
            if (!nextPages.ContainsKey(settings.Function))
                nextPages[settings.Function] = CreateNextPages();
            return nextPages[settings.Function];
        }

        private IWizardUserControl[] CreateNextPages()
        {
            // Only the text pages use the contact list.
            ContactSettings contacts = fileSettings.ContactSettings;
            switch (settings.Function)
            {
                case WizardControlFunction.AudioCall:
                    // Each page is given the part of settings that it edits, so the whole wizard's
                    // result collects in one ActionControlSettings.
                    return new IWizardUserControl[] { new WizardSelectUserAndGateway(settings.AudioSettings.User, settings.AudioSettings.Gateways, clientManager, true, true, true),
                        new WizardAudioOptions(settings.AudioSettings.AudioOptions), new WizardAudioBeforeVoice(settings.AudioSettings.ToneBeforeVoice) };
                case WizardControlFunction.TextMessage:
                    return new IWizardUserControl[] { new WizardSelectUserAndGateway(settings.TextSettings.User, settings.TextSettings.Gateways, clientManager, false, true, false, contacts),
                        new WizardTextOptions(settings.TextSettings.TextOptions) };
                case WizardControlFunction.SendEmergency:
                    return new IWizardUserControl[] { new WizardSelectGateway(settings.EmergencySettings.Gateways, clientManager), new WizardEmergencyOptions(settings.EmergencySettings) };
                case WizardControlFunction.PButton:
                    return new IWizardUserControl[] { new WizardSelectGateway(settings.PButtonSettings.Gateway, clientManager), new WizardPButtonOptions(settings.PButtonSettings) };
                case WizardControlFunction.RadioCheck:
                    return new IWizardUserControl[] { new WizardSelectGateway(settings.RadioCheckSettings.Gateway, clientManager) };
                case WizardControlFunction.GpsUpdate:
                    return new IWizardUserControl[] { new WizardSelectGateway(settings.GpsUpdateSettings.Gateway, clientManager) };
                case WizardControlFunction.ReportProblem:
                    return new IWizardUserControl[] { new WizardReportProblemOptions(settings.ReportProblemSettings) };
                case WizardControlFunction.Telemetry:
                    return new IWizardUserControl[] { new WizardTelemetryDeviceSelection(settings.TelemetrySettings, fileSettings.telemetrySettings, clientManager) };
                // None, or any function without a case, has no following pages.
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// How a call goes on the air (AudioCallAction reads them).
    /// </summary>
    public class WizardAudioOptions : WizardOptionsPage
    {
        private readonly WizardAudioOptionsSettings settings;
        private readonly KryptonCheckBox afterDekey;
        private readonly KryptonCheckBox toneOnly;
        private readonly KryptonCheckBox waitForFreeChannel;

        public WizardAudioOptions(WizardAudioOptionsSettings settings) : base("Audio Options")
        {
            this.settings = settings;
            afterDekey = AddCheck("Transmit after the button is let go");
            toneOnly = AddCheck("Send only the audio before the voice");
            waitForFreeChannel = AddCheck("Wait for a free channel");
            afterDekey.Checked = settings.TransmitAfterDekey;
            toneOnly.Checked = settings.ToneOnly;
            waitForFreeChannel.Checked = settings.WaitForFreeChannel;
            ValidateOnChange(afterDekey, toneOnly, waitForFreeChannel);
        }

        /// <summary>
        /// Every combination of the three boxes is accepted, so this page is always complete.
        /// </summary>
        protected override bool Save()
        {
            settings.TransmitAfterDekey = afterDekey.Checked;
            settings.ToneOnly = toneOnly.Checked;
            settings.WaitForFreeChannel = waitForFreeChannel.Checked;
            return true;
        }
    }

    /// <summary>
    /// The audio before the voice: none, a wave file, or the tones repeated.
    /// </summary>
    public class WizardAudioBeforeVoice : WizardOptionsPage
    {
        private readonly WizardAudioBeforeVoiceSettings settings;
        private readonly KryptonComboBox function;
        private readonly KryptonTextBox file;
        private readonly KryptonNumericUpDown repeat;

        public WizardAudioBeforeVoice(WizardAudioBeforeVoiceSettings settings) : base("Audio Before the Voice")
        {
            this.settings = settings;
            function = AddChoice("Before the voice:", AudioBeforeVoiceEnum.None, AudioBeforeVoiceEnum.FromFile, AudioBeforeVoiceEnum.FromToneParams);
            file = AddText("Wave file:");
            repeat = AddNumber("Tones repeated:", 1, 10);
            function.SelectedItem = settings.Function;
            file.Text = settings.audioFileSettings.AudioFile;
            // The stored count is clamped into the box's range of 1 to 10 before it is shown. For
            // example, a stored 0 shows as 1 and a stored 25 shows as 10.
            repeat.Value = Math.Max(1, Math.Min(10, settings.toneSettings.RepeatTones));
            ValidateOnChange(function, file, repeat);
        }

        protected override bool Save()
        {
            // No selection is saved as None.
            settings.Function = function.SelectedItem == null ? AudioBeforeVoiceEnum.None : (AudioBeforeVoiceEnum)function.SelectedItem;
            settings.audioFileSettings.AudioFile = file.Text.Trim();
            // The file path and the count are saved whatever the choice, so switching back to
            // either choice finds its value kept.
            settings.toneSettings.RepeatTones = (int)repeat.Value;
            // Enabled states are recomputed on each Save. The file box is usable only for
            // FromFile, and the count only for FromToneParams.
            file.Enabled = settings.Function == AudioBeforeVoiceEnum.FromFile;
            repeat.Enabled = settings.Function == AudioBeforeVoiceEnum.FromToneParams;
            // The page is incomplete only when FromFile is chosen and the trimmed path names no
            // existing file; an empty path therefore fails. None and tones always pass.
            return settings.Function != AudioBeforeVoiceEnum.FromFile || File.Exists(settings.audioFileSettings.AudioFile);
        }
    }

    /// <summary>
    /// The text of a text action: asked for when the button is pressed, or always the same.
    /// </summary>
    public class WizardTextOptions : WizardOptionsPage
    {
        private readonly WizardTextOptionsSettings settings;
        private readonly KryptonComboBox function;
        private readonly KryptonTextBox text;
        private readonly KryptonCheckBox confirm;

        public WizardTextOptions(WizardTextOptionsSettings settings) : base("Text Options")
        {
            this.settings = settings;
            function = AddChoice("Text:", WizardTextFunctionEnum.FreeFormText, WizardTextFunctionEnum.StaticText);
            text = AddText("Static text:");
            confirm = AddCheck("Confirm before sending");
            function.SelectedItem = settings.TextFunction;
            text.Text = settings.StaticText;
            confirm.Checked = settings.ConfirmBeforeSending;
            ValidateOnChange(function, text, confirm);
        }

        protected override bool Save()
        {
            settings.TextFunction = function.SelectedItem == null ? WizardTextFunctionEnum.None : (WizardTextFunctionEnum)function.SelectedItem;
            // Static text is stored untrimmed; only its trimmed length decides completeness.
            settings.StaticText = text.Text;
            settings.ConfirmBeforeSending = confirm.Checked;
            text.Enabled = settings.TextFunction == WizardTextFunctionEnum.StaticText;
            // Free-form text is always complete. Static text needs at least one non-space
            // character, and no selection (None) never passes.
            return settings.TextFunction == WizardTextFunctionEnum.FreeFormText
                || (settings.TextFunction == WizardTextFunctionEnum.StaticText && settings.StaticText.Trim().Length > 0);
        }
    }

    /// <summary>
    /// Whether an emergency first moves the radios to a revert channel, and for how long.
    /// </summary>
    public class WizardEmergencyOptions : WizardOptionsPage
    {
        private readonly WizardEmergencySettings settings;
        private readonly KryptonCheckBox revert;
        private readonly KryptonNumericUpDown revertZone, revertChan, revertTime, returnZone, returnChan;

        public WizardEmergencyOptions(WizardEmergencySettings settings) : base("Emergency Options")
        {
            this.settings = settings;
            revert = AddCheck("Move to a revert channel first");
            // Each number runs from 1 to 65535, so the ushort casts in Save cannot overflow.
            revertZone = AddNumber("Revert zone:", 1, ushort.MaxValue);
            revertChan = AddNumber("Revert channel:", 1, ushort.MaxValue);
            revertTime = AddNumber("Seconds there:", 1, ushort.MaxValue);
            returnZone = AddNumber("Return zone:", 1, ushort.MaxValue);
            returnChan = AddNumber("Return channel:", 1, ushort.MaxValue);
            revert.Checked = settings.RevertChannel;
            // Stored zeros are raised to 1 to meet the boxes' minimum; a stored 5 shows as 5.
            revertZone.Value = Math.Max((ushort)1, settings.revertZone);
            revertChan.Value = Math.Max((ushort)1, settings.revertChan);
            revertTime.Value = Math.Max((ushort)1, settings.revertTimeSecs);
            returnZone.Value = Math.Max((ushort)1, settings.returnZone);
            returnChan.Value = Math.Max((ushort)1, settings.returnChan);
            ValidateOnChange(revert, revertZone, revertChan, revertTime, returnZone, returnChan);
        }

        protected override bool Save()
        {
            settings.RevertChannel = revert.Checked;
            settings.revertZone = (ushort)revertZone.Value;
            settings.revertChan = (ushort)revertChan.Value;
            settings.revertTimeSecs = (ushort)revertTime.Value;
            settings.returnZone = (ushort)returnZone.Value;
            settings.returnChan = (ushort)returnChan.Value;
            // The five numbers are saved even when revert is off and are only greyed out, so the
            // page is complete either way.
            foreach (Control number in new Control[] { revertZone, revertChan, revertTime, returnZone, returnChan })
                number.Enabled = revert.Checked;
            return true;
        }
    }

    /// <summary>
    /// The radio's programmable button that the action presses, and how.
    /// </summary>
    public class WizardPButtonOptions : WizardOptionsPage
    {
        private readonly WizardPButtonSettings settings;
        private readonly KryptonComboBox button;
        private readonly KryptonComboBox press;

        public WizardPButtonOptions(WizardPButtonSettings settings) : base("Programmable Button")
        {
            this.settings = settings;
            button = AddChoice("Button:", PButton.P1, PButton.P2, PButton.P3, PButton.P4);
            press = AddChoice("Press:", PButtonFunction.ShortPress, PButtonFunction.LongPress);
            button.SelectedItem = settings.PButton;
            press.SelectedItem = settings.Function;
            ValidateOnChange(button, press);
        }

        protected override bool Save()
        {
            // Both choices are checked first because unboxing null into an enum would throw. If
            // either is missing, the settings are left as they were and the page is incomplete.
            if (button.SelectedItem == null || press.SelectedItem == null)
                return false;
            settings.PButton = (PButton)button.SelectedItem;
            settings.Function = (PButtonFunction)press.SelectedItem;
            return true;
        }
    }
}
