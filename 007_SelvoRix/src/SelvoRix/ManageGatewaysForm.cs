/*
 * Lists the layout's gateways in a DevicesListBox whose status comes from the dispatch controller,
 * and edits fileSettings.gateways in place. Add, Edit and Remove each change that list and then
 * call ApplyGateways, which asks the controller to connect the gateways and refreshes the status
 * table. FromDialog and ToDialog turn stored "host:port" strings into the dialog's connection
 * definitions and back. The list box updates only between Load and FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Shared;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Config > Manage Gateways: the gateways of the layout in the status table, polled while the
    /// window is open. Add, Edit and Remove change the layout's gateways at once, and the
    /// connections follow them.
    /// </summary>
    public class ManageGatewaysForm : BrandedForm
    {
        private readonly DispatchController dispatchController;
        private readonly DispatchFileSettings fileSettings;
        private readonly DevicesListBox devicesListBox;

        public ManageGatewaysForm(DispatchController dispatchController, DispatchFileSettings fileSettings)
        {
            this.dispatchController = dispatchController;
            this.fileSettings = fileSettings;
            Text = "Manage Gateways";
            ClientSize = new Size(1120, 320);
            StartPosition = FormStartPosition.CenterParent;

            // The controller is the client manager from which the list box reads each gateway's
            // status.
            devicesListBox = new DevicesListBox { Name = "devicesListBox", Dock = DockStyle.Fill, ClientManager = dispatchController };
            devicesListBox.ShowGatewayOptions = true;
            devicesListBox.EditGatewayOptions = true;
            KryptonPanel buttons = new KryptonPanel { Dock = DockStyle.Bottom, Size = new Size(ClientSize.Width, 40) };
            int left = 10;
            // Builds the three buttons from name and handler pairs, each 90 px right of the last:
            // at x = 10, 100 and 190 in the order the loop meets them.
            foreach (KeyValuePair<string, EventHandler> button in new Dictionary<string, EventHandler> { { "Add", addButton_Click }, { "Edit", editButton_Click }, { "Remove", removeButton_Click } })
            {
                // For example, "Add" gives the control name "addButton".
                KryptonButton control = new KryptonButton { Name = button.Key.ToLower() + "Button", Location = new Point(left, 7), Size = new Size(80, 26) };
                control.Values.Text = button.Key;
                control.Click += button.Value;
                buttons.Controls.Add(control);
                left += 90;
            }
            // Anchored right so it stays at the edge when the form is resized. Its OK result
            // closes the modal form, and as CancelButton it also answers Escape.
            KryptonButton closeButton = new KryptonButton { Name = "closeButton", Location = new Point(ClientSize.Width - 90, 7), Size = new Size(80, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.OK };
            closeButton.Values.Text = "Close";
            buttons.Controls.Add(closeButton);
            Controls.Add(devicesListBox);
            Controls.Add(buttons);
            CancelButton = closeButton;
            Load += (s, e) => devicesListBox.EnableUpdates = true;
            FormClosed += (s, e) => devicesListBox.EnableUpdates = false;
        }

        private List<GatewayConnectionSettings> Gateways
        {
            // Creates and stores an empty list when the settings have none, so adding the first
            // gateway works.
            get { return fileSettings.gateways ?? (fileSettings.gateways = new List<GatewayConnectionSettings>()); }
        }

        /// <summary>
        /// The gateway's settings as the dialog gives them; addresses are kept as "host:port".
        /// </summary>
        private static GatewayConnectionSettings FromDialog(AddGatewayForm dialog, SharedProperties properties)
        {
            ObleRoClientConnectionDefinition address = dialog.Address;
            ObleRoClientConnectionDefinition secondary = dialog.SecondaryAddress;
            // Each address is saved as the definition's text, a colon and its port, the form that
            // ToDialog splits.
            return new GatewayConnectionSettings(address + ":" + address.Port, secondary + ":" + secondary.Port, dialog.Password, properties, dialog.TransmitDelayMs);
        }

        /// <summary>
        /// An address of the layout as the dialog takes it: the host apart from its port.
        /// </summary>
        private static ObleRoClientConnectionDefinition ToDialog(string address)
        {
            int colon = address.LastIndexOf(':');
            return colon > 0 ? new ObleRoClientConnectionDefinition(address.Substring(0, colon), new ObleRoClientConnectionDefinition(address).Port) : new ObleRoClientConnectionDefinition(address);
        }

        private void ApplyGateways()
        {
            dispatchController.ConnectGateways();
            devicesListBox.UpdateClientStatus();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            using (AddGatewayForm dialog = new AddGatewayForm())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A new gateway starts with fresh shared properties.
                    Gateways.Add(FromDialog(dialog, new SharedProperties()));
                    ApplyGateways();
                }
            }
        }

        /// <summary>
        /// A changed gateway takes the place of the old one in the layout, with its properties.
        /// </summary>
        private void editButton_Click(object sender, EventArgs e)
        {
            GatewayStatusInfo status = devicesListBox.SelectedClientStatus;
            if (status == null)
            {
                return;
            }
            // The settings object behind the selected row, used later to find its place in the
            // list.
            GatewayConnectionSettings gateway = status.ClientHolder.Settings;
            using (AddGatewayForm dialog = new AddGatewayForm { Text = "Edit IP Gateway", OKButtonText = "Save" })
            {
                dialog.Address = ToDialog(gateway.address);
                dialog.SecondaryAddress = ToDialog(gateway.secondaryAddress);
                dialog.Password = gateway.password;
                dialog.TransmitDelayMs = gateway.transmitDelay;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The edited gateway is stored at the old one's index, so the order of the
                    // list is kept, and it reuses the old gateway's properties.
                    Gateways[Gateways.IndexOf(gateway)] = FromDialog(dialog, gateway.properties);
                    ApplyGateways();
                }
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            GatewayStatusInfo status = devicesListBox.SelectedClientStatus;
            // Does nothing when no row is selected or the user answers No.
            if (status != null && KryptonMessageBox.Show(this, "Remove the gateway " + status.Address + "?", "Remove Gateway", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Removes the same settings object that the selected row holds.
                Gateways.Remove(status.ClientHolder.Settings);
                ApplyGateways();
            }
        }
    }
}
