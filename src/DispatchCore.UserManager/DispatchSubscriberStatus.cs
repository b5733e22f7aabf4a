using System;
using TurboVUi;

namespace DispatchCore.UserManager
{
    public delegate void OnDispatchSubscriberStatusChangeDel(DispatchSubscriberStatus status);
    public delegate void OnDispatchSubscribersStatusesChangeDel(DispatchSubscriberStatus[] statuses);
    public delegate void OnDispatchSubscriberStatusRemoveDel(User user);
    public delegate void OnDispatchSubscribersStatusesRemoveDel(User[] users);

    /// <summary>
    /// What the dispatcher knows of one subscriber: its alias and contact groups, whether it is
    /// on the air, and its last position and when it was heard.
    /// </summary>
    public class DispatchSubscriberStatus
    {
        public DispatchSubscriberStatus(User user)
        {
            User = user;
            Alias = user.ToDisplayString();
            GroupNames = new string[0];
        }

        public User User { get; private set; }
        public string Alias { get; set; }
        public string[] GroupNames { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsTransmitting { get; set; }
        public bool IsReceiving { get; set; }
        public bool IsHangtime { get; set; }
        public bool HasEmergency { get; set; }
        public bool HasCallAlert { get; set; }
        public bool HasFixedLocation { get; set; }
        public DateTime LastUpdated { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Speed { get; set; }
    }
}
