using System.Collections.Generic;

namespace SelvoRix
{
    /// <summary>
    /// The system warnings that stand, one message for each type.
    /// </summary>
    public class SystemWarningList
    {
        private readonly Dictionary<SystemWarningType, string> warnings = new Dictionary<SystemWarningType, string>();

        public void SetWarning(SystemWarningType type, string message)
        {
            lock (warnings)
            {
                warnings[type] = message;
            }
        }

        public void Clear(SystemWarningType type)
        {
            lock (warnings)
            {
                warnings.Remove(type);
            }
        }
    }
}
