/*
 * A dialog that collects a primary gateway address, an optional secondary address, one shared
 * port, a password and a transmit delay. Callers read or preset these through the form's
 * properties. The Add button, or Enter in the password box, runs ValidateFields and sets
 * DialogResult.OK only when every check passes. The Test button validates the same way, then
 * connects a temporary client to the primary address. The connect callback moves onto the UI
 * thread, disconnects, and shows the login reply in the status label.
 */
using Shared;
using System;
using System.Windows.Forms;
using TurboVUi;

namespace SelvoRix
{
    public class AddGatewayForm : BrandedForm
    {
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel statusLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton addButton;
        private ComponentFactory.Krypton.Toolkit.KryptonButton testButton;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox passwordTxt;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox gatewayTxt;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown portNumber;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox secondaryCheckbox;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox secondaryAddress;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
        private TableLayoutPanel tableLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private NumericUpDown transmitDelay;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;

        public AddGatewayForm()
        {
            InitializeComponent();
        }


        public string OKButtonText
        {
            get { return addButton.Text; }
            set { addButton.Text = value; }
        }

        /// <summary>
        /// The getter pairs the gateway text with the port spinner and does no checking of its own.
        /// It should be read only after ValidateFields has passed. The setter writes the
        /// definition's string form back into the text box.
        /// </summary>
        public ObleRoClientConnectionDefinition Address
        {
            get
            {
                return new ObleRoClientConnectionDefinition(gatewayTxt.Text, (uint)portNumber.Value);
            }

            set
            {
                gatewayTxt.Text = value.ToString();
                portNumber.Value = (decimal)value.Port;
            }
        }

        public ObleRoClientConnectionDefinition SecondaryAddress
        {
            get
            {
                if (secondaryCheckbox.Checked)
                {
                    try
                    {
                        return new ObleRoClientConnectionDefinition(secondaryAddress.Text, (uint)portNumber.Value);
                    }
                    catch
                    {
                        // fall through and use default address below.
                    }
                }

                return new ObleRoClientConnectionDefinition("0.0.0.0", (uint)portNumber.Value);
            }

            set
            {
                if (value is null || value.Address.ToString() == "0.0.0.0")
                {
                    secondaryCheckbox.Checked = false;
                    secondaryAddress.Text = "";
                }
                else
                {
                    secondaryCheckbox.Checked = true;
                    secondaryAddress.Text = value.ToString();
                }
            }
        }

        public string Password
        {
            get { return passwordTxt.Text; }
            set { passwordTxt.Text = value; }
        }

        /// <summary>
        /// The spinner spans 0 to 10000 in steps of 100. A NumericUpDown throws
        /// ArgumentOutOfRangeException when set outside that range, for example to 20000.
        /// </summary>
        public int TransmitDelayMs
        {
            get { return (int)transmitDelay.Value; }
            set { transmitDelay.Value = value; }
        }

        /// <summary>
        /// Checks run in this order: primary address, then secondary address, then duplicate
        /// addresses, then password. The first failure shows a message and returns false. Parse
        /// only tests the text, and its result is thrown away. The duplicate check compares raw
        /// text exactly, so "Host" and "host" both pass.
        /// </summary>
        bool ValidateFields()
        {
            try
            {
                ObleRoClientConnectionDefinition.Parse(gatewayTxt.Text);
            }
            catch
            {
                ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("The gateway address is invalid.");
                return false;
            }

            if (secondaryCheckbox.Checked)
            {
                try
                {
                    ObleRoClientConnectionDefinition.Parse(secondaryAddress.Text);
                }
                catch
                {
                    ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("The secondary address is invalid.");
                    return false;
                }

                if (gatewayTxt.Text == secondaryAddress.Text)
                {
                    ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("The primary and secondary addresses can not be the same.");
                    return false;
                }
            }

            if (string.IsNullOrEmpty(passwordTxt.Text))
            {
                ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("A password is required.");
                return false;
            }

            return true;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            if (ValidateFields())
                DialogResult = DialogResult.OK;
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            if (ValidateFields())
            {
                // The button stays disabled until either the connect callback or the catch below
                // re-enables it. This stops overlapping tests. DoEvents lets the disabled button
                // and the cleared label repaint before Connect runs.
                testButton.Enabled = false;
                statusLabel.Text = "";
                Application.DoEvents();

                // Only the primary address and the password are tested here. The secondary address
                // and the transmit delay are not passed to the client.
                var tmpClient = new TurboVUi_Gateway_Client(LICENSE_TYPE.LICENSE_WINDOWS, Address.Endpoint, "Test", passwordTxt.Text, new SharedWinForms.WindowsSystemAdapter(), new TurboVUiAudioLib.WindowsAudioAdapter(), null);
                tmpClient.OnConnect += client_OnConnect;

                try
                {
                    tmpClient.Connect();
                }
                catch (Exception ex)
                {
                    testButton.Enabled = true;
                    ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(this, ex.Message, "Error");
                }
            }
        }

