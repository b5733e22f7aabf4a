using System;
using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;

namespace SelvoRix.Config_Wizard.GUI
{
    public class CustomButtonImage
    {
        /// <summary>
        /// LISTEN_ONLY and EMPTY give a null image, so the button shows text only. Every icon is
        /// requested with the same size argument.
        /// </summary>
        public static Image GetImage(WizardControlFunction buttonFunction)
        {
            switch (buttonFunction)
            {
                case  WizardControlFunction.PTT:
                    return CommonImages.GetImage(CommonImageEnum.PTT, 30);
                case WizardControlFunction.DEFAULT_CALL:
                    return CommonImages.GetImage(CommonImageEnum.Dispatch, 30);
                case WizardControlFunction.GLOBAL_MONITOR:
                    return CommonImages.GetImage(CommonImageEnum.GlobalMonitor, 30);
                case WizardControlFunction.ALARM:
                    return CommonImages.GetImage(CommonImageEnum.AlarmOn, 30);
                case WizardControlFunction.EMERGENCY:
                    return CommonImages.GetImage(CommonImageEnum.Radio, 30);
                case WizardControlFunction.PRIVATE_CALL:
                    return CommonImages.GetImage(CommonImageEnum.PhoneCall, 30);
                case WizardControlFunction.LISTEN_ONLY:
                    return null;
                case WizardControlFunction.EMPTY:
                    return null;
                case WizardControlFunction.REMOTE_AMBIENT_LISTEN:
                    return CommonImages.GetImage(CommonImageEnum.Speaker, 30);
                default:
                    // Any function without a case lands here. This throws out of the constructors
                    // of both ribbon button classes.
                    throw new Exception("Image for customButton not defined: " + buttonFunction.ToString());
            }   
        }
    }
}
