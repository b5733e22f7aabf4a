/*
 * Maps each wizard control function to its ribbon button icon. Every icon comes from CommonImages,
 * and both ribbon controls call GetImage when they set a button's picture.
 */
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
        /// None gives a null image, so the button shows text only. Every icon is requested with the
        /// same size argument.
        /// </summary>
        public static Image GetImage(WizardControlFunction buttonFunction)
        {
            // Each mapped function returns at once. There is no fallthrough, so the order of the
            // cases does not matter.
            switch (buttonFunction)
            {
                case WizardControlFunction.AudioCall:
                    return CommonImages.GetImage(CommonImageEnum.TransmitAudioCall, 30);
                case WizardControlFunction.TextMessage:
                    return CommonImages.GetImage(CommonImageEnum.SendTextMessage, 30);
                case WizardControlFunction.SendEmergency:
                    return CommonImages.GetImage(CommonImageEnum.TransmitEmergency, 30);
                case WizardControlFunction.Telemetry:
                    return CommonImages.GetImage(CommonImageEnum.Telemetry, 30);
                case WizardControlFunction.PButton:
                    return CommonImages.GetImage(CommonImageEnum.PButton, 30);
                case WizardControlFunction.RadioCheck:
                    return CommonImages.GetImage(CommonImageEnum.CallAlert, 30);
                case WizardControlFunction.GpsUpdate:
                    return CommonImages.GetImage(CommonImageEnum.GPSLocate, 30);
                case WizardControlFunction.ReportProblem:
                    return CommonImages.GetImage(CommonImageEnum.SystemWarning, 30);
                // A null image here is what clears the icon on a group button that has no selected
                // action.
                case WizardControlFunction.None:
                    return null;
                default:
                    // Any enum value without a case lands here. Adding a new function without a
                    // mapping makes building a button for it throw, with the value's name in the
                    // message.
                    throw new Exception("Image for customButton not defined: " + buttonFunction.ToString());
            }   
        }
    }
}
