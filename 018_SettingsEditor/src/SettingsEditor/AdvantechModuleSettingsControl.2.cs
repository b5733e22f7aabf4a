/*
 * A Windows Forms control edits the connection and module settings of an Advantech ADAM telemetry
 * device: the address and port, the polling interval and the module type. SettingsToForm copies
 * the given settings into a private working object and fills the controls from it. FormToSettings
 * writes the control values back into that object and copies it into the caller's object. As the
 * user edits, the text box handler and the module-type combo keep the working object and the
 * pin-count labels in step. Connection checks either open a device with two-second timeouts or
 * send a one-second ping, and report the result in message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Advantech.Adam;
using ComponentFactory.Krypton.Toolkit;
using Shared;
using TelemetryBackendAdvantech;
using SelvoRix;

namespace SettingsEditor
{
    /// <summary>
    /// Implements ISettingsControl for TelemetryDeviceSettings. The host must call SettingsToForm
    /// before any handler that reads the working settings runs, because that field stays null until
    /// then.
    /// </summary>
    public class AdvantechModuleSettingsControl : UserControl, ISettingsControl<TelemetryDeviceSettings>
    {
        /// <summary>
        /// Pin counts for the selected module type. refreshModuleInfo rebuilds it on every
        /// selection change and is the only place that reads it.
        /// </summary>
        private AdamInfo moduleInfo;
        /// <summary>
        /// Working settings that every handler reads and writes. Only copySettingsToForm assigns
        /// it.
        /// </summary>
        private TelemetryDeviceSettings settings;

        public AdvantechModuleSettingsControl()
        {
            // The controls must exist before the combo is filled below.
            InitializeComponent();

            // Add module types to ComboBox
            cmbModuleType.Items.AddRange(GetSupportedModuleTypes());
            // Needs GetSupportedModuleTypes to return at least one entry, because index 0 on an
            // empty list throws. Moving from no selection to index 0 raises SelectedIndexChanged,
            // so the pin labels are first filled here.
            cmbModuleType.SelectedIndex = 0;

            // Ensure error message gets displayed
            checkForErrors();
        }

        /// <summary>
        /// Rebuilds the pin counts from the combo's current type, then restyles and rewrites the
        /// four count labels. A count above zero gets the enlarged bold style from setFont.
        /// </summary>
        private void refreshModuleInfo()
        {
            moduleInfo = new AdamInfo(getSelectedModuleType());

            // Change label fonts based on availability
            setFont(moduleInfo.AnalogInTotal > 0, lblAnalogInput);
            setFont(moduleInfo.AnalogOutTotal > 0, lblAnalogOutput);
            setFont(moduleInfo.DigitalInTotal > 0, lblDigitalInput);
            setFont(moduleInfo.DigitalOutTotal > 0, lblDigitalOutput);

            // Update module pin status labels
            lblAnalogInput.Text = moduleInfo.AnalogInTotal.ToString() ?? "";
            lblAnalogOutput.Text = moduleInfo.AnalogOutTotal.ToString() ?? "";
            lblDigitalInput.Text = moduleInfo.DigitalInTotal.ToString() ?? "";
            lblDigitalOutput.Text = moduleInfo.DigitalOutTotal.ToString() ?? "";
        }

        /// <summary>
        /// A true flag gives bold text at 1.5 times the label's font size, and a false flag gives
        /// regular text at the same size; for example, a 9 pt label becomes 13.5 pt bold. The hint
        /// is reset to Inherit, which replaces the AntiAlias hint set in the designer.
        /// </summary>
        private void setFont(bool bold, KryptonLabel label)
        {
            FontStyle style = bold ? FontStyle.Bold : FontStyle.Regular;
            float size = bold ? 1.5f : 1f;
            label.StateNormal.ShortText.Hint = ComponentFactory.Krypton.Toolkit.PaletteTextHint.Inherit;
            label.StateNormal.ShortText.Font = new Font(label.Font.FontFamily, label.Font.Size * size, style);
        }

        /// <summary>
        /// Returns null for empty text or for text the parser rejects. 502 is passed to the parser
        /// as the port argument, and loadSettings leaves the port out of the text exactly when it
        /// is 502. Every check here that needs the typed endpoint goes through this method.
        /// </summary>
        private IPEndPoint parseEndpointGUI()
        {
            string endpointString = txtIPAddress.Text;

            IPEndPoint endpoint = null;
            if (!string.IsNullOrEmpty(endpointString))
            {
                IPEndPointParser.TryParse(endpointString, 502, out endpoint);
            }

            return endpoint;
        }

        /// <summary>
        /// Returns true and shows lblError when the text does not parse, and returns false and
        /// hides it otherwise. The constructor calls it while the text box is still empty, so the
        /// error shows until a valid address is entered.
        /// </summary>
        private bool checkForErrors()
        {
            if (parseEndpointGUI() == null)
            {
                lblError.Visible = true;
                lblError.Text = "Invalid IP address.";
                return true;
            }

            lblError.Visible = false;
            return false;
        }

        /// <summary>
        /// Assumes a selection exists. The constructor's index 0 and the DropDownList style keep
        /// one in place, and index -1 would fail here.
        /// </summary>
        public Adam6000Type getSelectedModuleType()
        {
            int index = cmbModuleType.SelectedIndex;
            AdvantechModuleTypeWrapper wrapper = cmbModuleType.Items[index] as AdvantechModuleTypeWrapper;
            return wrapper.moduleType;
        }

        /// <summary>
        /// Keeps only the entries of AdvantechUtil.SupportedModuleTypes that are not None and whose
        /// AdamInfo reports digital pins. One AdamInfo is reused by reassigning AdamType for each
        /// entry. The result keeps the source order, so index 0 is the first type that passes.
        /// </summary>
        private AdvantechModuleTypeWrapper[] GetSupportedModuleTypes()
        {
            Adam6000Type[] supportedModuleTypes = AdvantechUtil.SupportedModuleTypes;
            List<AdvantechModuleTypeWrapper> moduleTypesList = new List<AdvantechModuleTypeWrapper>();
            AdamInfo adamInfo = new AdamInfo();

            for (int i = 0; i < supportedModuleTypes.Length; ++i)
            {
                if (supportedModuleTypes[i] != Adam6000Type.None)
                {
                    adamInfo.AdamType = supportedModuleTypes[i];
                    if (adamInfo.HasDigitalPins)
                    {
                        moduleTypesList.Add(new AdvantechModuleTypeWrapper(supportedModuleTypes[i]));
                    }
                }
            }
            return moduleTypesList.ToArray();
        }

        /// <summary>
        /// The stored address is parsed here first because connectAndGetModel calls IPAddress.Parse
        /// without a catch. A null or malformed address shows a warning, and no connection is
        /// tried.
        /// </summary>
        private void btnDetectModuleType_Click(object sender, EventArgs e)
        {
            bool isAddressParsed = false;
            try
            {
                IPAddress.Parse(settings.IPAddress);
                isAddressParsed = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid IP address.", "Invalid IP", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (isAddressParsed)
            {
                verifyModelType();
            }
        }

        /// <summary>
        /// Builds network settings from the stored address and port with four two-second timeouts,
        /// opens a device and returns its AdamType. None is returned when no device object was
        /// created, and callers read None as a failed connection.
        /// </summary>
        private Adam6000Type connectAndGetModel()
        {
            AdvantechTelemetryDevice device = null;

            NetworkSettings ns = new NetworkSettings(IPAddress.Parse(settings.IPAddress), settings.Port,
                TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2));

            try
            {
                device = new AdvantechTelemetryDevice(ns);
                device.Open();
            }
            catch
            {
            }

            if (device != null)
            {
                device.Dispose();
                return device.AdamType;
            }

            return Adam6000Type.None;
        }

        /// <summary>
        /// A reported type other than the selected one moves the combo to it through
        /// selectModuleType, which also refreshes the pin labels. A reported type that
        /// GetSupportedModuleTypes filtered out leaves the selection unchanged.
        /// </summary>
        private void verifyModelType()
        {
            Adam6000Type type = connectAndGetModel();
            if (type == Adam6000Type.None)
            {
                KryptonMessageBox.Show("Failed to connect to device.", "Connection Failure");
                return;
            }

            if (getSelectedModuleType() != type)
            {
                KryptonMessageBox.Show("Device model changed to " + type.ToString(), "Model Changed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                selectModuleType(type);
            }
            else
            {
                KryptonMessageBox.Show("Module type is correct.", "Model Verified", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Selects the first entry with the given type. If no entry matches, SelectedIndex is left
        /// unchanged.
        /// </summary>
        private void selectModuleType(Adam6000Type type)
        {
            for (int i = 0; i < cmbModuleType.Items.Count; ++i)
            {
                AdvantechModuleTypeWrapper wrapper = cmbModuleType.Items[i] as AdvantechModuleTypeWrapper;
                if (wrapper.moduleType == type)
                {
                    cmbModuleType.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Reports success whenever connectAndGetModel returns any type other than None.
        /// </summary>
        private void testDevice()
        {
            if (connectAndGetModel() != Adam6000Type.None)
            {
                KryptonMessageBox.Show("Device is available.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                KryptonMessageBox.Show("Failed to communicate with device.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            testDevice();
        }

        /// <summary>
        /// Fires for user choices and for programmatic changes from loadSettings and
        /// selectModuleType alike.
        /// </summary>
        private void cmbModuleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshModuleInfo();
        }

        /// <summary>
        /// Runs on every edit, including the text set by loadSettings. Address and port go into the
        /// working settings only when the text parses, so invalid text keeps the last valid
        /// endpoint stored.
        /// </summary>
        private void txtIPAddress_TextChanged(object sender, EventArgs e)
        {
            if (!checkForErrors())
            {
                IPEndPoint endpoint = parseEndpointGUI();
                if (endpoint != null)
                {
                    settings.IPAddress = endpoint.Address.ToString();
                    settings.Port = endpoint.Port;
                }
            }
        }

        /// <summary>
        /// Fills the controls from the working settings. Setting the text raises TextChanged, which
        /// parses the text and writes the endpoint back into the same settings. For example,
        /// address A with port 503 gives the text A:503, and with port 502 just A.
        /// </summary>
        public void loadSettings()
        {
            string endpointText = settings.IPAddress;
            if (settings.Port != 502)
            {
                endpointText += ":" + settings.Port;
            }
            txtIPAddress.Text = endpointText;

            // Throws if the stored interval lies outside the control's Minimum and Maximum.
            spnPollFrequency.Value = (decimal)settings.PollingFrequencySecs;

            // A string that maps to None falls back to the first entry. A known type that is
            // missing from the list leaves the current selection.
            Adam6000Type type = AdvantechUtil.getModuleTypeFrom(settings.AdamType);
            if (type != Adam6000Type.None)
            {
                for (int i = 0; i < cmbModuleType.Items.Count; ++i)
                {
                    AdvantechModuleTypeWrapper wrapper = cmbModuleType.Items[i] as AdvantechModuleTypeWrapper;
                    if (wrapper.moduleType == type)
                    {
                        cmbModuleType.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                cmbModuleType.SelectedIndex = 0;
            }

            // Called explicitly because setting SelectedIndex to its current value raises no
            // SelectedIndexChanged.
            refreshModuleInfo();
        }

        /// <summary>
        /// Edits go to the object returned by copy(), and the caller's object is written only in
        /// FormToSettings through copyInto. The field is set before loadSettings because
        /// loadSettings' text change writes into it.
        /// </summary>
        private void copySettingsToForm(TelemetryDeviceSettings settings)
        {
            this.settings = settings.copy();

            loadSettings();
        }

        /// <summary>
        /// The module type is stored as its enum name, the form that loadSettings hands back to
        /// getModuleTypeFrom. Unparsable address text leaves the stored address and port as they
        /// were.
        /// </summary>
        private void updateSettingsWithGUI()
        {
            // Change only settings that are controlled from the GUI.
            settings.AdamType = getSelectedModuleType().ToString() ?? "";

            IPEndPoint endpoint = parseEndpointGUI();
            if (endpoint != null)
            {
                settings.IPAddress = endpoint.Address?.ToString() ?? "";
                settings.Port = endpoint.Port;
            }

            settings.PollingFrequencySecs = (double)spnPollFrequency.Value;
        }

        public void SettingsToForm(TelemetryDeviceSettings settingsObject)
        {
            copySettingsToForm(settingsObject);
        }

        /// <summary>
        /// The GUI values are written first so that copyInto carries the latest edits.
        /// </summary>
        public void FormToSettings(TelemetryDeviceSettings settingsObject)
        {
            updateSettingsWithGUI();
            settings.copyInto(settingsObject);
        }

        private void btnPing_Click(object sender, EventArgs e)
        {
            performPing();
        }

        /// <summary>
        /// Only the address is pinged, and any port in the text is ignored. Send waits up to 1000
        /// ms, the one second named in the no-reply message.
        /// </summary>
        private void performPing()
        {
            Ping pingObject = new Ping();
            IPEndPoint endpoint = parseEndpointGUI();

            if (endpoint == null)
            {
                KryptonMessageBox.Show("Invalid IP address was entered.", "Invalid IP", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            PingReply pingReply = pingObject.Send(endpoint.Address, 1000);
            if (pingReply.Status == IPStatus.Success)
            {
                KryptonMessageBox.Show("Pinged " + endpoint.Address?.ToString() + " successfully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                KryptonMessageBox.Show("Did not receive reply in 1 second.", "No Reply", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtIPAddress = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.spnPollFrequency = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbModuleType = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblAnalogInput = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblAnalogOutput = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblDigitalOutput = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblDigitalInput = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblError = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnPing = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.cmbModuleType)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(3, 5);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(71, 20);
            this.kryptonLabel1.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel1.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel1.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel1.TabIndex = 1;
            this.kryptonLabel1.Values.Text = "IP Address:";
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.CueBannerText = "";
            this.txtIPAddress.Location = new System.Drawing.Point(128, 3);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(138, 25);
            this.txtIPAddress.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.txtIPAddress.StateCommon.Border.Rounding = 3;
            this.txtIPAddress.TabIndex = 0;
            this.txtIPAddress.TextChanged += new System.EventHandler(this.txtIPAddress_TextChanged);
            // 
            // spnPollFrequency
            // 
            this.spnPollFrequency.DecimalPlaces = 1;
            this.spnPollFrequency.Location = new System.Drawing.Point(128, 62);
            this.spnPollFrequency.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spnPollFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spnPollFrequency.Name = "spnPollFrequency";
            this.spnPollFrequency.Size = new System.Drawing.Size(138, 24);
            this.spnPollFrequency.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnPollFrequency.StateCommon.Border.Rounding = 3;
            this.spnPollFrequency.TabIndex = 3;
            this.spnPollFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnPollFrequency.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(3, 66);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(121, 20);
            this.kryptonLabel2.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel2.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel2.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Poll Frequency (sec):";
            // 
            // cmbModuleType
            // 
            this.cmbModuleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModuleType.DropDownWidth = 136;
            this.cmbModuleType.Location = new System.Drawing.Point(128, 31);
            this.cmbModuleType.Name = "cmbModuleType";
            this.cmbModuleType.Size = new System.Drawing.Size(138, 23);
            this.cmbModuleType.StateCommon.ComboBox.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.cmbModuleType.StateCommon.ComboBox.Border.Rounding = 3;
            this.cmbModuleType.StateCommon.Item.Content.Image.Transparency = ((short)(-1));
            this.cmbModuleType.StateDisabled.Item.Content.Image.Transparency = ((short)(-1));
            this.cmbModuleType.StateNormal.Item.Content.Image.Transparency = ((short)(-1));
            this.cmbModuleType.StateTracking.Item.Content.Image.Transparency = ((short)(-1));
            this.cmbModuleType.TabIndex = 1;
            this.cmbModuleType.SelectedIndexChanged += new System.EventHandler(this.cmbModuleType_SelectedIndexChanged);
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(3, 34);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(85, 20);
            this.kryptonLabel3.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel3.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel3.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel3.TabIndex = 1;
            this.kryptonLabel3.Values.Text = "Module Type:";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new System.Drawing.Point(3, 69);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(110, 24);
            this.kryptonLabel4.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel4.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 5, -1, -1);
            this.kryptonLabel4.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel4.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel4.TabIndex = 5;
            this.kryptonLabel4.Values.Text = "Analog Input Pins:";
            this.kryptonLabel4.Visible = false;
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Location = new System.Drawing.Point(3, 102);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(120, 24);
            this.kryptonLabel5.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel5.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 5, -1, -1);
            this.kryptonLabel5.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel5.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel5.TabIndex = 5;
            this.kryptonLabel5.Values.Text = "Analog Output Pins:";
            this.kryptonLabel5.Visible = false;
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.Location = new System.Drawing.Point(3, 3);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(116, 24);
            this.kryptonLabel6.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel6.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 5, -1, -1);
            this.kryptonLabel6.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel6.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel6.TabIndex = 5;
            this.kryptonLabel6.Values.Text = "Digital Output Pins:";
            // 
            // kryptonLabel7
            // 
            this.kryptonLabel7.Location = new System.Drawing.Point(3, 36);
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Size = new System.Drawing.Size(106, 24);
            this.kryptonLabel7.StateCommon.Image.Transparency = ((short)(-1));
            this.kryptonLabel7.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 5, -1, -1);
            this.kryptonLabel7.StateDisabled.Image.Transparency = ((short)(-1));
            this.kryptonLabel7.StateNormal.Image.Transparency = ((short)(-1));
            this.kryptonLabel7.TabIndex = 5;
            this.kryptonLabel7.Values.Text = "Digital Input Pins:";
            // 
            // lblAnalogInput
            // 
            this.lblAnalogInput.Location = new System.Drawing.Point(134, 69);
            this.lblAnalogInput.Name = "lblAnalogInput";
            this.lblAnalogInput.Size = new System.Drawing.Size(61, 22);
            this.lblAnalogInput.StateCommon.Image.Transparency = ((short)(-1));
            this.lblAnalogInput.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 3, -1, -1);
            this.lblAnalogInput.StateDisabled.Image.Transparency = ((short)(-1));
            this.lblAnalogInput.StateNormal.Image.Transparency = ((short)(-1));
            this.lblAnalogInput.StateNormal.ShortText.Hint = ComponentFactory.Krypton.Toolkit.PaletteTextHint.AntiAlias;
            this.lblAnalogInput.TabIndex = 5;
            this.lblAnalogInput.Values.Text = "unknown";
            this.lblAnalogInput.Visible = false;
            // 
            // lblAnalogOutput
            // 
            this.lblAnalogOutput.Location = new System.Drawing.Point(134, 102);
            this.lblAnalogOutput.Name = "lblAnalogOutput";
            this.lblAnalogOutput.Size = new System.Drawing.Size(61, 22);
            this.lblAnalogOutput.StateCommon.Image.Transparency = ((short)(-1));
            this.lblAnalogOutput.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 3, -1, -1);
            this.lblAnalogOutput.StateDisabled.Image.Transparency = ((short)(-1));
            this.lblAnalogOutput.StateNormal.Image.Transparency = ((short)(-1));
            this.lblAnalogOutput.StateNormal.ShortText.Hint = ComponentFactory.Krypton.Toolkit.PaletteTextHint.AntiAlias;
            this.lblAnalogOutput.TabIndex = 5;
            this.lblAnalogOutput.Values.Text = "unknown";
            this.lblAnalogOutput.Visible = false;
            // 
            // lblDigitalOutput
            // 
            this.lblDigitalOutput.Location = new System.Drawing.Point(134, 3);
            this.lblDigitalOutput.Name = "lblDigitalOutput";
            this.lblDigitalOutput.Size = new System.Drawing.Size(61, 22);
            this.lblDigitalOutput.StateCommon.Image.Transparency = ((short)(-1));
            this.lblDigitalOutput.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 3, -1, -1);
            this.lblDigitalOutput.StateDisabled.Image.Transparency = ((short)(-1));
            this.lblDigitalOutput.StateNormal.Image.Transparency = ((short)(-1));
            this.lblDigitalOutput.StateNormal.ShortText.Hint = ComponentFactory.Krypton.Toolkit.PaletteTextHint.AntiAlias;
            this.lblDigitalOutput.TabIndex = 5;
            this.lblDigitalOutput.Values.Text = "unknown";
            // 
            // lblDigitalInput
            // 
            this.lblDigitalInput.Location = new System.Drawing.Point(134, 36);
            this.lblDigitalInput.Name = "lblDigitalInput";
            this.lblDigitalInput.Size = new System.Drawing.Size(61, 22);
            this.lblDigitalInput.StateCommon.Image.Transparency = ((short)(-1));
            this.lblDigitalInput.StateCommon.Padding = new System.Windows.Forms.Padding(-1, 3, -1, -1);
            this.lblDigitalInput.StateDisabled.Image.Transparency = ((short)(-1));
            this.lblDigitalInput.StateNormal.Image.Transparency = ((short)(-1));
            this.lblDigitalInput.StateNormal.ShortText.Hint = ComponentFactory.Krypton.Toolkit.PaletteTextHint.AntiAlias;
            this.lblDigitalInput.TabIndex = 5;
            this.lblDigitalInput.Values.Text = "unknown";
            // 
            // lblError
            // 
            this.lblError.Location = new System.Drawing.Point(272, 5);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(75, 20);
            this.lblError.StateCommon.Image.Transparency = ((short)(-1));
            this.lblError.StateDisabled.Image.Transparency = ((short)(-1));
            this.lblError.StateNormal.Image.Transparency = ((short)(-1));
            this.lblError.TabIndex = 5;
            this.lblError.Values.Image = global::SettingsEditor.Properties.Resources.small_x;
            this.lblError.Values.Text = "[ERROR]";
            this.lblError.Visible = false;
            // 
            // btnPing
            // 
            this.btnPing.Location = new System.Drawing.Point(3, 92);
            this.btnPing.Name = "btnPing";
            this.btnPing.OverrideDefault.Content.Image.Transparency = ((short)(-1));
            this.btnPing.OverrideFocus.Content.Image.Transparency = ((short)(-1));
            this.btnPing.Size = new System.Drawing.Size(263, 25);
            this.btnPing.StateCommon.Content.Image.Transparency = ((short)(-1));
            this.btnPing.StateDisabled.Content.Image.Transparency = ((short)(-1));
            this.btnPing.StateNormal.Content.Image.Transparency = ((short)(-1));
            this.btnPing.StatePressed.Content.Image.Transparency = ((short)(-1));
            this.btnPing.StateTracking.Content.Image.Transparency = ((short)(-1));
            this.btnPing.TabIndex = 5;
            this.toolTip.SetToolTip(this.btnPing, "Ping module IP");
            this.btnPing.Values.Text = "Ping Module";
            this.btnPing.Click += new System.EventHandler(this.btnPing_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.5F));
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAnalogOutput, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblDigitalInput, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblAnalogInput, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel7, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDigitalOutput, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel5, 0, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 123);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 132);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // AdvantechModuleSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.cmbModuleType);
            this.Controls.Add(this.btnPing);
            this.Controls.Add(this.spnPollFrequency);
            this.Controls.Add(this.kryptonLabel3);
            this.Controls.Add(this.kryptonLabel2);
            this.Controls.Add(this.kryptonLabel1);
            this.Controls.Add(this.txtIPAddress);
            this.Name = "AdvantechModuleSettingsControl";
            this.Size = new System.Drawing.Size(484, 303);
            ((System.ComponentModel.ISupportInitialize)(this.cmbModuleType)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Holds designer components such as the tooltip, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtIPAddress;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnPollFrequency;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbModuleType;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblAnalogInput;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblAnalogOutput;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblDigitalOutput;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblDigitalInput;
        /// <summary>
        /// checkForErrors shows this label while the address text does not parse.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblError;
        private ToolTip toolTip;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnPing;
        private TableLayoutPanel tableLayoutPanel1;
    }

    /// <summary>
    /// Combo item that holds one module type. ToString supplies the shown text as the enum name,
    /// and the list searches compare moduleType.
    /// </summary>
    internal class AdvantechModuleTypeWrapper
    {
        public Adam6000Type moduleType;

        public AdvantechModuleTypeWrapper(Adam6000Type type)
        {
            this.moduleType = type;
        }

        public override string ToString()
        {
            return moduleType.ToString() ?? "";
        }
    }
}
