/*
 * Edits a ProxySettings object: a choice among the ProxyMode names, plus address, user and
 * password boxes. SettingsToForm copies the values in and FormToSettings copies them back, with
 * the mode matched by name both ways.
 */
using System;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Internet Proxy page: no proxy, the system's, or one given here.
    /// </summary>
    public class ProxySettingsControl : SettingsPage, ISettingsControl<ProxySettings>
    {
        private readonly KryptonComboBox mode;
        private readonly KryptonTextBox address, user, password;

        public ProxySettingsControl()
        {
            mode = AddChoice("Proxy", Enum.GetNames(typeof(ProxyMode)));
            address = AddText("Address");
            user = AddText("User name");
            // The true argument makes the box show the system password character instead of the
            // typed text.
            password = AddText("Password", true);
            // The three boxes can be edited only while the chosen name is Custom. Because this
            // runs on SelectedIndexChanged, setting SelectedItem in SettingsToForm updates them
            // too. Their texts are still saved in every mode.
            mode.SelectedIndexChanged += (s, e) => address.Enabled = user.Enabled = password.Enabled = (string)mode.SelectedItem == ProxyMode.Custom.ToString();
        }

        public void SettingsToForm(ProxySettings settings)
        {
            mode.SelectedItem = settings.ProxyMode.ToString();
            address.Text = settings.CustomProxyAddress;
            user.Text = settings.CustomProxyUser;
            password.Text = settings.CustomProxyPass;
        }

        public void FormToSettings(ProxySettings settings)
        {
            settings.ProxyMode = (ProxyMode)Enum.Parse(typeof(ProxyMode), (string)mode.SelectedItem);
            settings.CustomProxyAddress = address.Text;
            settings.CustomProxyUser = user.Text;
            settings.CustomProxyPass = password.Text;
        }
    }
}
