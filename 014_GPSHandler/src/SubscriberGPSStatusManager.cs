/*
 * Keeps a SubscriberGPSStatus per user and turns incoming GPS events into stop and movement
 * notices. TrackStatus finds or creates the user's status, records whether it was stopped and
 * where, and applies the event. It raises OnExitStopState or OnEnterStopState on a change, then
 * OnStatusChanged for every event. Callers only get SubscriberGPSStatusEventArgs wrappers, which
 * read the live status rather than a copy. ResolveAddress fills a status's address through the
 * reverse geocoder on demand. The status table is locked for lookups and changes, and events are
 * raised outside that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace GPSHandler
{
    public class SubscriberGPSStatusManager 
    {
        private const double FeetPerKilometer = 3280;
        public const double FeetConsideredMovement = 40d;

        /// <summary>
        /// Equals FeetConsideredMovement / FeetPerKilometer, that is 40 / 3280, about 12.2 metres.
        /// </summary>
        public const double KMConsideredMovement = 12.195121951219513E-03;
            
        private readonly UserHash<SubscriberGPSStatus> statusHash;
        private readonly IReverseGeocoder reverseGeocoder;
        private readonly IGPSPointFilter pointFilter;

        public event Action<SubscriberGPSStatusEventArgs> OnEnterStopState;
        public event ExitStoppedState OnExitStopState;
        public event Action<SubscriberGPSStatusEventArgs> OnStatusChanged;

        public event Action<SubscriberGPSStatusManager> OnStatusCleared;

        public SubscriberGPSStatusManager(IReverseGeocoder reverseGeocoder, IGPSPointFilter pointFilter)
        {
            if (reverseGeocoder == null)
            {
                throw new ArgumentNullException("Reverse geocoder cannot be null");
            }

            if (pointFilter == null)
            {
                throw new ArgumentNullException("Point filter cannot be null");
            }

            this.pointFilter = pointFilter;

            statusHash = new UserHash<SubscriberGPSStatus>();
            this.reverseGeocoder = reverseGeocoder;
        }
      
        public bool ArePointsMoving(double lat1, double lng1, double lat2, double lng2)
        {
            // Reports movement unless IntersectorUtil.GPSCircleContains finds the two points
            // within a KMConsideredMovement radius.
            return !IntersectorUtil.GPSCircleContains(lat1, lng1, lat2, lng2, KMConsideredMovement);
        }
        
        public IEnumerable<SubscriberGPSStatusEventArgs> GetAllGPSStatus()
        {
            lock (statusHash)
            {
                // copy the statuses
                return statusHash.GetValues().Select( s => new SubscriberGPSStatusEventArgs(s));
            }
        }

        private SubscriberGPSStatus InternalGetStatus(User user)
        {
            lock (statusHash)
            {
                return statusHash[user];
            }
        }

        public SubscriberGPSStatusEventArgs GetStatus(User user)
        {
            // Yields null when no status is held for the user.
            var status = InternalGetStatus(user);

            if (status != null)
            {
                return new SubscriberGPSStatusEventArgs(status);
            }

            return null;
        }

        public void Clear()
        {
            // Forgets every user's status, so the next event for a user starts a new status from
            // scratch; OnStatusCleared is raised afterwards.
            lock (statusHash)
            {
                statusHash.Clear();
            }
            FireStatusCleared();
        }

        private void FireStatusCleared()
        {
            if (OnStatusCleared != null)
            {
                OnStatusCleared(this);
            }
        }

        private void FireStatusChanged(SubscriberGPSStatus status)
        {
            if (OnStatusChanged != null)
            {
                OnStatusChanged(new SubscriberGPSStatusEventArgs(status));
            }
        }

        /**
         * Reverse geocodes the latest subscriber location and
         * returns the address, updates the subscriber's address
         * if found.  Returns an empty Address if not found.
         */
        public Address ResolveAddress(User user)
        {
            var state = InternalGetStatus(user);

            // Geocodes only when the held address is empty. Movement resets the address, so a user
            // is looked up again after each move. When the address is already filled, no status
            // exists, or the geocoder returns null, a new empty Address is returned.
            if (state != null && state.Address.IsEmpty)
            {
                var address = reverseGeocoder.LocationToAddress(GeocodeAccuracyHint.Precise, new Location(state.Lat, state.Lon));

                if (address != null)
                {
                    // Stores on the address the same status coordinates that were geocoded.
                    address.Latitude = state.Lat;
                    address.Longitude = state.Lon;

                    state.Address = address;

                    FireStatusChanged(state);

                    // Returns a clone so the caller cannot change the stored address.
                    return address.Clone();
                }
            }

            return new Address();
        }

        public void TrackStatus(GPSHistoryEventV2 evt)
        {
            SubscriberGPSStatus status = null;

            lock (statusHash)
            {
                // A user's first event creates the status with that event as its reference, and
                // the same event is then also applied below.
                if (statusHash.ContainsKey(evt.user))
                {
                    status = statusHash[evt.user];
                }
                else
                {
                    status = new SubscriberGPSStatus(evt, pointFilter);

                    statusHash[evt.user] = status;
                }
            }

            // Captured before the update because UpdateStatus replaces the reference position and
            // idle time, and an exit event must report where and how long the user was stopped.
            var wasStopped = status.IsStopped;
            var lat = status.Lat;
            var lon = status.Lon;
            var timeStopped = status.StoppedFor;

            status.UpdateStatus(evt);

            var isStopped = status.IsStopped;

            // Example: a stopped user sends a fix the filter keeps, so IsStopped turns false and
            // OnExitStopState gets the old position and duration. A moving user whose later fix is
            // discarded gains idle time, and OnEnterStopState fires.
            if (wasStopped && !isStopped)
            {
                FireExitStoppedState(status, lat, lon, timeStopped);
            }
            else if (!wasStopped & isStopped)
            {
                FireEnterStoppedState(status);
            }

            FireStatusChanged(status);
        }

        private void FireExitStoppedState(SubscriberGPSStatus newStatus, float stoppedLat, float stoppedLon, TimeSpan timeStopped)
        {
            if (OnExitStopState != null)
            {
                OnExitStopState(new SubscriberGPSStatusEventArgs(newStatus), stoppedLat, stoppedLon, timeStopped);
            }
        }

        private void FireEnterStoppedState(SubscriberGPSStatus status)
        {
            if (OnEnterStopState != null)
            {
                OnEnterStopState(new SubscriberGPSStatusEventArgs(status));
            }
        }
    }

    /// <summary>
    /// Read-only view of a SubscriberGPSStatus. Most properties read the live status at each
    /// access, while Address and User hand out clones.
    /// </summary>
    public class SubscriberGPSStatusEventArgs
    {
        private readonly SubscriberGPSStatus status;

        public SubscriberGPSStatusEventArgs(SubscriberGPSStatus status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("Status cannot be null");
            }

            this.status = status;
        }

        public Address Address
        {
            get { return status.Address.Clone(); }
        }

        public bool IsStopped
        {
            get { return status.IsStopped; }
        }

        public TimeSpan StoppedFor
        {
            get { return status.StoppedFor; }
        }

        public User User
        {
            get { return status.User.Clone(); }
        }

        public float Lat
        {
            get { return status.Lat; }
        }

        /// <summary>
        /// "Stopped" while the user stands still, else "Active".
        /// </summary>
        public string Status
        {
            get { return IsStopped ? "Stopped" : "Active"; }
        }

        /// <summary>
        /// The last position, with the last speed.
        /// </summary>
        public SubscriberLocation Location
        {
            get { return new SubscriberLocation { Lat = status.Lat, Lng = status.Lon, speed = status.SpeedKph }; }
        }

        /// <summary>
        /// Where the positions come from: the radio gateways.
        /// </summary>
        public string Source
        {
            get { return "Gateway"; }
        }

        public DateTime UpdatedAt
        {
            get { return status.UpdatedAt; }
        }

        public float Lon
        {
            get { return status.Lon; }
        }
    }

    /// <summary>
    /// A position in degrees, and the speed there in km/h.
    /// </summary>
    public class SubscriberLocation
    {
        public float Lat;
        public float Lng;
        public double speed;
    }
}
