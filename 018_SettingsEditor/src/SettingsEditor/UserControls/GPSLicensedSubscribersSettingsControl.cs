/*
 * Wraps the shared subscriber-range editor as a settings page, converting between the stored
 * SubscriberRangeSettings array and the editor's Range objects. Both directions copy the bounds
 * and the same six display fields, so a field added to one type has to be added to both
 * conversions to be kept.
 */
using System.Linq;
using System.Windows.Forms;
using SelvoRix;
using SelvoRix.GPSSubscriberControls;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Subscriber Licensing page: the ranges of subscriber ids that GPS tracks, as many ids as
    /// the licence allows, each with how the map shows them.
    /// </summary>
    public class GPSLicensedSubscribersSettingsControl : UserControl, ISettingsControl<GPSFileSettings>
    {
        private readonly GPSSubscribersEditorControl editor = new GPSSubscribersEditorControl { Name = "rangeEditor", Dock = DockStyle.Fill };

        public GPSLicensedSubscribersSettingsControl(int MaxGPSLicensedSubscribers)
        {
            // The editor's MaximumAllowedIds is set from the licensed count once, at construction,
            // before any settings are loaded.
            editor.MaximumAllowedIds = MaxGPSLicensedSubscribers;
            Controls.Add(editor);
        }

        public void SettingsToForm(GPSFileSettings settings)
        {
            editor.SetLicensedSubscriberIds(settings.LicenseSubscribers.Select(s => new Range(s.min, s.max)
            {
                VehicleType = s.VehicleType,
                ShowBearingArrow = s.ShowBearingArrow,
                ImageFileName = s.ImageFileName,
                UnderlayColor = s.UnderlayColor,
                HighlightColor = s.HighlightColor,
                ResizePercent = s.ResizePercent
            }));
        }

        public void FormToSettings(GPSFileSettings settings)
        {
            // The array is rebuilt from the editor's ranges, so a range deleted in the editor is
            // also removed from the settings.
            settings.LicenseSubscribers = editor.GetLicensedSubscriberIds().Select(r => new SubscriberRangeSettings
            {
                min = r.Min,
                max = r.Max,
                VehicleType = r.VehicleType,
                ShowBearingArrow = r.ShowBearingArrow,
                ImageFileName = r.ImageFileName,
                UnderlayColor = r.UnderlayColor,
                HighlightColor = r.HighlightColor,
                ResizePercent = r.ResizePercent
            }).ToArray();
        }
    }
}
