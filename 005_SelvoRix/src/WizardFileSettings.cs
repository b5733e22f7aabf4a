/*
 * Enums behind wizard setup: text and problem-report modes, the function a wizard control
 * performs, and how gateways and users are chosen. In each enum, None is the first member and so
 * the zero default.
 */
using System.Xml.Serialization;

namespace SelvoRix
{
    /**********************************************************************************************************/
    /* WizardTextFunction */

    public enum WizardTextFunctionEnum
    {
        /// <summary>
        /// Has the same members as WizardReportProblemFunctionEnum, but the two are separate types,
        /// so a value needs a cast to pass from one to the other.
        /// </summary>
        None,
        StaticText,
        FreeFormText
    }

    /**********************************************************************************************************/
    /* WizardReportProblemFunction */

    public enum WizardReportProblemFunctionEnum
    {
        None,
        StaticText,
        FreeFormText
    }

    /**********************************************************************************************************/
    /* WizardControlFunction */

    public enum WizardControlFunction
    {
        None,
        AudioCall,
        TextMessage,
        SendEmergency,
        Telemetry,
        PButton,
        RadioCheck,
        GpsUpdate,
        ReportProblem
    }

    /**********************************************************************************************************/
    /* WizardSelectGatewayMode */

    public enum WizardSelectGatewayMode
    {
        None,
        CurrentlySelected,
        StaticList,
        AssignedToUser,
        All
    }

    /**********************************************************************************************************/
    /* WizardSelectUserMode */

    public enum WizardSelectUserMode
    {
        None,
        CurrentlySelected,
        StaticUser,
        DefaultContact,
        MissedCallUser,
        Intercom,
        EmailTextAlertGroup,
        // Modes that the user selection pages name.
        Spare,
        NewDispatcher,
        Cancel
    }
}
