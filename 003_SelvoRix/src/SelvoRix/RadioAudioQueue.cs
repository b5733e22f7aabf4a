using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// This class implements a queue used for transmission operation on client side.
    /// </summary>
    class RadioAudioQueue
    {
        private readonly IClientForAudioQueue client;
        private RadioQueueManager queueManager;

        /// <summary>
        /// Length of the client audiostream queue
        /// </summary>
        const int MAX_QUEUE_COUNT = 10;

        /// <summary>
        /// List of streams operated by this queue
        /// </summary>
        private Dictionary<AudioID, ClientAudioStream> streamList = new Dictionary<AudioID, ClientAudioStream>();

        public RadioAudioQueue(RadioQueueManager queueManager, IClientForAudioQueue client)
        {
            this.queueManager = queueManager;
            this.client = client;
        }

        /// <summary>
        /// Create a new ClientAudioStream object
        /// </summary>
        public ClientAudioStream CreateAudioStream(AudioID aid, User user, int streamPriority, bool waitForFreeChannel, bool intercom)
        {
            // Replacing an existing entry first means a duplicate aid does not count against the
            // queue limit twice and the new stream overwrites the old one.
            RemoveAudioStream(aid);
            lock (this)
            {
                // When the queue already holds MAX_QUEUE_COUNT streams, nothing is stored and the
                // caller gets null.
                if (streamList.Count < MAX_QUEUE_COUNT)
                {
                    ClientAudioStream stream = new ClientAudioStream(this.client, aid, user, streamPriority, waitForFreeChannel, intercom, OnClientAudioStreamFinish);
                    streamList[aid] = stream;
                    return stream;
                }
            }
            return null;
        }

        public ClientAudioStream GetAudioStream(AudioID aid)
        {
            lock (this)
            {
                if (streamList.ContainsKey(aid))
                {
                    return streamList[aid];
                }
            }
            return null;
        }

        public void RemoveAudioStream(AudioID aid)
        {
            lock (this)
            {
                if (streamList.ContainsKey(aid))
                {
                    streamList.Remove(aid);
                }
            }
        }

        public void ClearAllStreams()
        {
            // Copies the keys first so that entries can be removed while iterating.
            foreach (AudioID aid in new List<AudioID>(streamList.Keys))
            {
                RemoveAudioStream(aid);
            }
        }

        /// <summary>
        /// Called on operation completion. Opreation could complete with timeout, error or a regular stream end.
        /// All those events result in the same action: removing the stream from the queue and starting the next stream.
        /// </summary>
        private void OnClientAudioStreamFinish(ClientAudioStream stream, AudioID aid, ClientAudioStreamFinishEnum result)
        {
            // Removal happens before StartNextStream so the finished stream cannot be selected
            // again.
            RemoveAudioStream(aid);
            StartNextStream();
        }

        /// <summary>
        /// Obtain the next stream based on priority and creation time and start the transmit process
        /// </summary>
        public void StartNextStream()
        {
            lock (this)
            {
                // Nothing is sent unless both the client and the radio link are connected; queued
                // streams wait for a later call.
                if (client.IsConnected() && client.IsRadioConnected)
                {
                    ClientAudioStream stream = GetNextAudioStream();
                    if (stream != null)
                    {
                        stream.BeginTransmit();
                        // The stream leaves the queue once its attempt count reaches the retry
                        // limit, even if this last BeginTransmit call is still under way.
                        if (stream.BeginTransmitTryCount >= queueManager.StreamRetryLimit)
                        {
                            RemoveAudioStream(stream.AudioID);
                        }
                    }
                }
            }
        }

        private ClientAudioStream GetNextAudioStream()
        {
            // Lower Priority values are chosen first; among equal priorities the oldest
            // CreationTime wins. Returns null when no stream can transmit.
            return streamList.Values.Where(s => s.CanTransmit()).OrderBy(s => s.Priority).ThenBy(s => s.CreationTime).FirstOrDefault();
        }
    }
}
