/*
 * Serializable public list of telemetry triggers, with add and remove each done under a lock on
 * the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRix
{
    [Serializable]
    public class TelemetryTriggerFileSettings
    {
        public List<TelemetryTriggerConfig> TelemetryTriggers;

        public TelemetryTriggerFileSettings()
        {
            TelemetryTriggers = new List<TelemetryTriggerConfig>();
        }

        public void AddTelemetryTrigger(TelemetryTriggerConfig telemetryTrigger)
        {
            lock (TelemetryTriggers)
            {
                this.TelemetryTriggers.Add(telemetryTrigger);
            }
        }

        public void RemoveTelemetryTrigger(TelemetryTriggerConfig telemetryTrigger)
        {
            lock (TelemetryTriggers)
            {
                // Finds the first trigger for which Equals holds. TelemetryTriggerConfig does not
                // override Equals, so this matches the same instance only, and a trigger that is
                // not in the list is ignored.
                var item = TelemetryTriggers.Where((t) => telemetryTrigger.Equals(t)).FirstOrDefault();

                if (item != null) {
                    this.TelemetryTriggers.Remove(item);
                }
            }
        }
    }
}
