/*
 * Keeps a lock-guarded list of condition states, each found by the set of users it belongs to.
 * AddState appends without checking for an existing entry, so callers call GetStateFor first and
 * add only when it returns null. RemoveState looks up the first matching state and removes it.
 */
using System;
using System.Collections.Generic;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// This class keeps track of FenceConditionState objects and its thread safe to do so.
    /// </summary>
    /// <seealso cref="FenceConditionState"/>
    public class FenceConditionStateManager
    {
        /// <summary>
        /// Serves both as the storage and as the lock object for every access.
        /// </summary>
        private readonly List<FenceConditionState> states;

        public FenceConditionStateManager()
        {
            states = new List<FenceConditionState>();
        }

        public void AddState(FenceConditionState state)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            lock (states)
            {
                states.Add(state);
            }
        }

        /// <summary>
        /// Returns true when a matching state was found and removed, and false when no state covers
        /// these users.
        /// </summary>
        public bool RemoveState(User[] users)
        {
            if (users == null)
                throw new ArgumentNullException("users");

            var state = GetStateFor(users);
            if (state != null)
            {
                lock (states)
                {
                    states.Remove(state);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first state whose users match as a set, or null when none match; a null
        /// users array throws inside the comparison.
        /// </summary>
        public FenceConditionState GetStateFor(User[] users)
        {
            
            lock (states)
            {
                foreach (var state in states)
                {
                    // A null entry in the list is treated as an error rather than skipped.
                    if (state == null) throw new Exception("Should not be null");
                    if (ContainsSameUsers(state.Users, users))
                        return state;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Lengths must match, then each entry of ary1 must equal some entry of ary2 by IsEqualTo,
        /// regardless of order. [A, B] matches [B, A]; [A, A] also matches [A, B], because
        /// duplicates are not counted.
        /// </summary>
        private bool ContainsSameUsers(User[] ary1, User[] ary2)
        {
            if (ary1.Length == ary2.Length)
            {
                for (var i = 0; i < ary1.Length; i++)
                {
                    var user = ary1[i];
                    var contained = false;
                    for (var j = 0; j < ary2.Length; j++)
                    {
                        if (user.IsEqualTo(ary2[j]))
                        {
                            contained = true;
                            break;
                        }
                    }

                    if (!contained)
                        return false;
                }
                return true;
            }

            return false;
        }

        

        
    }

    
}
