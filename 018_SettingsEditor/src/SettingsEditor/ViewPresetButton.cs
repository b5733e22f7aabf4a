/*
 * Wraps a drop-down button that shows and picks one preset from an array of view presets. Setting
 * Presets enables the button, selects the first preset and rebuilds the menu with one item per
 * preset. Choosing an item updates SelectedPreset and raises OnPresetSelected. Clicking the button
 * raises the event again for the current selection, and clicking the surrounding control opens the
 * drop-down.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;

using SelvoRix;
using GPSDisplay;

namespace SettingsEditor
{
	public partial class ViewPresetButton : UserControl
	{
		private GPSViewPreset selectedPreset;
		private GPSViewPreset[] presets;

		public event PresetSelected OnPresetSelected;

		public ViewPresetButton()
			: this(new GPSViewPreset[0])
		{
		}

		public ViewPresetButton(GPSViewPreset[] presets)
		{
			InitializeComponent();
			this.Presets = presets;
		}

		public GPSViewPreset SelectedPreset
		{
			get
			{
				return selectedPreset;
			}
			set
			{
				selectedPreset = value;
				// A null preset shows empty text; otherwise the preset's ToString is the label.
				btnViewPreset.Text = this.selectedPreset == null ? "" : selectedPreset.ToString();
			}
		}
		public GPSViewPreset[] Presets
		{
			get
			{
				return this.presets;
			}
			set
			{
				this.presets = value;
				if (this.Presets == null || this.Presets.Length == 0)
				{
					// With null or empty input only the button is disabled; the earlier menu items
					// and selection stay as they were.
					btnViewPreset.Enabled = false;
				}
				else
				{
					btnViewPreset.Enabled = true;
					// Assigning through the property, not the field, also refreshes the button
					// text.
					this.SelectedPreset = presets[0];
					mapContextMenu.Items.Clear();

					KryptonContextMenuItems items = new KryptonContextMenuItems();
					foreach (GPSViewPreset vp in presets)
					{
						GPSViewItem itm = new GPSViewItem(vp);
						items.Items.Add(itm);
						itm.Click += itm_Click;
					}

					mapContextMenu.Items.Add(items);
				}
			}
		}

		private void itm_Click(object sender, EventArgs e)
		{
			GPSViewPreset preset = ((GPSViewItem)sender).Preset;
			SelectedPreset = preset;
			if (OnPresetSelected != null) OnPresetSelected(preset);
		}

		private void ViewPresetButton_Click(object sender, EventArgs e)
		{
			btnViewPreset.PerformDropDown();
		}

		private void btnViewPreset_Click(object sender, EventArgs e)
		{
			// With the parameterless constructor no preset is ever selected, so this raises the
			// event with null.
			if (OnPresetSelected != null) OnPresetSelected(this.SelectedPreset);
		}
	}
}
