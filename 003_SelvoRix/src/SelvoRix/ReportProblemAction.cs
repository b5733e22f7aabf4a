/*
 * Logs a problem report as two error entries when the control is released. The text comes either
 * from a dialog the user fills in or from fixed text in the settings. There is nothing to check,
 * so validation always passes and Validate does nothing.
 */
using System;
using FileLogLib;

namespace SelvoRix
{    
    public class ReportProblemAction : ActionActivator
    {    
        private WizardReportProblemOptionsSettings settings = new WizardReportProblemOptionsSettings();
        
        /// <summary>
        /// With no settings given, the action asks the user for free-form text.
        /// </summary>
        public ReportProblemAction()
        {
            settings.ReportProblemFunction = WizardReportProblemFunctionEnum.FreeFormText;
        }

        public ReportProblemAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.ReportProblemSettings == null)
                throw new ArgumentNullException("settings");

            // The passed settings replace the default object created at the field.
            this.settings = settings.ReportProblemSettings;
        }
        
        public override bool IsValidNoExceptions()
        {
            return true;
        }

        public override void Validate()
        {
           return;
        }

        public override bool ImplementsMouseDown
        {
            get { return false; }
        }

        public override bool ImplementsMouseUp
        {
            get { return true; }
        }

        public override void MouseDown(PTTSource pttSource)
        {
            return;
        }

        public override void MouseUp()
        {
            if (settings.ReportProblemFunction == WizardReportProblemFunctionEnum.FreeFormText)
            {
                SendTextForm form = new SendTextForm();
                form.Text = "Report a problem";
                form.TextLabel = "Details:";
                form.TextMessage = "";

                // Cancelling the dialog logs nothing; on OK the entered text is logged and the
                // method returns without showing a confirmation box.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FileLog.Error("A problem was reported by the customer.");
                    FileLog.Error("Problem details: " + form.TextMessage);

                    return;
                }
            }
            else if (settings.ReportProblemFunction == WizardReportProblemFunctionEnum.StaticText)
            {
                FileLog.Error("A problem was reported by the customer.");
                FileLog.Error("Problem details: " + settings.StaticText);
                // Only the static-text branch shows a success box; any other ReportProblemFunction
                // value does nothing at all.
                System.Windows.Forms.MessageBox.Show("Success", "Report Problem", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        public override void Cancel()
        {
            return;
        }

    }
}
