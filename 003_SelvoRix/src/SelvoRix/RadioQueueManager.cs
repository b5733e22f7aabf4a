using System.Collections.Generic;

namespace SelvoRix
{
    /// <summary>
    /// The transmit queue of each client. A stream is tried once: it leaves its queue as it starts,
    /// and a stream that a client refuses is dropped.
    /// </summary>
    public class RadioQueueManager
    {
        private readonly Dictionary<IClientForAudioQueue, RadioAudioQueue> queues = new Dictionary<IClientForAudioQueue, RadioAudioQueue>();

        public int StreamRetryLimit
        {
            get { return 1; }
        }

        internal RadioAudioQueue GetQueue(IClientForAudioQueue client)
        {
            lock (queues)
            {
                RadioAudioQueue queue;
                if (!queues.TryGetValue(client, out queue))
                {
                    queue = queues[client] = new RadioAudioQueue(this, client);
                }
                return queue;
            }
        }
    }
}
