/*
 * Converts between a Krypton trackbar position and a 0-to-1 fraction of its Minimum-to-Maximum
 * range.
 */
using ComponentFactory.Krypton.Toolkit;

namespace SelvoRix
{
    public static class TrackbarHelper
    {
        public static float GetPercentFromTrackbar(KryptonTrackBar trackbar)
        {
            return GetPercentFromMinMaxValue(trackbar.Minimum, trackbar.Maximum, trackbar.Value);
        }

        static float GetPercentFromMinMaxValue(int min, int max, int val)
        {
            // For example, min 0, max 200 and value 50 give 0.25.
            return (float)((val - min)) / ((float)(max - min));
        }

        public static void SetTrackbarFromPercent(KryptonTrackBar trackbar, float percent)
        {
            trackbar.Value = GetTrackbarValueFromPercent(trackbar.Minimum, trackbar.Maximum, percent);
        }

        public static int GetTrackbarValueFromPercent(int min, int max, float percent)
        {
            // The cast truncates, so percent 0.999 over 0 to 200 gives 199; clamping holds inputs
            // such as 1.5 at max.
            int val = (int)(min + (max - min) * percent);
            if (val < min)
                return min;
            if (val > max)
                return max;
            return val;
        }
    }
}