        /// <summary>
        /// The reply is handled through UIHandler.Instance.Invoke so that the label and the button
        /// are touched on the UI thread. ACCEPTED counts as success, and so do both all-lines-busy
        /// replies. Any reply not listed shows "Unknown Error".
        /// </summary>
        void client_OnConnect(TurboVUi_Gateway_Client client, LoginReply reply)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
                client.Disconnect();

                if (reply.response == LOGIN_REPLY.REFUSED_NO_RESPONSE || reply.response == LOGIN_REPLY.REFUSED_OTHER)
                    this.statusLabel.Text = "Cannot connect to server.";
                else if (reply.response == LOGIN_REPLY.REFUSED_PASSWORD_INVALID)
                    this.statusLabel.Text = "Invalid password.";
                else if (reply.response == LOGIN_REPLY.REFUSED_INCORRECT_VERSION)
                    this.statusLabel.Text = "Incorrect version.";
                else if (reply.response == LOGIN_REPLY.ALL_LINES_BUSY || reply.response == LOGIN_REPLY.ALLLINESBUSY_WAITING || reply.response == LOGIN_REPLY.ACCEPTED)
                    this.statusLabel.Text = "Connection successful";
                else
                    this.statusLabel.Text = "Unknown Error";

                testButton.Enabled = true;
            }));
        }

        private void passwordTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the password box acts like the Add button.
            if (e.KeyCode == Keys.Return && ValidateFields())
                DialogResult = DialogResult.OK;
        }

        private void secondaryCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Only a checked box makes the secondary text box editable. The same flag decides
            // whether its text is validated and returned.
            secondaryAddress.Enabled = secondaryCheckbox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The controls sit in a five-row, three-column grid. The port spinner is limited to 1
        /// through 65535 and starts at 48222, so the uint casts above never see a negative value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddGatewayForm));
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.portNumber = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.secondaryAddress = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.passwordTxt = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.gatewayTxt = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.secondaryCheckbox = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.transmitDelay = new System.Windows.Forms.NumericUpDown();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.statusLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.addButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.testButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.transmitDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.tableLayoutPanel1);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Controls.Add(this.addButton);
            this.kryptonPanel1.Controls.Add(this.testButton);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(400, 278);
            this.kryptonPanel1.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.portNumber, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.secondaryAddress, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.passwordTxt, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.gatewayTxt, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.secondaryCheckbox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.transmitDelay, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel6, 2, 4);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(394, 179);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel1.Location = new System.Drawing.Point(13, 7);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(145, 20);
            this.kryptonLabel1.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel1.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonLabel1.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel1.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "Gateway IP or Hostname";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel4.Location = new System.Drawing.Point(3, 42);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(155, 20);
            this.kryptonLabel4.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel4.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel4.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel4.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonLabel4.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel4.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel4.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel4.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel4.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel4.TabIndex = 0;
            this.kryptonLabel4.Values.Text = "Secondary IP or Hostname";
            // 
            // portNumber
            // 
            this.portNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.portNumber.Location = new System.Drawing.Point(164, 76);
            this.portNumber.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.portNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.portNumber.Name = "portNumber";
            this.portNumber.Size = new System.Drawing.Size(78, 22);
            this.portNumber.TabIndex = 4;
            this.portNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.portNumber.Value = new decimal(new int[] { 48222, 0, 0, 0 });
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel3.Location = new System.Drawing.Point(125, 77);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(33, 20);
            this.kryptonLabel3.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel3.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel3.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel3.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonLabel3.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel3.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel3.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel3.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel3.TabIndex = 0;
            this.kryptonLabel3.Values.Text = "Port";
            // 
            // secondaryAddress
            // 
            this.secondaryAddress.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.secondaryAddress.CueBannerText = "Backup Gateway Address";
            this.secondaryAddress.Location = new System.Drawing.Point(164, 41);
            this.secondaryAddress.Name = "secondaryAddress";
            this.secondaryAddress.Size = new System.Drawing.Size(162, 23);
            this.secondaryAddress.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.secondaryAddress.StateCommon.Border.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.secondaryAddress.TabIndex = 2;
            // 
            // passwordTxt
            // 
            this.passwordTxt.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.passwordTxt.CueBannerText = "";
            this.passwordTxt.Location = new System.Drawing.Point(164, 111);
            this.passwordTxt.Name = "passwordTxt";
            this.passwordTxt.PasswordChar = '*';
            this.passwordTxt.Size = new System.Drawing.Size(162, 23);
            this.passwordTxt.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.passwordTxt.StateCommon.Border.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.passwordTxt.TabIndex = 5;
            this.passwordTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.passwordTxt_KeyUp);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel2.Location = new System.Drawing.Point(96, 112);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(62, 20);
            this.kryptonLabel2.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel2.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonLabel2.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel2.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Password";
            // 
            // gatewayTxt
            // 
            this.gatewayTxt.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gatewayTxt.CueBannerText = "Primary Gateway Address";
            this.gatewayTxt.Location = new System.Drawing.Point(164, 6);
            this.gatewayTxt.Name = "gatewayTxt";
            this.gatewayTxt.Size = new System.Drawing.Size(162, 23);
            this.gatewayTxt.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.gatewayTxt.StateCommon.Border.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.gatewayTxt.TabIndex = 1;
            // 
            // secondaryCheckbox
            // 
            this.secondaryCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.secondaryCheckbox.Location = new System.Drawing.Point(332, 46);
            this.secondaryCheckbox.Name = "secondaryCheckbox";
            this.secondaryCheckbox.OverrideFocus.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.secondaryCheckbox.OverrideFocus.Image.Transparency = -1F;
            this.secondaryCheckbox.Size = new System.Drawing.Size(19, 13);
            this.secondaryCheckbox.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.secondaryCheckbox.StateCommon.Image.Transparency = -1F;
            this.secondaryCheckbox.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.secondaryCheckbox.StateDisabled.Image.Transparency = -1F;
            this.secondaryCheckbox.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.secondaryCheckbox.StateNormal.Image.Transparency = -1F;
            this.secondaryCheckbox.TabIndex = 3;
            this.secondaryCheckbox.Values.Text = "";
            this.secondaryCheckbox.CheckedChanged += new System.EventHandler(this.secondaryCheckbox_CheckedChanged);
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.kryptonLabel5.Location = new System.Drawing.Point(41, 149);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(117, 20);
            this.kryptonLabel5.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel5.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel5.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel5.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonLabel5.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel5.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel5.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel5.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel5.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel5.TabIndex = 1;
            this.kryptonLabel5.Values.Text = "Data transmit delay";
            // 
            // transmitDelay
            // 
            this.transmitDelay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.transmitDelay.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.transmitDelay.Location = new System.Drawing.Point(164, 149);
            this.transmitDelay.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.transmitDelay.Name = "transmitDelay";
            this.transmitDelay.Size = new System.Drawing.Size(138, 20);
            this.transmitDelay.TabIndex = 6;
            this.transmitDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.kryptonLabel6.Location = new System.Drawing.Point(332, 149);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(34, 20);
            this.kryptonLabel6.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel6.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel6.StateCommon.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.kryptonLabel6.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonLabel6.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.kryptonLabel6.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel6.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel6.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.kryptonLabel6.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel6.TabIndex = 1;
            this.kryptonLabel6.Values.Text = "(ms)";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.statusLabel);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel2.Location = new System.Drawing.Point(0, 251);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.Size = new System.Drawing.Size(400, 27);
            this.kryptonPanel2.TabIndex = 4;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 4);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(10, 20);
            this.statusLabel.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.statusLabel.StateCommon.Image.Transparency = -1F;
            this.statusLabel.StateDisabled.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.statusLabel.StateDisabled.Image.Transparency = -1F;
            this.statusLabel.StateNormal.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.statusLabel.StateNormal.Image.Transparency = -1F;
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Values.Text = "  ";
            // 
            // addButton
            // 
            this.addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.addButton.Location = new System.Drawing.Point(289, 200);
            this.addButton.Name = "addButton";
            this.addButton.OverrideDefault.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.addButton.OverrideFocus.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.addButton.Size = new System.Drawing.Size(91, 34);
            this.addButton.StateCommon.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.StateCommon.Content.Image.Transparency = -1F;
            this.addButton.StateDisabled.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.StateDisabled.Content.Image.Transparency = -1F;
            this.addButton.StateNormal.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.StateNormal.Content.Image.Transparency = -1F;
            this.addButton.StatePressed.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.StatePressed.Content.Image.Transparency = -1F;
            this.addButton.StateTracking.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.addButton.StateTracking.Content.Image.Transparency = -1F;
            this.addButton.TabIndex = 8;
            this.addButton.Values.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // testButton
            // 
            this.testButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.testButton.Location = new System.Drawing.Point(22, 200);
            this.testButton.Name = "testButton";
            this.testButton.OverrideDefault.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.testButton.OverrideFocus.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.testButton.Size = new System.Drawing.Size(91, 34);
            this.testButton.StateCommon.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.StateCommon.Content.Image.Transparency = -1F;
            this.testButton.StateDisabled.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.StateDisabled.Content.Image.Transparency = -1F;
            this.testButton.StateNormal.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.StateNormal.Content.Image.Transparency = -1F;
            this.testButton.StatePressed.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.StatePressed.Content.Image.Transparency = -1F;
            this.testButton.StateTracking.Content.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.testButton.StateTracking.Content.Image.Transparency = -1F;
            this.testButton.TabIndex = 7;
            this.testButton.Values.Text = "Test";
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // AddGatewayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 278);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddGatewayForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add IP Gateway";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.transmitDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
