/*
 * Serializable colour and label for one displayed pin state; the default is white with empty text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix
{
    [Serializable]
    public class PinState
    {
        public Color stateColor;
        public string stateText;
        public PinState()
        {
            stateColor = System.Drawing.Color.White;
            stateText = "";
        }
    }
}
