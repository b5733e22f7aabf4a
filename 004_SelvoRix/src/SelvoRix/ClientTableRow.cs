/*
 * Shows one gateway client as a row of eleven XPTable cells and keeps those cells in step with a
 * GatewayStatusInfo. The constructor adds the cells and then calls UpdateStatus. UpdateStatus
 * stores the status and rewrites the host, address, status, radio, time and checkbox cells.
 * UpdateIpAddressAndHost fills the host and address cells and is called by both UpdateStatus and
 * DoRefresh. The boolean properties read the checkbox cells back, so changes made in the table can
 * be collected from the row.
 */
using System;
using XPTable.Models;
using System.Drawing;
using System.Windows.Forms;
using DispatchCore;
using TurboVUi;
using ComponentFactory.Krypton.Toolkit;
using MultiLanguageSupportLib;

namespace SelvoRix
{
    public class ClientTableRow : XPTable.Models.Row
    {
        /// <summary>
        /// XPTable matches cells to columns by index, so the order of the Add calls in the
        /// constructor decides which column each of these cells appears in.
        /// </summary>
        readonly private XPTable.Models.Cell checkboxCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell hostnameCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell ipAddressCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell gatewayNameCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell gatewayStatusCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell priSecCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell radioStatusCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell datetimeCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell recordAudioCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell playAudioCell = new XPTable.Models.Cell();
        readonly private XPTable.Models.Cell allowTextsCell = new XPTable.Models.Cell();

        /// <summary>
        /// Holds the last status passed to UpdateStatus. It is never null once the constructor
        /// returns, because UpdateStatus throws on null before assigning it.
        /// </summary>
        public GatewayStatusInfo ClientStatus { get; private set; }

        public ClientTableRow(GatewayStatusInfo clientStatus)
        {
            this.Cells.Add(this.checkboxCell);
            this.Cells.Add(this.hostnameCell);
            this.Cells.Add(this.ipAddressCell);
            this.Cells.Add(this.gatewayNameCell);
            this.Cells.Add(this.gatewayStatusCell);
            this.Cells.Add(this.priSecCell);
            this.Cells.Add(this.radioStatusCell);
            this.Cells.Add(this.datetimeCell);
            this.Cells.Add(this.recordAudioCell);
            this.Cells.Add(this.playAudioCell);
            this.Cells.Add(this.allowTextsCell);

            // Fills every cell from the initial status. A null status throws here, so no row
            // exists without one.
            this.UpdateStatus(clientStatus);
        }

