/*
 * Kinds of control for a digital output; UNKNOWN is first and so is the zero default.
 */
using System.Windows.Forms;

namespace SelvoRix
{
    public enum DigitalControlType
    {
        UNKNOWN, SET_HIGH, SET_LOW, TOGGLE, PULSE
    };
}
