/*
 * Serializable pulse settings: a high/low flag, false by default, and a duration in seconds, 0.1
 * by default.
 */
using System;

namespace SelvoRix
{
    [Serializable]
    public class PulseOptions
    {
        public bool pulseHighOrLow;
        public double pulseTimeSecs;
        public PulseOptions()
        {
            this.pulseHighOrLow = false;
            this.pulseTimeSecs = 0.1;
        }
    }
}
