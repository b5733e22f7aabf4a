namespace TurboVUi
{
    /// <summary>
    /// The id of one call's audio: its speaker and the moment it began.
    /// </summary>
    public class AudioID
    {
        public User user;
        public ushort msecs;
        public ulong seconds;

        public AudioID()
        {
        }

        public AudioID(User user, ushort msecs, ulong seconds)
        {
            this.user = user;
            this.msecs = msecs;
            this.seconds = seconds;
        }

        /// <summary>
        /// The id of the speaker's call that begins at the time (UTC).
        /// </summary>
        public AudioID(User user, System.DateTime time)
            : this(user, (ushort)time.Millisecond, (ulong)(time - new System.DateTime(1970, 1, 1)).TotalSeconds)
        {
        }

        public override bool Equals(object obj)
        {
            AudioID other = obj as AudioID;
            return other != null && other.seconds == seconds && other.msecs == msecs && Equals(other.user, user);
        }

        public override int GetHashCode()
        {
            return seconds.GetHashCode() ^ msecs ^ (user == null ? 0 : user.GetHashCode());
        }

        /// <summary>
        /// The id as text, as the recording's file is named: speaker id, seconds, milliseconds.
        /// </summary>
        public override string ToString()
        {
            return (user == null ? 0 : user.id) + "_" + seconds + "_" + msecs;
        }
    }
}
