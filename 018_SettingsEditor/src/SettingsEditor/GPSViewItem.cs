/*
 * Wraps a GPSViewPreset as a Krypton context menu item whose caption and string form both come
 * from the preset's ToString.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor
{
	class GPSViewItem : KryptonContextMenuItem
	{
		public GPSViewPreset Preset { get; set; }
		public GPSViewItem(GPSViewPreset preset)
		{
			Preset = preset;
			Text = Preset.ToString();
		}

		public override string ToString()
		{
			return Preset.ToString();
		}
	}
}
