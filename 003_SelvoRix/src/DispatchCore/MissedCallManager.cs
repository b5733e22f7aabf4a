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
