/*
 * Shows gateway clients in an XPTable grid, one ClientTableRow per GatewayStatusInfo, and lets the
 * user pick them either by selecting a row or by ticking checkboxes. While EnableUpdates is true,
 * a timer calls UpdateClientStatus every 2000 ms. That method builds fresh statuses from
 * ClientManager and hands them to SetGatewayStatusInfo, which removes, refreshes and adds rows on
 * the UI thread. The selection accessors translate between rows, statuses and clients, and the
 * client lookups require ClientManager to be set. Edits to the audio and text checkbox cells are
 * copied into shared client properties, and selection changes raise OnDeviceListSelectionChanged
 * according to the current mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Shared;
using XPTable.EditingControls;
using XPTable.Models;
using DispatchCore;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Carries no arguments; handlers re-read SelectedClient(s) or SelectedClientStatus(es) to
    /// learn what changed.
    /// </summary>
    public delegate void OnDeviceListSelectionChangedDel();
        
    public partial class DevicesListBox : UserControl
    {
        /// <summary>
        /// Null until assigned after construction. While it is null, UpdateClientStatus does
        /// nothing and every client-based accessor throws.
        /// </summary>
        public IClientManagerReadOnlyInterface ClientManager { get; set; }

        /// <summary>
        /// In SelectSingleLine mode this is raised when the table selection changes; in
        /// SelectCheckboxes mode it is raised when a cell in checkboxColumn changes.
        /// </summary>
        public event OnDeviceListSelectionChangedDel OnDeviceListSelectionChanged;

        private DeviceListSelectionMode selectionMode;
        private bool enabled;
        public bool EnableUpdates { 
            get { return enabled; }
            // Starting or stopping the timer here is what turns periodic polling on or off;
            // enabling also refreshes at once instead of waiting up to one timer interval.
            set { enabled = value;
                updateTableTimer.Enabled = value;
                if(value == true)
                {
                    UpdateClientStatus();
                }
            } 
        }

        public DevicesListBox()
        {
            InitializeComponent();

            // Theme colours are copied onto both tables only for a non-default palette; otherwise
            // the designer colours remain.
            if (!ObleRoPalettes.IsDefaultPalette)
            {
                IPalette palette = KryptonManager.CurrentGlobalPalette;
                this.BackColor = palette.GetBackColor1(PaletteBackStyle.PanelClient, PaletteState.Normal);
                this.ForeColor = palette.GetContentShortTextColor1(PaletteContentStyle.LabelNormalControl, PaletteState.Normal);

                table1.BackColor = palette.GetBackColor1(PaletteBackStyle.PanelClient, PaletteState.Normal);
                table1.ForeColor = palette.GetContentShortTextColor1(PaletteContentStyle.LabelNormalControl, PaletteState.Normal);

                radioTable.BackColor = palette.GetBackColor1(PaletteBackStyle.PanelClient, PaletteState.Normal);
                radioTable.ForeColor = palette.GetContentShortTextColor1(PaletteContentStyle.LabelNormalControl, PaletteState.Normal);
            }


            // Keeps polling off until the owner opts in, because ClientManager cannot be set yet
            // at this point.
            EnableUpdates = false;

            table1.FullRowSelect = true;

            table1.CellPropertyChanged += table1_CellPropertyChanged;
            table1.SelectionChanged += table1_SelectionChanged;

            // Going through the property rather than the field also hides checkboxColumn to match
            // the mode.
            SelectionMode = DeviceListSelectionMode.SelectSingleLine;

            // ClientManager is still null here, so this call returns without touching the table.
            UpdateClientStatus();
        }

        void table1_SelectionChanged(object sender, XPTable.Events.SelectionEventArgs e)
        {
            if(selectionMode == DeviceListSelectionMode.SelectSingleLine)
            {
                if (OnDeviceListSelectionChanged != null) OnDeviceListSelectionChanged();
            }
        }

        void table1_CellPropertyChanged(object sender, XPTable.Events.CellEventArgs e)
        {
            var column = columnModel.Columns[e.Column];
                
            // The three option columns are edited in place on the row, so their values are pushed
            // into the client's shared properties. A row whose status has no Client keeps the
            // change only in the grid.
            if(column == recordAudioColumn || column == playAudioColumn || column == textColumn)
            {
                ClientTableRow row = (ClientTableRow)e.Cell.Row;

                if (row.ClientStatus.Client != null)
                {
                    var props = SharedClientProperties.GetProperties(row.ClientStatus.Client);
                    props.VolumeMuted = row.VolumeMuted;
                    props.AllowRecording = row.AllowRecording;
                    props.AllowTexts = row.AllowTexts;
                }
            }

            if(column == checkboxColumn)
            {
                if(SelectionMode == DeviceListSelectionMode.SelectCheckboxes)
                {
                    if(OnDeviceListSelectionChanged != null) OnDeviceListSelectionChanged();
                }
            }
        }
        
        private void updateTableTimer_Tick(object sender, EventArgs e)
        {
            UpdateClientStatus();
        }
        /// <summary>
        /// Both modes allow single selection only; they differ in whether the checkbox column is
        /// visible and in which event path reports the change.
        /// </summary>
        public DeviceListSelectionMode SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;


                if (selectionMode == DeviceListSelectionMode.SelectSingleLine)
                {
                    table1.AllowSelection = true;
                    table1.MultiSelect = false;
                    checkboxColumn.Visible = false;
                }
                else if(selectionMode == DeviceListSelectionMode.SelectCheckboxes)
                {
                    table1.AllowSelection = true;
                    table1.MultiSelect = false;
                    checkboxColumn.Visible = true;
                }
                
            }
        }

        public bool ShowAudioOptions
        {
            // Reports true only when both audio columns are visible.
            get { return recordAudioColumn.Visible && playAudioColumn.Visible; }
            set
            {
                recordAudioColumn.Visible = value;
                playAudioColumn.Visible = value;
            }
        }
        public bool ShowTextOptions
        {
            get { return textColumn.Visible; }
            set
            {
                textColumn.Visible = value;
            }
        }
        public bool ShowGatewayOptions
        {
            // Reads only recordAudioColumn, even though the setter also sets playAudioColumn and
            // textColumn.
            get { return recordAudioColumn.Visible; }
            set
            {
                recordAudioColumn.Visible = value;
                playAudioColumn.Visible = value;
                textColumn.Visible = value;
            }
        }
        public bool EditGatewayOptions
        {
            get { return recordAudioColumn.Enabled; }
            set
            {
                recordAudioColumn.Enabled = value;
                playAudioColumn.Enabled = value;
                textColumn.Enabled = value;
            }
        }
        /// <summary>
        /// Guard used by every accessor that maps between clients and rows.
        /// </summary>
        private void ErrorIfNoClientManager()
        {
            if(ClientManager == null)
            {
                throw new Exception("Client Manager is null");
            }
        }

        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TurboVUi_Gateway_Client SelectedClient
        {
            get
            {
                ErrorIfNoClientManager();
                // SingleOrDefault returns null when nothing is selected. It throws if checkbox
                // mode has more than one ticked row.
                return this.SelectedClients.SingleOrDefault();
            }
            set
            {
                ErrorIfNoClientManager();
                // Assigning replaces the whole selection with this one client.
                this.SelectedClients = new[] { value };
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TurboVUi_Gateway_Client[] SelectedClients
        {
            get
            {
                ErrorIfNoClientManager();

                // A status whose primary address is not known to ClientManager produces a null
                // entry, so the array keeps one element per selected status.
                return this.SelectedClientStatuses
                    .Select(s => FindClientFromStatus(s))
                    .ToArray();
            }
            set
            {
                ErrorIfNoClientManager();

                // Each client must match a row by primary or secondary address; if no row matches,
                // FindRowFromClient returns null and the ClientStatus access throws.
                this.SelectedClientStatuses = value.Select(c => FindStatusFromClient(c)).ToArray();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GatewayStatusInfo SelectedClientStatus
        {
            get
            {
                return this.SelectedClientStatuses.SingleOrDefault();
            }
            set
            {
                this.SelectedClientStatuses = new[] { value };
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GatewayStatusInfo[] SelectedClientStatuses
        {
            get
            {
                switch (this.selectionMode)
                {
                    case DeviceListSelectionMode.SelectSingleLine:
                        // Take(1) keeps the single-line result at zero or one element, even if the
                        // table reports more selected items.
                        return this.table1.SelectedItems
                            .Cast<ClientTableRow>()
                            .Select(s => s.ClientStatus)
                            .Take(1)
                            .ToArray();

                    case DeviceListSelectionMode.SelectCheckboxes:
                        // In checkbox mode the selection is the IsSelected flag on each row, not
                        // the table's own selection.
                        return this.table1.TableModel.Rows
                            .Cast<ClientTableRow>()
                            .Where(s => s.IsSelected == true)
                            .Select(s => s.ClientStatus)
                            .ToArray();

                    default:
                        throw new Exception("Selection mode not supported.");
                }
            }
            set
            {
                switch (this.selectionMode)
                {
                    case DeviceListSelectionMode.SelectSingleLine:
                        // An empty array leaves the current row selection unchanged rather than
                        // clearing it.
                        if (value.Length >= 1)
                        {
                            var row = FindRowFromStatus(value[0]);

                            this.tableModel.Selections.Clear();
                            // Selecting cells 0 to 1 of the row highlights the whole line. A
                            // status with no row makes row null, and this line then throws.
                            this.tableModel.Selections.AddCells(row.Index, 0, row.Index, 1);

                            var item = this.table1.SelectedItems;
                        }
                        break;

                    case DeviceListSelectionMode.SelectCheckboxes:
                        foreach (ClientTableRow rowStatus in this.table1.TableModel.Rows)
                        {
                            // Clearing each flag first means any row not listed in value ends up
                            // unticked, so the assignment replaces the selection instead of adding
                            // to it.
                            rowStatus.IsSelected = false;

                            foreach (var status in value)
                            {
                                if (rowStatus.ClientStatus == status)
                                {
                                    rowStatus.IsSelected = true;
                                    break;
                                }
                            }
                        }

                        
                        break;
                }
                
            }
        }

        private ClientTableRow FindRowFromStatus(GatewayStatusInfo status)
        {
            // Matches with GatewayStatusInfo's ==. It returns null when no row matches and throws
            // when several rows match.
            return tableModel.Rows
                .Cast<ClientTableRow>()
                .Where(s => s.ClientStatus == status)
                .SingleOrDefault();
        }
        private ClientTableRow FindRowFromClient(TurboVUi_Gateway_Client client)
        {
            ErrorIfNoClientManager();

            var hostnameOrIp = client.Host.ToString();

            return tableModel.Rows
                .Cast<ClientTableRow>()
                .Where(s => ParseEndpointStr(s.ClientStatus.Address) == ParseEndpointStr(hostnameOrIp) ||
                            ParseEndpointStr(s.ClientStatus.SecondaryAddress) == ParseEndpointStr(hostnameOrIp))
                .SingleOrDefault();
        }

        string ParseEndpointStr(string hostOrIp)
        {
            // Compares the endpoint text that ObleRoClientConnectionDefinition produces, rather
            // than the raw string as typed.
            return new ObleRoClientConnectionDefinition(hostOrIp).Endpoint.ToString();
        }

        private TurboVUi_Gateway_Client FindClientFromRow(ClientTableRow row)
        {
            ErrorIfNoClientManager();

            // A null row, for example from a status that matched no row, yields null rather than
            // an exception. Only the primary address is used for the lookup.
            if (ClientManager != null && row != null)
                return ClientManager.FindClientByAddress(ObleRoClientConnectionDefinition.Parse(row.ClientStatus.Address));
            return null;
        }

        private TurboVUi_Gateway_Client FindClientFromStatus(GatewayStatusInfo status)
        {
            ErrorIfNoClientManager();

            return FindClientFromRow(FindRowFromStatus(status));
        }

        private GatewayStatusInfo FindStatusFromClient(TurboVUi_Gateway_Client client)
        {
            ErrorIfNoClientManager();

            return FindRowFromClient(client).ClientStatus;
        }

        /// <summary>
        /// Re-entrancy flag: a call that arrives while an update is already running returns
        /// immediately instead of starting a second pass over the rows.
        /// </summary>
        private bool _isUpdatingStatus = false;
        public void UpdateClientStatus()
        {
            if (_isUpdatingStatus) return;
            _isUpdatingStatus = true;

            try
            {
                if (ClientManager != null)
                {
                    // A new GatewayStatusInfo is built from every client holder on each call.
                    // Whether an existing row is kept, refreshed or dropped therefore depends on
                    // how these compare with ==.
                    GatewayStatusInfo[] clientStatuses = ClientManager.GetAllClientHolders()
                        .Select(s => new GatewayStatusInfo(s, ClientManager))
                        .ToArray();

                    // Requests both adding and removing, so the table ends up listing exactly the
                    // manager's current holders.
                    SetGatewayStatusInfo(clientStatuses, DeviceListUpdateMode.AddNewItems | DeviceListUpdateMode.RemoveOldItems);
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block resets the flag even when the update threw. The exception
                // itself is swallowed, so one failed poll does not stop later timer ticks.
                _isUpdatingStatus = false;
            }
        }
        /// <summary>
        /// OfType skips any row that is not a ClientTableRow, whereas the other row queries use
        /// Cast and would throw on such a row.
        /// </summary>
        public GatewayStatusInfo[] GetAllGatewayStatus()
        {
            return this.tableModel.Rows
                .OfType<ClientTableRow>()
                .Select(s => s.ClientStatus)
                .ToArray();
        }
        
        public void SetGatewayStatusInfo(GatewayStatusInfo[] clientStatuses, DeviceListUpdateMode updateMode)
        {
            // Returns at design time so the designer does not run the UI dispatch or the row work.
            if (System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            if (clientStatuses != null)
            {
                // Row changes are marshalled through UIHandler.Instance.Invoke, so this method may
                // be called from a non-UI thread.
                UIHandler.Instance.Invoke(new MethodInvoker(() =>
                {
                    if ((updateMode & DeviceListUpdateMode.RemoveOldItems) == DeviceListUpdateMode.RemoveOldItems)
                    {
                        // Removing first means the update pass does not spend time on rows that
                        // are about to disappear. Rows added afterwards are built from the new
                        // status, so they need no update.
                        RemoveOldListItems(clientStatuses);
                    }

                    UpdateExistingListItems(clientStatuses);

                    if ((updateMode & DeviceListUpdateMode.AddNewItems) == DeviceListUpdateMode.AddNewItems)
                    {
                        AddNewListItems(clientStatuses);
                    }
                }));
            }
        }

        private void RemoveOldListItems(GatewayStatusInfo[] clientStatuses)
        {
            // Remove all old client rows that don't exist anymore

            List<ClientTableRow> itemsToRemove = new List<ClientTableRow>();
            // Rows are collected first and removed in a second loop, so the Rows collection is not
            // changed while it is being enumerated.
            foreach (ClientTableRow rowStatus in this.tableModel.Rows)
            {
                if (!clientStatuses.Contains(rowStatus.ClientStatus))
                {
                    itemsToRemove.Add(rowStatus);
                }
            }

            foreach (var row in itemsToRemove)
            {
                tableModel.Rows.Remove(row);
            }
        }

        private void UpdateExistingListItems(GatewayStatusInfo[] clientStatuses)
        {
            // Update client rows with new info
            foreach (ClientTableRow rowStatus in this.tableModel.Rows)
            {
                GatewayStatusInfo currentStatus = rowStatus.ClientStatus;
                // SingleOrDefault throws if clientStatuses holds two entries equal to this row's
                // status.
                GatewayStatusInfo newStatus = clientStatuses.Where(s => s == currentStatus).SingleOrDefault();

                if (newStatus != null)
                {
                    rowStatus.UpdateStatus(newStatus);
                }
            }
        }

        private void AddNewListItems(GatewayStatusInfo[] clientStatuses)
        {
            foreach (var clientStatus in clientStatuses)
            {
                // The existing rows are re-read for every status, so a status repeated in the
                // input is added only once. For example, with input {A, A} and an empty table, the
                // first A adds a row and the second A finds it.
                if (!new List<ClientTableRow>(
                    this.tableModel.Rows
                    .OfType<ClientTableRow>())
                    .Any(r => r.ClientStatus == clientStatus))
                {
                    tableModel.Rows.Add(new ClientTableRow(clientStatus));
                }
            }
        }

        /// <summary>
        /// Matches only each row's primary Address through TurboVUiEndPoint.IsEqualTo, and runs on
        /// the calling thread, unlike SetGatewayStatusInfo.
        /// </summary>
        public void RemoveClientStatus(TurboVUiEndPoint addr)
        {
            List<ClientTableRow> itemsToRemove = new List<ClientTableRow>();
            foreach (ClientTableRow rowStatus in this.tableModel.Rows)
            {
                var rowAddr = TurboVUiEndPoint.Parse(rowStatus.ClientStatus.Address);
                if (rowAddr.IsEqualTo(addr))
                {
                    itemsToRemove.Add(rowStatus);
                }
            }

            foreach (var row in itemsToRemove)
            {
                tableModel.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Asks every row to redraw from its current status without fetching new data from
        /// ClientManager.
        /// </summary>
        public void DoRefresh()
        {
            foreach (ClientTableRow row in tableModel.Rows)
            {
                row.DoRefresh();
            }
        }
    }
}
