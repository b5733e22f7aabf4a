/*
 * Copies a GeneralSettings object into the checkboxes, number boxes and palette picker, and copies
 * the edited values back. SettingsToForm reloads the palette list each time it runs. It then
 * decides whether the picker is shown at all. FormToSettings reads the controls back into the
 * settings object it is given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelvoRix;
using Shared;

namespace SettingsEditor
{
    public partial class GeneralSettingsControl : UserControl, ISettingsControl<GeneralSettings>
    {
        /// <summary>
        /// Each tuple's Item1 is the palette name that is shown and saved.
        /// </summary>
        private List<Tuple<string, string>> palettes = new List<Tuple<string, string>>();

        public GeneralSettingsControl()
        {
            InitializeComponent();
            // Stops the control from shrinking below the layout size set by InitializeComponent.
            MinimumSize = Size;
        }

        private void getAllPalettes()
        {
            palettes = ObleRoPalettes.getAllPalettesAsTuples();
        }

        public void SettingsToForm(GeneralSettings settings)
        {
            getAllPalettes();

            // The picker appears only when there is a real choice. With zero or one palette, the
            // label and the combo box are hidden.
            if(palettes.Count > 1)
            {
                lblPalette.Visible = true;
                cmbPalette.Visible = true;

                cmbPalette.Items.Clear();
                foreach(var paletteTuple in palettes)
                {
                    cmbPalette.Items.Add(paletteTuple.Item1);
                }

                cmbPalette.SelectedItem = ObleRoPalettes.GetCurrentPaletteName();
            } else
            {
                lblPalette.Visible = false;
                cmbPalette.Visible = false;
            }


            lockSelectedChannels.Checked = settings.LockSelectedChannels;
            hideMinMaxClose.Checked = settings.HideMinMaxCloseButtons;
            enableEloTouchScreen.Checked = settings.EnableEloTouchScreenMonitors;
            enableScreenCapture.Checked = settings.EnableScreenCaptureOnClicks;

            // NumericUpDown throws when a value falls outside its Minimum and Maximum. For
            // example, 0 or 600 history items is outside 1..500. The throw is caught, so the box
            // keeps its previous value.
            try
            {
                recentHistoryItems.Value = settings.historyPanelSettings.MaxHistoryItems;
            }
            catch
            {
            }

            try
            {
                keyDebounce.Value = settings.ButtonDebounceTimeMs;
            }
            catch
            {
            }

            // Any mode other than UseGatewayName shows as unchecked, and saving it unchecked
            // writes KeepAsUnknown.
            if (settings.AnalogIdMode == AnalogIdModeSetting.UseGatewayName)
            {
                useGatewayNameForAnalogCalls.Checked = true;
            } else
            {
                useGatewayNameForAnalogCalls.Checked = false;
            }

        }
        public void FormToSettings(GeneralSettings settings)
        {
            // Every item is a string taken from a palette name, so the cast holds for any selected
            // item.
            var paletteName = (string)cmbPalette.SelectedItem;
            settings.PaletteName = paletteName;

            settings.LockSelectedChannels = lockSelectedChannels.Checked;
            settings.HideMinMaxCloseButtons = hideMinMaxClose.Checked;
            settings.historyPanelSettings.MaxHistoryItems = (int)recentHistoryItems.Value;
            settings.ButtonDebounceTimeMs = (int)keyDebounce.Value;
            settings.EnableEloTouchScreenMonitors = enableEloTouchScreen.Checked;
            settings.EnableScreenCaptureOnClicks = enableScreenCapture.Checked;

            if (useGatewayNameForAnalogCalls.Checked) {
                settings.AnalogIdMode = AnalogIdModeSetting.UseGatewayName;
            }
            else {
                settings.AnalogIdMode = AnalogIdModeSetting.KeepAsUnknown;
            }

        }
    }
}
