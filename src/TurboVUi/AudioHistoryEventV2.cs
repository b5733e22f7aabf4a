using System;

namespace TurboVUi
{
    /// <summary>
    /// A call in the history: who spoke to whom, which way, for how long, and the id of its
    /// recording.
    /// </summary>
    public class AudioHistoryEventV2 : HistoryEventV2
    {
        public User toUser;
        public int toGroup;
        public AUDIOEVENT_DIR audio_dir;
        public AudioID audio_id;
        public TimeSpan event_elaps;
    }
}
