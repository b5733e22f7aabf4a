/*
 * Lets the wizard choose how gateways are picked: the one assigned to the subscriber, the channels
 * selected on the main screen, all channels, or a fixed list. It edits a
 * WizardSelectGatewaySettings object in place. The settings constructor copies the saved mode and
 * gateway addresses into the radio buttons and devicesListBox, then wires their change events to
 * UpdateChanges. UpdateChanges writes the mode and the checked devices back to the settings and
 * raises OnWizardFormChange with whether the choice is usable. Hosts can disable any option
 * through the Allow properties, which the validity check reads.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using TurboVUi;

namespace SelvoRix.Config_Wizard
{
	public partial class WizardSelectGateway : System.Windows.Forms.UserControl, IWizardUserControl
	{
		IClientManagerReadOnlyInterface clientManager = null;
		WizardSelectGatewaySettings settings = new WizardSelectGatewaySettings();

		public event OnWizardFormChangeDel OnWizardFormChange;

		public WizardSelectGateway()
		{
			InitializeComponent();

			// required to allow autoscaling to work properly
			MinimumSize = Size;

			// set default values
			AllowAllOption = true;
			AllowAssignedToUserOption = true;
			AllowSelectedGatewayOption = true;
			AllowStaticListOption = true;
		}
		/// <summary>
		/// A mode value other than the four handled below leaves the designer default,
		/// assignedToUserOption, checked.
		/// </summary>
		public WizardSelectGateway(WizardSelectGatewaySettings settings, IClientManagerReadOnlyInterface clientManager) : this()
		{
			this.settings = settings;
			this.clientManager = clientManager;

			if (settings.SelectedGatewayMode == WizardSelectGatewayMode.CurrentlySelected)
			{
				selectedChansOption.Checked = true;
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.StaticList)
			{
				setChannelsOption.Checked = true;
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.AssignedToUser)
			{
				assignedToUserOption.Checked = true;
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.All)
			{
				allChannels.Checked = true;
			}

			devicesListBox.ClientManager = clientManager;
			devicesListBox.EnableUpdates = true;
			// The saved address strings are looked up as clients so that the list shows them
			// checked.
			devicesListBox.SelectedClients = clientManager.FindClientsByAddress(settings.StaticGatewayList);
			devicesListBox.OnDeviceListSelectionChanged += devicesListBox1_OnDeviceListSelectionChanged;

			selectedChansOption.CheckedChanged += kryptonRadioButton_CheckedChanged;
			setChannelsOption.CheckedChanged += kryptonRadioButton_CheckedChanged;
			assignedToUserOption.CheckedChanged += kryptonRadioButton_CheckedChanged;
			allChannels.CheckedChanged += kryptonRadioButton_CheckedChanged;

			// Handlers are attached only after the initial values are set. This one call then
			// syncs the list's enabled state, rewrites the settings from the controls and raises
			// the first validity event.
			kryptonRadioButton_CheckedChanged(null, null);
		}

		public string GetWizardTitleText()
		{
			return "Select Gateway(s) to Use";
		}
		public Image GetWizardTitleIcon()
		{
			return SettingsEditor.Properties.Resources.rss;
		}
		public WizardLayoutMode GetWizardLayoutMode()
		{
			return WizardLayoutMode.DockFull;
		}

		/// <summary>
		/// The Allow properties store nothing themselves. Each reads and writes Enabled on its
		/// radio button, which in WinForms also reads false while a parent control is disabled.
		/// </summary>
		public bool AllowStaticListOption
		{
			get
			{
				return setChannelsOption.Enabled;
			}
			set
			{
				setChannelsOption.Enabled = value;
			}
		}
		public bool AllowSelectedGatewayOption
		{
			get
			{
				return selectedChansOption.Enabled;
			}
			set
			{
				selectedChansOption.Enabled = value;
			}
		}
		public bool AllowAssignedToUserOption
		{
			get
			{
				return assignedToUserOption.Enabled;
			}
			set
			{
				assignedToUserOption.Enabled = value;
			}
		}
		public bool AllowAllOption
		{
			get
			{
				return allChannels.Enabled;
			}
			set
			{
				allChannels.Enabled = value;
			}
		}

		public bool DeviceListMutliSelect
		{
			get
			{
				return devicesListBox.SelectionMode == DeviceListSelectionMode.SelectCheckboxes;
			}
			set
			{
				devicesListBox.SelectionMode = value ? DeviceListSelectionMode.SelectCheckboxes : DeviceListSelectionMode.SelectSingleLine;
				// After the selection mode changes, the saved static list is applied to
				// devicesListBox again.
				devicesListBox.SelectedClients = clientManager.FindClientsByAddress(settings.StaticGatewayList);
			}
		}

		void devicesListBox1_OnDeviceListSelectionChanged()
		{
			UpdateChanges();
		}
		void kryptonRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			devicesListBox.Enabled = setChannelsOption.Checked;
			UpdateChanges();
		}

		public void ValidateWizardControl()
		{
			UpdateChanges();
		}

		void UpdateChanges()
		{
			// The first checked option wins; if none is checked, the mode keeps its previous
			// value.
			if (selectedChansOption.Checked)
			{
				settings.SelectedGatewayMode = WizardSelectGatewayMode.CurrentlySelected;
			}
			else if (setChannelsOption.Checked)
			{
				settings.SelectedGatewayMode = WizardSelectGatewayMode.StaticList;
			}
			else if (assignedToUserOption.Checked)
			{
				settings.SelectedGatewayMode = WizardSelectGatewayMode.AssignedToUser;
			}
			else if (allChannels.Checked)
			{
				settings.SelectedGatewayMode = WizardSelectGatewayMode.All;
			}

			// update static gateway selections
			List<string> newStaticList = new List<string>();
			// The static list is rebuilt from the checked devices on every call, whatever the
			// mode, so it is kept while another option is active.
			foreach (ObleRoClientConnectionDefinition def in clientManager.GetClientAddresses(devicesListBox.SelectedClients))
			{
				newStaticList.Add(def.ToString());
			}
			settings.StaticGatewayList = newStaticList.ToArray();

			// determine if the current settings are valid
			bool success = false;
			// A mode is valid only if its option is enabled. The static list also needs at least
			// one gateway, so StaticList with no devices checked reports false.
			if (settings.SelectedGatewayMode == WizardSelectGatewayMode.StaticList)
			{
				if (AllowStaticListOption && settings.StaticGatewayList.Length > 0)
				{
					success = true;
				}
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.AssignedToUser)
			{
				if (AllowAssignedToUserOption)
				{
					success = true;
				}
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.CurrentlySelected)
			{
				if (AllowSelectedGatewayOption)
				{
					success = true;
				}
			}
			else if (settings.SelectedGatewayMode == WizardSelectGatewayMode.All)
			{
				if (AllowAllOption)
				{
					success = true;
				}
			}

			// send event update
			if (OnWizardFormChange != null)
			{
				OnWizardFormChange(success);
			}
		}

		public IWizardUserControl[] GetNextWizardControls()
		{
			return null;
		}
	}
}
