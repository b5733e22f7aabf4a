/*
 * Holds one tracked user's route history, latest GPS point and GPS freshness status. Each GPSUser
 * subscribes to its RoutePath's route and history events and re-raises them with itself as the
 * sender, so listeners learn which user changed. Assigning a non-null MostRecentPoint marks the
 * status FRESH, and OnGPSFrequencyChanged fires only when the status actually changes. Equality
 * and hashing follow the wrapped User, so two instances for equal users count as the same key.
 */
using System;
using System.Linq;
using System.Drawing;

namespace GPSHandler
{
    /// <summary>
    /// Class used to encapsulte all tracking history about a particular user
    /// Contains routes and history. NOTE: The RouteHistory field contains UI State Representations
    /// stemming from the GPS soruces.
    ///
    /// NOTE: This class does not handle flicker filtering
    /// NOTE: This class is designed to be used in conjucntion with GPSControl IGPSControl.GPSUsers dictionary
    /// </summary>
    public class GPSUser
    {
        private RoutePath routeHistory;
        private GPSFrequency gpsFrequency;
        private TurboVUi.User user;
        private TimestampGPSPoint gpsPoint;

        public event UserGPSRouteAdded OnUserGPSRouteAdded;
        public event UserGPSRouteRemoved OnUserGPSRouteRemoved;
        public event UserGPSRouteModified OnUserGPSRouteModified;
        public event UserHistoryEventAdded OnUserHistoryEventAdded;
        public event UserHistoryEventRemoved OnUserHistoryEventRemoved;

        public event GPSFrequencyChanged OnGPSFrequencyChanged;

        /// <summary>
        /// Chains to the RoutePath overload, which does the null checks and event wiring, then sets
        /// MinutesToTrackRoutes again on the new RoutePath to the same value.
        /// </summary>
        public GPSUser(TurboVUi.User user, double minutesToTrackPoints)
            : this(user, new RoutePath(minutesToTrackPoints))
        {
            routeHistory.MinutesToTrackRoutes = minutesToTrackPoints;
        }

        public GPSUser(TurboVUi.User user, RoutePath routeHistory)
        {
            if (user == null)
            {
                throw new ArgumentNullException("User cannot be null.");
            }

            if (routeHistory == null)
            {
                throw new ArgumentNullException("RoutePath cannot be null.");
            }

            // Goes through the User setter, which repeats the null check.
            this.User = user;

            this.routeHistory = routeHistory;
            // Set through the property before anyone can subscribe, so no change event is seen for
            // the initial UNKNOWN.
            this.GPSFrequencyStatus = GPSFrequency.UNKNOWN;

            // The handlers are never detached, so the RoutePath holds a reference to this GPSUser
            // for as long as the RoutePath lives.
            this.routeHistory.OnGPSRouteAdded += new GPSRouteAdded(routeHistory_OnGPSRouteAdded);
            this.routeHistory.OnGPSRouteRemoved += new GPSRouteRemoved(routeHistory_OnGPSRouteRemoved);
            this.routeHistory.OnGPSRouteModified += new GPSRouteModified(routeHistory_OnGPSRouteModified);
            this.routeHistory.OnHistoryEventAdded += new HistoryEventAdded(routeHistory_OnHistoryEventAdded);
            this.routeHistory.OnHistoryEventRemoved += new HistoryEventRemoved(routeHistory_OnHistoryEventRemoved);
        }

        public GPSFrequency GPSFrequencyStatus
        {
            get
            {
                return gpsFrequency;
            }
            set
            {
                GPSFrequency oldFrequency = gpsFrequency;
                this.gpsFrequency = value;

                // Assigning the current value again raises nothing.
                if ((gpsFrequency != oldFrequency) && (OnGPSFrequencyChanged != null))
                {
                    OnGPSFrequencyChanged(this);
                }
            }
        }


        public TurboVUi.User User
        {
            get { return user; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("User must be non-null.");
                }

                // Equals and GetHashCode depend on this field. Replacing the user while the object
                // is a key in a hashed collection leaves it stored under its old hash.
                this.user = value;
            }
        }

        #region Route History Event Handlers

        /// <summary>
        /// Each handler below drops the RoutePath argument and forwards the rest with this user,
        /// checking for subscribers first.
        /// </summary>
        void routeHistory_OnHistoryEventRemoved(RoutePath history, GPSPositionedHistoryEvent historyEvent)
        {
            if (OnUserHistoryEventRemoved != null)
            {
                OnUserHistoryEventRemoved(this, historyEvent);
            }
        }

        void routeHistory_OnHistoryEventAdded(RoutePath history, GPSPositionedHistoryEvent historyEvent)
        {
            if (OnUserHistoryEventAdded != null)
            {
                OnUserHistoryEventAdded(this, historyEvent);
            }
        }

        void routeHistory_OnGPSRouteModified(RoutePath history, GPSRoute oldRoute, GPSRoute newRoute)
        {
            if (OnUserGPSRouteModified != null)
            {
                OnUserGPSRouteModified(this, oldRoute, newRoute);
            }
        }

        void routeHistory_OnGPSRouteRemoved(RoutePath history, GPSRoute route)
        {
            if (OnUserGPSRouteRemoved != null)
            {
                OnUserGPSRouteRemoved(this, route);
            }
        }

        void routeHistory_OnGPSRouteAdded(RoutePath history, GPSRoute route)
        {
            if (OnUserGPSRouteAdded != null)
            {
                OnUserGPSRouteAdded(this, route);
            }
        }
        #endregion



        public RoutePath RouteHistory
        {
            get { return routeHistory; }
        }

        public TimestampGPSPoint MostRecentPoint
        {
            get
            {
                return gpsPoint;
            }
            set
            {
                gpsPoint = value;
                // A null point clears the stored point but leaves the status unchanged; this class
                // only sets UNKNOWN in the constructor and FRESH here, so any other status must
                // come from callers.
                if( gpsPoint != null )
                {
                    GPSFrequencyStatus = GPSFrequency.FRESH;
                }
            }
        }


        #region object overrides

        public override string ToString()
        {
            return user.ToString();
        }

        public override int GetHashCode()
        {
            return user.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            GPSUser otherUser = obj as GPSUser;

            if( otherUser == null )
            {
                return false;
            }

            // Compares the wrapped users with User.Equals, matching GetHashCode above.
            return user.Equals(otherUser.user);
        }

        #endregion

        /// <summary>
        /// Cache for a given users active marker if needed
        /// </summary>
        public Bitmap ActiveImage { get; set; }

        /// <summary>
        /// Cache for a given users in active marker if needed
        /// </summary>
        public Bitmap InactiveImage { get; set; }
    }
}
