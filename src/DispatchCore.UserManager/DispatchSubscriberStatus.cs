using System;
using TurboVUi;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// What the dispatcher knows of one subscriber: its last position and when it was heard.
    /// </summary>
    public class DispatchSubscriberStatus
    {
        public DispatchSubscriberStatus(User user)
        {
            User = user;
        }

        public User User { get; private set; }
        public DateTime LastUpdated { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Speed { get; set; }
    }
}
