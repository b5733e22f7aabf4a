/*
 * Edits a WizardReportProblemOptionsSettings object through two radio buttons and a text box. The
 * settings constructor copies the settings into the controls. After that, every change to either
 * option or to the text runs UpdateChanges, which writes the controls back into the same settings
 * object and raises OnWizardFormChange.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SelvoRix.Config_Wizard
{
	public partial class WizardReportProblemOptions : UserControl, IWizardUserControl
	{
		WizardReportProblemOptionsSettings settings = new WizardReportProblemOptionsSettings();
		public event OnWizardFormChangeDel OnWizardFormChange;

		public WizardReportProblemOptions()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The controls are filled from the settings before the handlers are attached, so setting
		/// them here does not run UpdateChanges or raise the event.
		/// </summary>
		public WizardReportProblemOptions(WizardReportProblemOptionsSettings settings) : this()
		{
			this.settings = settings;

			if (settings.ReportProblemFunction == WizardReportProblemFunctionEnum.FreeFormText)
			{
				freeformTextOption.Checked = true;
				staticText.Enabled = false;
			}
			else
			{
				StaticTextOption.Checked = true;
				staticText.Enabled = true;
			}
			staticText.Text = settings.StaticText;

			freeformTextOption.CheckedChanged += control_Changed;
			StaticTextOption.CheckedChanged += control_Changed;
			staticText.TextChanged += control_Changed;
		}
		void control_Changed(object sender, EventArgs e)
		{
			UpdateChanges();
		}


		public string GetWizardTitleText()
		{
			return "Report Problem Settings";
		}
		public Image GetWizardTitleIcon()
		{
			return CommonImages.GetImage(CommonImageEnum.Warning, 40);
		}
		public WizardLayoutMode GetWizardLayoutMode()
		{
			return WizardLayoutMode.Centered;
		}

		public IWizardUserControl[] GetNextWizardControls()
		{
			return null;
		}

		public void ValidateWizardControl()
		{
			UpdateChanges();
		}

		void UpdateChanges()
		{
			staticText.Enabled = StaticTextOption.Checked;
			// If neither option is checked, the function becomes None; the text box contents are
			// saved whichever option is chosen.
			if (freeformTextOption.Checked)
			{
				settings.ReportProblemFunction = WizardReportProblemFunctionEnum.FreeFormText;
			}
			else if (StaticTextOption.Checked)
			{
				settings.ReportProblemFunction = WizardReportProblemFunctionEnum.StaticText;
			}
			else
			{
				settings.ReportProblemFunction = WizardReportProblemFunctionEnum.None;
			}

			settings.StaticText = staticText.Text;

			// This page reports the form as valid on every change, including when the text is
			// empty.
			bool success = true;

			if (OnWizardFormChange != null)
			{
				OnWizardFormChange(success);
			}
		}
	}
}
