using System.Drawing;

namespace SelvoRix.Config_Wizard
{
    /// <summary>
    /// Tells the wizard whether the page is complete, so that it may go on.
    /// </summary>
    public delegate void OnWizardFormChangeDel(bool success);

    public enum WizardLayoutMode
    {
        Centered,
        DockFull
    }

    /// <summary>
    /// A page of the action wizard. ValidateWizardControl raises OnWizardFormChange with whether the
    /// page is complete; GetNextWizardControls names the pages that follow it, if any.
    /// </summary>
    public interface IWizardUserControl
    {
        event OnWizardFormChangeDel OnWizardFormChange;
        string GetWizardTitleText();
        Image GetWizardTitleIcon();
        WizardLayoutMode GetWizardLayoutMode();
        IWizardUserControl[] GetNextWizardControls();
        void ValidateWizardControl();
    }
}
