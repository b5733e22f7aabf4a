/*
 * Shows a message panel whose text is cleared when the license is good; it edits no settings, so
 * both interface methods do nothing.
 */
using System;
using System.Windows.Forms;
using Shared;

namespace SettingsEditor
{
	public partial class TelemetryLicensePanel : UserControl, ISettingsControl<Object>
	{
		public TelemetryLicensePanel()
		{
			InitializeComponent();
		}

		public TelemetryLicensePanel(bool goodLicense)
			: this()
		{
			if (goodLicense)
			{
				this.kryptonLabel1.Text = "";
			}
			// Fixes the current size as the minimum.
			MinimumSize = Size;
		}

		public void SettingsToForm(object settingsObject)
		{
		}

		public void FormToSettings(object settingsObject)
		{
		}
	}
}
