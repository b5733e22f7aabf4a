/*
 * Keeps one user's stop or movement state from a stream of GPS events. The last event that counted
 * as movement is the reference point: its position, user and timestamp feed Lat, Lon, User and
 * StoppedFor. UpdateStatus asks the point filter whether the new event moved away from that
 * reference. If not, it adds time to the idle total. If so, it makes the event the new reference,
 * clears the idle time and resets the address so it is looked up again.
 */
using System;
using TurboVUi;

namespace GPSHandler
{
    public class SubscriberGPSStatus
    {
        private TimeSpan idleTime;
        private GPSHistoryEventV2 lastGPSEvent;
        private Address address;
        private IGPSPointFilter gpsPointFilter;

        public SubscriberGPSStatus(GPSHistoryEventV2 evt, IGPSPointFilter pointFilter)
        {
            if (evt == null)
            {
                throw new ArgumentNullException("GPSHistoryEvent cannot be null");
            }

            if (pointFilter == null)
            {
                throw new ArgumentNullException("Point filter cannot be null");
            }

            gpsPointFilter = pointFilter;

            Address = new Address();

            idleTime = TimeSpan.Zero;
            lastGPSEvent = null;
            lastGPSEvent = evt;
            UpdatedAt = evt.timestamp;
        }

        /// <summary>
        /// The time of the last event, moving or not.
        /// </summary>
        public DateTime UpdatedAt { get; private set; }

        public Address Address
        {
            get
            {
                return address;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Address cannot be null");
                }
                address = value;
            }
        }

        public User User
        {
            get { return lastGPSEvent.user; }
        }

        public TimeSpan StoppedFor
        {
            get
            {
                // Time from the last moving event to now in UTC, clamped at zero for timestamps in
                // the future; it is computed whether or not IsStopped is true.
                TimeSpan timeDiff = DateTime.UtcNow - lastGPSEvent.timestamp;
                if (timeDiff > TimeSpan.Zero)
                {
                    return timeDiff;
                }

                return TimeSpan.Zero;
            }
        }

        public float Lat
        {
            get { return lastGPSEvent.lat; }
        }

        public float Lon
        {
            get { return lastGPSEvent.lon; }
        }

        // KPH
        public double SpeedKph
        {
            get;
            private set;
        }

        private bool ConsiderEventMovement(GPSHistoryEventV2 evt)
        {
            return !gpsPointFilter.DiscardPoint(evt.lat, evt.lon, lastGPSEvent.lat, lastGPSEvent.lon, evt.speed);
        }
        
        public bool IsStopped
        {
            // True as soon as any positive idle time has built up; a single kept movement event
            // resets it to false.
            get { return idleTime > TimeSpan.Zero; }
        }
        
        public void UpdateStatus(GPSHistoryEventV2 evt)
        {
            if (!ConsiderEventMovement(evt))
            {
                // Measured from the last moving event rather than the previous event; gaps of zero
                // or less, such as from out-of-order events, add nothing.
                TimeSpan timeDiff = evt.timestamp - lastGPSEvent.timestamp;
                
                if (timeDiff > TimeSpan.Zero)
                {
                    idleTime = idleTime.Add(timeDiff);
                }
            }
            else
            {
                Address = new Address();
                idleTime = TimeSpan.Zero;
                lastGPSEvent = evt;
            }

            // Speed and UpdatedAt follow every event, moving or not, while the position follows
            // only moving events.
            SpeedKph = evt.speed;
            UpdatedAt = evt.timestamp;
        }
    }
}
