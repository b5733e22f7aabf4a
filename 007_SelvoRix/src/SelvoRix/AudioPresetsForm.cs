/*
 * Edits a working list of audio presets that the user can Add, Remove and Rename. The constructor
 * fills a BindingSource with a new AudioPresetSettings built from each stored preset, binds the
 * list box to it and builds seven drop-downs in the same order as Fields. PresetToForm pushes the
 * current preset into the drop-downs, and any drop-down change runs FormToPreset, which writes all
 * seven values back. Only Save hands the list back to audioSettings and writes the file.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Shared;

namespace SelvoRix
{
    /// <summary>
    /// Config > Audio Settings > Presets...: the audio presets of the audio settings file, each a
    /// microphone and the devices and speakers that selected, unselected and intercom audio play
    /// on. OK keeps them and the chosen preset; Cancel drops the edits.
    /// </summary>
    public class AudioPresetsForm : BrandedForm
    {
        private const string SoundMapper = "Microsoft Sound Mapper";
        /// <summary>
        /// The choices of the three speaker drop-downs, at indices 2, 4 and 6.
        /// </summary>
        private static readonly string[] Speakers = { "Both", "Left", "Right" };
        private readonly AudioFileSettings audioSettings;
        private readonly BindingSource presets = new BindingSource();
        private readonly KryptonListBox presetList = new KryptonListBox { Name = "presetList", Dock = DockStyle.Left, Width = 180 };
        private readonly TableLayoutPanel devices = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
        /// <summary>
        /// Index 0 is the microphone; odd indices are output devices and the even ones after it are
        /// speakers, matching both the labels and Fields.
        /// </summary>
        private readonly ComboBox[] choices = new ComboBox[7];

        public AudioPresetsForm(AudioFileSettings audioSettings)
        {
            this.audioSettings = audioSettings;
            Text = "Audio Presets";
            Size = new System.Drawing.Size(620, 340);
            presets.DataSource = audioSettings.AudioPresets.Select(p => new AudioPresetSettings(p)).ToList();
            presetList.DataSource = presets;
            presetList.FormattingEnabled = true;
            presetList.Format += (s, e) => e.Value = ((AudioPresetSettings)e.ListItem).Name;

            // The devices that the machine reports, after the one that Windows chooses.
            string[] inputs = new[] { SoundMapper }.Concat(WinMM.WaveIn.Devices.Select(d => d.Name)).ToArray();
            string[] outputs = { SoundMapper };
            string[] labels = { "Microphone", "Selected audio", "Selected speakers", "Unselected audio", "Unselected speakers", "Intercom audio", "Intercom speakers" };
            for (int i = 0; i < choices.Length; i++)
            {
                choices[i] = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
                // For example, i = 0 gets the inputs, i = 3 (odd) gets the outputs, and i = 4
                // (even, not zero) gets Both, Left and Right.
                choices[i].Items.AddRange(i == 0 ? inputs : i % 2 == 1 ? outputs : Speakers);
                // Every change rewrites the whole current preset from all seven drop-downs, not
                // only the one that changed.
                choices[i].SelectedIndexChanged += (s, e) => FormToPreset();
                devices.Controls.Add(new KryptonLabel { Text = labels[i] }, 0, i);
                devices.Controls.Add(choices[i], 1, i);
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(Button("cancelButton", "Cancel", (s, e) => DialogResult = DialogResult.Cancel));
            buttons.Controls.Add(Button("okButton", "OK", (s, e) => Save()));
            // After a removal the BindingSource moves to another item or has none, and
            // PresetToForm then shows it or disables the drop-downs.
            buttons.Controls.Add(Button("removeButton", "Remove", (s, e) => { if (presets.Current != null) presets.RemoveCurrent(); PresetToForm(); }));
            buttons.Controls.Add(Button("renameButton", "Rename...", (s, e) => Rename()));
            buttons.Controls.Add(Button("addButton", "Add", (s, e) =>
            {
                // Add returns the new item's index, and making it the Position selects it. The
                // name counts the list, so with two presets the new one is "Preset 3".
                presets.Position = presets.Add(new AudioPresetSettings { Name = "Preset " + (presets.Count + 1) });
                PresetToForm();
            }));
            Controls.Add(devices);
            Controls.Add(presetList);
            Controls.Add(buttons);

            // Hooked before Position is set below, so moving to the saved preset refreshes the
            // drop-downs.
            presets.CurrentChanged += (s, e) => PresetToForm();
            // Clamps the stored index into the list. With three presets, a saved 5 becomes 2. With
            // no presets, Min gives -1 and Max lifts it to 0.
            presets.Position = Math.Max(0, Math.Min(audioSettings.LastSelectedPreset, presets.Count - 1));
            // Called directly as well, because setting Position to the value it already has raises
            // no CurrentChanged.
            PresetToForm();
        }

        private static KryptonButton Button(string name, string text, EventHandler click)
        {
            KryptonButton button = new KryptonButton { Name = name, Text = text };
            button.Click += click;
            return button;
        }

        private AudioPresetSettings Current
        {
            get { return presets.Current as AudioPresetSettings; }
        }

        private string[] Fields(AudioPresetSettings p)
        {
            return new[] { p.InputDevice, p.OutputSelectDevice, p.OutputSelectSpeaker, p.OutputUnselectDevice, p.OutputUnselectSpeaker, p.OutputIntercomDevice, p.OutputIntercomSpeaker };
        }

        /// <summary>
        /// True while PresetToForm is setting the drop-downs. Their change events then do not write
        /// half-loaded values back into the preset.
        /// </summary>
        private bool showing;

        private void PresetToForm()
        {
            showing = true;
            // With no current preset, for example after the last one is removed, the device table
            // is disabled and left as it was.
            devices.Enabled = Current != null;
            if (Current != null)
            {
                string[] fields = Fields(Current);
                for (int i = 0; i < choices.Length; i++)
                {
                    // A device that is not here now shows as the one that Windows chooses.
                    choices[i].SelectedItem = choices[i].Items.Contains(fields[i]) ? fields[i] : choices[i].Items[0];
                }
            }
            showing = false;
        }

        private void FormToPreset()
        {
            AudioPresetSettings p = Current;
            // Skips writes made while a preset is being shown, and any write when no preset is
            // current.
            if (showing || p == null)
            {
                return;
            }
            p.InputDevice = (string)choices[0].SelectedItem;
            p.OutputSelectDevice = (string)choices[1].SelectedItem;
            p.OutputSelectSpeaker = (string)choices[2].SelectedItem;
            p.OutputUnselectDevice = (string)choices[3].SelectedItem;
            p.OutputUnselectSpeaker = (string)choices[4].SelectedItem;
            p.OutputIntercomDevice = (string)choices[5].SelectedItem;
            p.OutputIntercomSpeaker = (string)choices[6].SelectedItem;
        }

        private void Rename()
        {
            if (Current == null)
            {
                return;
            }
            // InputBox returns an empty string when cancelled, so Cancel, like a blank name, fails
            // the length test and keeps the old name.
            string name = Microsoft.VisualBasic.Interaction.InputBox("Name of the preset:", "Rename Preset", Current.Name).Trim();
            if (name.Length > 0)
            {
                Current.Name = name;
                // Makes the list box format the current item again, so the new name shows.
                presets.ResetCurrentItem();
            }
        }

        /// <summary>
        /// Keeps the presets and the chosen one in the audio settings file.
        /// </summary>
        private void Save()
        {
            audioSettings.AudioPresets = presets.Cast<AudioPresetSettings>().ToArray();
            // Position is -1 when the list is empty, which is stored as 0.
            audioSettings.LastSelectedPreset = Math.Max(0, presets.Position);
            audioSettings.SaveSettings();
            DialogResult = DialogResult.OK;
        }
    }
}
