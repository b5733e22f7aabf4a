/*
 * Enums for four programmable buttons P1 to P4, for whether a press is short or long, and for how
 * an emergency is cleared: not at all, with back plus P4, or by rebooting the radio.
 */
namespace SelvoRix
{
    /**********************************************************************************************************/
    /* PButton */
    public enum PButton
    {
        P1,
        P2,
        P3,
        P4
    }

    /**********************************************************************************************************/
    /* PButtonFunction ENUM */

    public enum PButtonFunction
    {
        ShortPress,
        LongPress
    }
    public enum EmergencyClearedOpt
    {
        None,
        BackAndP4,
        RebootRadio,
    }
}