        /// <summary>
        /// Row selection lives in the first column's checkbox, so checking it in the table and
        /// setting this property change the same state.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.checkboxCell.Checked;
            }
            set
            {
                this.checkboxCell.Checked = value;
            }
        }

        /// <summary>
        /// The status text comes from a chain of checks in which a later match overwrites an
        /// earlier one. The login reply messages come first, then the connected Pri/Sec text, then
        /// trial expiry, missing licences and unsaved state. So "Not Saved" takes precedence over
        /// every other message. The colour is set only in the hostname/literal block.
        /// </summary>
        public void UpdateStatus(GatewayStatusInfo clientStatus)
        {
            if (clientStatus == null)
            {
                throw new Exception("clientStatus is null");
            }
            this.ClientStatus = clientStatus;
            Color green = Color.FromArgb(0, 200, 0);
            Color red = Color.FromArgb(200, 0, 0);
            Color blue = Color.FromArgb(4, 36, 255); ;

            ObleRoClientConnectionDefinition conIp = new ObleRoClientConnectionDefinition(this.ClientStatus.Address);
            UpdateIpAddressAndHost(conIp);

            this.gatewayNameCell.Text = this.ClientStatus.GatewayName;

            // The version is built as major.minor.build, so 2, 1 and 40 give "2.1.40". It is
            // appended only to the wrong-version and connected texts.
            string sVersion = this.ClientStatus.GatewayMajVers.ToString() + "." + this.ClientStatus.GatewayMinVers.ToString() + "." + this.ClientStatus.GatewayBuildVers.ToString();
            LOGIN_REPLY exitCode = this.ClientStatus.LoginReply;
            if (exitCode == LOGIN_REPLY.LICMGR_MUTEX_ERR)
                gatewayStatusCell.Text = TranslationTable.Translate("Duplicate license detected");

            if(exitCode == LOGIN_REPLY.WRONG_VERSION)
                gatewayStatusCell.Text = TranslationTable.Translate("Incorrect version") + " - " + sVersion;

            if(exitCode == LOGIN_REPLY.WRONG_PASSWORD)
                gatewayStatusCell.Text = TranslationTable.Translate("Incorrect password");

            if(exitCode == LOGIN_REPLY.NOT_CONNECTED)
                gatewayStatusCell.Text = TranslationTable.Translate("Not Connected");

            if (exitCode == LOGIN_REPLY.NO_REPLY)            
                gatewayStatusCell.Text = TranslationTable.Translate("No response");            

            // For a hostname entry, the connected host is compared with the resolved endpoint. For
            // a literal address, it is compared with the configured address string. A match means
            // the client reached the primary address (green); otherwise it reached the secondary
            // (blue).
            if (conIp.HostNameType == System.UriHostNameType.Dns)
            {
                if (exitCode == LOGIN_REPLY.CONNECTED)
                {
                    if (this.ClientStatus.Client.Host.ToString() == conIp.Endpoint.ToString())                        
                    {
                        gatewayStatusCell.ForeColor = green;
                        gatewayStatusCell.Text = TranslationTable.Translate("Connected") + " (Pri) - " + sVersion;
                    }
                    else
                    {                       
                        gatewayStatusCell.ForeColor = blue;
                        gatewayStatusCell.Text = TranslationTable.Translate("Connected") + " (Sec) - " + sVersion;
                    }
                }
                else
                {
                    // When not connected, only the colour changes, and the text chosen by the
                    // login reply checks above stays.
                    gatewayStatusCell.ForeColor = red;                    
                }
            }
            else
            {
                if (exitCode == LOGIN_REPLY.CONNECTED)
                {
                    if (this.ClientStatus.Client.Host.ToString() == this.ClientStatus.Address)                    
                    {
                        gatewayStatusCell.ForeColor = green;
                        gatewayStatusCell.Text = TranslationTable.Translate("Connected") + " (Pri) - " + sVersion;
                    }
                    else
                    {
                        gatewayStatusCell.ForeColor = blue;
                        gatewayStatusCell.Text = TranslationTable.Translate("Connected") + " (Sec) - " + sVersion;
                    }
                }
                else
                {
                    gatewayStatusCell.ForeColor = red;
                }
            }

            if(exitCode == LOGIN_REPLY.TRIAL_EXPIRIED)
                gatewayStatusCell.Text = TranslationTable.Translate("Gateway Trial Expired");

            if (!this.ClientStatus.AllowToConnect)
                gatewayStatusCell.Text = TranslationTable.Translate("Not enough licenses");            

            // This check comes last, so an unsaved row shows "Not Saved" even while connected. The
            // radio and time cells below are cleared in that case too.
            if (this.ClientStatus.RequiresSaving)
                this.gatewayStatusCell.Text = TranslationTable.Translate("Not Saved");           

            priSecCell.Text = clientStatus.ClientHolder.PrimarySecondary.ToString();
           
            // Radio and gateway time are shown only for a live connection whose settings are
            // saved. Otherwise both cells are emptied, so values from an earlier update do not
            // linger.
            if (this.ClientStatus.IsConnected && !this.ClientStatus.RequiresSaving)
            {

                if (this.ClientStatus.IsRadioConnected)
                {
                    this.radioStatusCell.Text = this.ClientStatus.RadioFirmwareVersion.ToString();
                    this.radioStatusCell.ForeColor = Color.Black;
                }
                else
                {
                    this.radioStatusCell.Text = TranslationTable.Translate("Radio not connected");
                    this.radioStatusCell.ForeColor = Color.FromArgb(200, 0, 0);
                }

                // The gateway time is converted to local time and shown as the short date, two
                // spaces, then the long time.
                this.datetimeCell.Text = this.ClientStatus.GatewayTime.ToLocalTime().ToShortDateString() + "  "
                  + this.ClientStatus.GatewayTime.ToLocalTime().ToLongTimeString();
            }
            else
            {
                this.radioStatusCell.Text = "";
                this.datetimeCell.Text = "";
            }

            this.recordAudioCell.CheckState = ClientStatus.AllowRecording ? CheckState.Checked : CheckState.Unchecked;
            // This mapping is inverted: the play column is checked when the volume is not muted,
            // and VolumeMuted reverses it again when reading back.
            this.playAudioCell.CheckState = ClientStatus.VolumeMuted ? CheckState.Unchecked : CheckState.Checked;
            this.allowTextsCell.CheckState = ClientStatus.AllowTexts ? CheckState.Checked : CheckState.Unchecked;
        }

        public bool VolumeMuted
        {
            get
            {
                // Reads the checkbox as it stands, including user edits. Checked means audio
                // plays, so muted is true only when the box is not checked.
                return this.playAudioCell.CheckState == CheckState.Checked ? false : true;
            }
        }
        public bool AllowRecording
        {
            get
            {
                // True only for CheckState.Checked; Unchecked and Indeterminate both read as
                // false. AllowTexts below follows the same rule.
                return this.recordAudioCell.CheckState == CheckState.Checked ? true : false;
            }
        }

        public bool AllowTexts
        {
            get
            {
                return this.allowTextsCell.CheckState == CheckState.Checked ? true : false;
            }
        }

        /* Call when a refresh occurs. This will try to resolve hostname again */
        public void DoRefresh()
        {
            // ClientStatus is always set by the constructor, so the definition can be rebuilt from
            // the stored address here without a null check.
            ObleRoClientConnectionDefinition conIp = new ObleRoClientConnectionDefinition(this.ClientStatus.Address);
            UpdateIpAddressAndHost(conIp);
        }
        /// <summary>
        /// Hostname entries show the name in the host column and, in gray italic, the best known
        /// IP: the connected client's host, else the resolved endpoint, else a pending placeholder.
        /// Literal addresses leave the host column empty and show the client's host, or the
        /// configured address when there is no client.
        /// </summary>
        public void UpdateIpAddressAndHost(ObleRoClientConnectionDefinition conDef)
        {
            Color col = Color.FromArgb(175, 175, 175);

            System.Drawing.Font defaultFont = System.Drawing.SystemFonts.DefaultFont;
            CellStyle cellStyle = new CellStyle();
            cellStyle.ForeColor = col;
            cellStyle.Font = new Font(defaultFont.FontFamily, defaultFont.Size, FontStyle.Italic);

            if (conDef.HostNameType == System.UriHostNameType.Dns) // Hostname used
            {
                hostnameCell.Text = conDef.ToString();

                // Client may be null or disconnected, and only a connected client's host is taken
                // as the current IP.
                if((this.ClientStatus.Client != null) && this.ClientStatus.Client.IsConnected())
                    ipAddressCell.Text = this.ClientStatus.Client.Host.ToString();
                else if (conDef.DnsResolutionOccured)
                    ipAddressCell.Text = conDef.Endpoint.ToString();
                else
                    ipAddressCell.Text = "<Pending DNS Resolution>";

                ipAddressCell.CellStyle = cellStyle;    // Italic style
            }
            else
            {
                hostnameCell.Text ="";
                // Without a client yet, the configured address is shown.
                ipAddressCell.Text = (this.ClientStatus.Client != null) ? this.ClientStatus.Client.Host.ToString() : conDef.ToString();               
            }
        }       
    }
}
