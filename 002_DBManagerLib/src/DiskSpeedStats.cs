/*
 * Turns a count of operations and its elapsed time into a rate and a pass/fail check.
 */
using System;

namespace DBManagerLib
{
    public class DiskSpeedStats
    {
        public double TotalOperations;
        public TimeSpan ElapsedOperationTime;
        public double OperationsPerSecond
        {
            get
            {
                double secs = ElapsedOperationTime.TotalSeconds;

                if (secs == 0)
                    return 0;

                return (TotalOperations / secs);
            }
        }

        public bool SpeedTestPassed
        {
            get
            {
                // At least two operations per second pass: 10 operations in 4 s gives 2.5 and
                // passes. Zero elapsed time gives a rate of 0 and fails.
                return OperationsPerSecond >= 2;
            }
        }
    }
}
