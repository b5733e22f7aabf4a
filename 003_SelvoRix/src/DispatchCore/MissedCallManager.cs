using System;
using System.Collections.Generic;
using TurboVUi;

namespace DispatchCore
{
    /// <summary>
    /// The calls that no dispatcher answered, one entry for each source.
    /// </summary>
    public class MissedCallManager
    {
        private readonly List<MissedCall> missedCalls = new List<MissedCall>();

        /// <summary>
        /// Raised when an entry is added, counts another call, or is removed (then with no calls
        /// left).
        /// </summary>
        public event Action<MissedCall> OnListItemChange;

        /// <summary>
        /// A call that no dispatcher answered: a new entry, or another call of the entry from the
        /// same source.
        /// </summary>
        public void AddMissedCall(MissedCall missedCall)
        {
            MissedCall entry;
            lock (missedCalls)
            {
                entry = missedCalls.Find(m => m.HasSameSourceAs(missedCall));
                if (entry == null)
                {
                    missedCalls.Add(entry = missedCall);
                }
                else
                {
                    entry.UpdateAudioEvent(missedCall.AudioEvent);
                }
            }
            OnListItemChange?.Invoke(entry);
        }

        public MissedCall[] MissedCalls
        {
            get { lock (missedCalls) return missedCalls.ToArray(); }
        }

        /// <summary>
        /// Drops the user's missed calls.
        /// </summary>
        public void RemoveMissedCall(User user)
        {
            List<MissedCall> removed;
            lock (missedCalls)
            {
                removed = missedCalls.FindAll(m => m.GetSubscriberListUser().IsEqualTo(user));
                missedCalls.RemoveAll(removed.Contains);
            }
            foreach (MissedCall missedCall in removed)
            {
                missedCall.Reset();
                OnListItemChange?.Invoke(missedCall);
            }
        }
    }
}
