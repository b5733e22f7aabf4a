/*
 * Edits one view preset through a map the user pans and zooms, whose centre and zoom are read back
 * into the preset. The Settings setter sets access mode, tile filling and overlays, and fills the
 * map-type menu. The GPSViewPreset setter clears the map, reloads overlays only when settings is
 * non-null, then moves to the preset. The constructor stores the settings field before running
 * either setter, so that check already sees it. SettingsToForm and FormToSettings form the
 * ISettingsControl round trip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GPSDisplay;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor
{
	public partial class ViewPresetEditorControl : UserControl, ISettingsControl<GPSViewPreset>
	{
		public GPSViewPreset GPSViewPreset
		{
			get
			{
				// Reading the property writes the live map position into the stored preset itself;
				// with no preset it returns null.
				if (this.preset != null)
				{
					preset.Lat = mapControl.Position.Lat;
					preset.Lng = mapControl.Position.Lng;
					preset.Zoom = mapControl.Zoom;
				}

				return preset;
			}
			set
			{
				mapControl.ClearRenderables();

				if (settings != null)
				{
					mapControl.LoadOverlays();
				}

				preset = value;
				if (preset != null)
				{
					mapControl.GoToPreset(preset);
				}
			}
		}

		public void SetNameField(String value)
		{
			// Goes through the getter, so the map position is synced too; with no preset this
			// throws NullReferenceException.
			GPSViewPreset.presetName = value;
		}

		public GPSFileSettings Settings
		{
			set
			{
				settings = value;
				if (settings == null)
				{
					btnMapTypes.Enabled = false;
					return;
				}
				mapControl.Mode = settings.AccessMode;
				// CacheOnly leaves missing tiles unfilled; every other mode fills them.
				if (mapControl.Mode == GMap.NET.AccessMode.CacheOnly)
				{
					mapControl.Map.FillEmptyTiles = false;
				}
				else
				{
					mapControl.Map.FillEmptyTiles = true;
				}

				mapControl.LoadOverlays();

				mapTypeContext.Items.Clear();

				KryptonContextMenuItems items = new KryptonContextMenuItems();
				foreach (MapType type in settings.AllowedMapTypesCopy)
				{
					MapTypeToolItem itm = null;
					itm = new MapTypeToolItem(type, mapControl.Map);
					itm.Click += itm_Click;
					items.Items.Add(itm);
				}
				// With no allowed map types the button is disabled and the menu stays empty.
				if (items.Items.Count > 0)
				{
					btnMapTypes.Enabled = true;

					MapType preferred = settings.SelectedMapType;
					// Underscores become spaces, so OpenStreet_Map is shown as "OpenStreet Map".
					btnMapTypes.Text = preferred.ToString().Replace('_', ' ');
					mapControl.MapProvider = MapTypeUtil.GetMapProviderFor(preferred);
					mapTypeContext.Items.Add(items);
				}
				else
				{
					btnMapTypes.Enabled = false;
				}
			}
		}

		private void itm_Click(object sender, EventArgs e)
		{
			if (sender is MapTypeToolItem)
			{
				MapType type = ((MapTypeToolItem) sender).mapType;
				btnMapTypes.Text = (type.ToString() ?? "").Replace('_', ' ');
			}
		}

		public ViewPresetEditorControl()
			: this(null, null)
		{
		}

		public ViewPresetEditorControl(GPSFileSettings settings, GPSViewPreset preset)
		{
			InitializeComponent();
			// Fixes the designer size of 324 by 193 as the smallest allowed.
			this.MinimumSize = this.Size;

			this.settings = settings;

			this.mapControl.DispatchController = new NullDispatchControl();
			Settings = settings;

			GPSViewPreset = preset;

			mapControl.ShowStatusToolbar = false;
        }

		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			mapControl.ZoomIn();
		}

		private void btnZoomOut_Click(object sender, EventArgs e)
		{
			mapControl.ZoomOut();
		}

		private void btnMapTypes_Click(object sender, EventArgs e)
		{
			btnMapTypes.PerformDropDown();
		}
		private GPSViewPreset preset;
		private GPSFileSettings settings;

		public void SettingsToForm(GPSViewPreset settingsObject)
		{
			GPSViewPreset = settingsObject;
		}

		public void FormToSettings(GPSViewPreset settingsObject)
		{
			// Uses the getter so the current map view is captured; only Lat, Lng, ViewName and
			// Zoom are copied.
			GPSViewPreset vp = this.GPSViewPreset;
			settingsObject.Lat = vp.Lat;
			settingsObject.Lng = vp.Lng;
			settingsObject.ViewName = vp.ViewName;
			settingsObject.Zoom = vp.Zoom;
		}
	}
}
