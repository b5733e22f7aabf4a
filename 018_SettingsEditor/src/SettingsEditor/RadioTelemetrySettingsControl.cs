/*
 * Edits a telemetry device's radio ID and gateway through two combo boxes. The constructor fills
 * the gateway list from the endpoints it is given and the radio list from the subscriber list.
 * SettingsToForm rebuilds the radio list, then shows the stored values, and FormToSettings writes
 * the edited values back into the same settings object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

using DispatchCore.UserManager;

using Shared;
using TurboVUi;
using SelvoRix;

namespace SettingsEditor
{
	public partial class RadioTelemetrySettingsControl : UserControl, ISettingsControl<TelemetryDeviceSettings>
	{
		private DispatchSubscriberList subscriberList;

		public RadioTelemetrySettingsControl()
		{
			InitializeComponent();
		}

		public RadioTelemetrySettingsControl(SelvoRix.DispatchFileSettings settings, DispatchSubscriberList subscriberList, ObleRoClientConnectionDefinition[] endpoints)
			: this()
		{
			ObleRoClientConnectionDefinition[] endpoints2 = settings.gateways?.ConvertAll(g => new ObleRoClientConnectionDefinition(g.address)).ToArray();

			if (endpoints != null)
			{
				foreach (ObleRoClientConnectionDefinition endpoint in endpoints)
				{
					this.cmbGatewayIP.Items.Add(new GatewayItem(endpoint));
				}
			}

			// When the endpoints are null or empty, the gateway box is disabled and the error
			// label explains why.
			this.cmbGatewayIP.Enabled = (this.cmbGatewayIP.Items.Count > 0);

			if (this.cmbGatewayIP.Items.Count == 0)
			{
				this.lblError.Visible = true;
				this.lblError.Text = "At least one gateway must be configured.";
			}

			// updateUsers reads this field, so it must be set before the call below; the
			// parameterless constructor leaves it null.
			this.subscriberList = subscriberList;
			this.updateUsers();
		}

		private void updateUsers()
		{
			cmbRadioID.Items.Clear();

			IEnumerable<DispatchSubscriberStatus> allUserStatuses = subscriberList.GetAllUserStatuses();

			if (allUserStatuses != null)
			{
				foreach (DispatchSubscriberStatus status in allUserStatuses)
				{
					// Only radio users that are not groups are offered; null statuses and null
					// users are skipped.
					if (status != null && status.User != null && status.User.isMototrboRadio && !status.User.isGroup)
					{
						cmbRadioID.Items.Add(new UserItem(status.User));
					}
				}
			}
		}

		public void SettingsToForm(TelemetryDeviceSettings settingsObject)
		{
			updateUsers();

			cmbRadioID.Text = settingsObject.spriteboxSettings.radioID.ToString();

			string ipString = settingsObject.spriteboxSettings.ip;
			IPEndPoint endpoint = null;
			string ip = "";
			IPEndPointParser.TryParse(ipString, 48222, ref endpoint);
			if (endpoint != null)
			{
				// Keeping only the address lets a stored value that carries a port still match a
				// gateway that is listed by its address alone.
				ip = endpoint.Address.ToString();
			}

			for (int i = 0; i < cmbGatewayIP.Items.Count; i++)
			{
				GatewayItem item = (GatewayItem)cmbGatewayIP.Items[i];
				// The first gateway whose address text equals either the raw stored string or its
				// parsed address is selected; with no match, the selection stays as it was.
				if (item.GatewaySettings.Address.ToString() == ipString || item.GatewaySettings.Address.ToString() == ip)
				{
					cmbGatewayIP.SelectedIndex = i;
					break;
				}
			}
		}

		public void FormToSettings(TelemetryDeviceSettings settingsObject)
		{
			IPEndPoint endpoint = null;
			uint radioId = 0;

			// The gateway box is a drop-down list, so its text is the selected GatewayItem's
			// ToString.
			bool ipValid = IPEndPointParser.TryParse(cmbGatewayIP.Text, 48222, ref endpoint);
			// Each field is overwritten only when its text parses; for example, typed "abc" or
			// "-5" leaves the stored radio ID unchanged.
			if (uint.TryParse(cmbRadioID.Text, out radioId))
			{
				settingsObject.spriteboxSettings.radioID = radioId;
			}
			if (ipValid)
			{
				settingsObject.spriteboxSettings.ip = endpoint.ToString();
			}
		}

		private void cmbRadioID_SelectedIndexChanged(object sender, EventArgs e)
		{
			int selectedIndex = cmbRadioID.SelectedIndex;

			if (selectedIndex > -1)
			{
				UserItem user = (UserItem)cmbRadioID.Items[selectedIndex];

				// Puts the chosen user's numeric id into the box so that FormToSettings can parse
				// it as a uint.
				cmbRadioID.Text = user.User.id.ToString();
			}
		}

		private void cmbRadioID_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// A committed selection runs the same id-copying logic.
			cmbRadioID_SelectedIndexChanged(sender, e);
		}

		private class GatewayItem
		{
			public ObleRoClientConnectionDefinition GatewaySettings
			{
				get;
				set;
			}

			public GatewayItem(ObleRoClientConnectionDefinition endpoint)
			{
				GatewaySettings = endpoint;
			}

			public override string ToString()
			{
				return GatewaySettings.ToString();
			}
		}

		private class UserItem
		{
			public User User
			{
				get;
				set;
			}

			public UserItem(User user)
			{
				User = user;
			}

			public override string ToString()
			{
				return User.id.ToString();
			}
		}
	}
}
