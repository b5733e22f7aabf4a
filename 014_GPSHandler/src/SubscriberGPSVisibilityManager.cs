/*
 * Keeps a visible or hidden flag per user and raises OnGPSVisibilityChanged when a user's flag is
 * set for the first time or changes. IsVisible treats unknown users and group users as hidden. The
 * flag table is locked for each read or write, and the event is raised after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace GPSHandler
{
    public class SubscriberGPSVisibilityManager
    {
        public event EventHandler<GPSVisibleChangedEvent> OnGPSVisibilityChanged;

        private readonly UserHash<bool> visibilityMap;
        
        public SubscriberGPSVisibilityManager(IEnumerable<User> userListToBeVisible)
        {
            visibilityMap = new UserHash<bool>();

            // No handler can be attached yet during construction, so marking the initial users
            // visible raises no events.
            SetVisibilityForRange(userListToBeVisible, true);
        }

        public void Clear()
        {
            lock (visibilityMap)
            {
                visibilityMap.Clear();
            }
        }

        public IEnumerable<UserVisiblity> GetVisibility()
        {
            lock (visibilityMap)
            {
                // The snapshot is taken with ToArray inside the lock, so later changes do not show
                // in the result.
                return visibilityMap.GetAllUsers().Select(s => new UserVisiblity(s, visibilityMap[s])).ToArray();
            }
        }

        public IEnumerable<User> GetVisibleUsers()
        {
            return visibilityMap.GetAllUsers().Where(u => IsVisible(u)).ToArray();
        }

        public bool IsVisible(User user)
        {
            lock (visibilityMap)
            {
                // A group user is reported hidden even when its stored flag is true.
                if (visibilityMap.ContainsKey(user) && !user.isGroup)
                {
                    return visibilityMap[user];
                }

                return false;
            }
        }

        public void SetVisibilityForRange(IEnumerable<User> users, bool visible)
        {
            // Calls SetVisibilityFor for each user, so one event may be raised per user.
            foreach (var u in users)
            {
                SetVisibilityFor(u, visible);
            }
        }

        public void SetVisibilityFor(User user, bool visible)
        {
            bool? currentVisiblity;
            lock (visibilityMap)
            {
                currentVisiblity = null;
                // An unknown user leaves currentVisiblity null, which counts as a change, so a
                // first-time setting always notifies.
                if (visibilityMap.ContainsKey(user))
                {
                    currentVisiblity = visibilityMap[user];
                }

                visibilityMap[user] = visible;
            }

            // Notify observers only if the visibility changed.
            if (currentVisiblity == null || currentVisiblity.Value != visible)
            {
                if (OnGPSVisibilityChanged != null)
                {
                    OnGPSVisibilityChanged(this, new GPSVisibleChangedEvent(user, visible));
                }
            }
         }
    }

    public class GPSVisibleChangedEvent : EventArgs
    {
        public GPSVisibleChangedEvent(User user, bool visible)
        {
            User = user;
            Visible = visible;
        }

        public User User { get; private set; }

        public bool Visible { get; private set; }
    }

    public class UserVisiblity
    {
        public User User { get; private set; }

        public bool Visible { get; private set; }

        public UserVisiblity(User user, bool visible)
        {
            this.User = user;
            this.Visible = visible;
        }
    }
}
