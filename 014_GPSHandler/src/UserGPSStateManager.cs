/*
 * Remembers the latest GPS events per user, trimmed to numStatesToTrack entries, and hands out
 * copies of them. With numStatesToTrack at 1, each user's list holds only the newest event. Each
 * method locks the table while it reads or changes it.
 */
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace GPSHandler
{
    public class UserGPSStateManager
    {
        private const int numStatesToTrack = 1;
        private readonly UserHash<List<GPSHistoryEventV2>> states;
        
        public UserGPSStateManager()
        {
            states = new UserHash<List<GPSHistoryEventV2>>();
        }

        public void Add(GPSHistoryEventV2 gpsEvent)
        {
            lock (states)
            {
                var user = gpsEvent.user;
                
                var userStates = states[user];
                if (userStates == null)
                {
                    userStates = new List<GPSHistoryEventV2>();
                    states[user] = userStates;
                }

                userStates.Add(gpsEvent);

                // Adding to a full list drops the oldest entry, so a list never exceeds
                // numStatesToTrack entries.
                if (userStates.Count > numStatesToTrack)
                {
                   userStates.RemoveAt(0);
                }
            }
        }

        public GPSHistoryEventV2[] GetStatesFor(User user)
        {
            lock (states)
            {
                var userStates = states[user];

                // Null for a user with no events; otherwise the caller gets a copy of the list.
                if (userStates == null)
                {
                    return null;
                }

                return userStates.ToArray();
            }
        }
        
        public UserGPSState[] GetAllUsersStates()
        {
            var usrStates = new List<UserGPSState>();
            lock (states)
            {
                foreach (var user in states.GetAllUsers())
                {
                    var estates = states[user];
                    usrStates.Add(new UserGPSState(user, estates.ToArray()));
                }
            }

            return usrStates.ToArray();
        }
    }

    public class UserGPSState
    {
        public User User { get; private set;}
        public GPSHistoryEventV2[] States { get; private set;}
        /// <summary>
        /// Last entry of States. Lists built by Add always hold at least one event, so states from
        /// GetAllUsersStates have one.
        /// </summary>
        public GPSHistoryEventV2 MostRecentState {  get { return States[States.Length - 1]; } }

        public UserGPSState(User user, GPSHistoryEventV2[] states)
        {
            this.User = user;
            this.States = states;
        } 
    }
}
