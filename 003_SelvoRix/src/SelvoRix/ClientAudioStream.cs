using System;
using System.Collections.Generic;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// One call's audio on one client, in the client's transmit queue: what is written to it is
    /// kept until the client grants the transmit, then sent as it comes; once it has ended and all
    /// is sent, the client dekeys and the queue hears that the stream finished.
    /// </summary>
    public class ClientAudioStream
    {
        private readonly IClientForAudioQueue client;
        private readonly User user;
        private readonly bool waitForFreeChannel;
        private readonly bool intercom;
        private readonly OnClientAudioStreamFinishDel onFinish;
        private readonly List<Tuple<byte[], bool>> waiting = new List<Tuple<byte[], bool>>();
        private bool transmitting;
        private bool ended;
        private bool finished;

        public ClientAudioStream(IClientForAudioQueue client, AudioID aid, User user, int priority, bool waitForFreeChannel, bool intercom, OnClientAudioStreamFinishDel onFinish)
        {
            this.client = client;
            AudioID = aid;
            this.user = user;
            Priority = priority;
            this.waitForFreeChannel = waitForFreeChannel;
            this.intercom = intercom;
            this.onFinish = onFinish;
            CreationTime = DateTime.Now;
        }

        public AudioID AudioID { get; private set; }

        public int Priority { get; private set; }

        public DateTime CreationTime { get; private set; }

        public int BeginTransmitTryCount { get; private set; }

        /// <summary>
        /// A stream that has not started may start when the channel is free, or at once when it
        /// does not wait for that.
        /// </summary>
        public bool CanTransmit()
        {
            lock (this)
            {
                return !transmitting && !finished && (!waitForFreeChannel || client.CallDirection == CALL_DIRECTION.IDLE);
            }
        }

        /// <summary>
        /// Asks the client to key up; when it does, what was written so far goes out.
        /// </summary>
        public void BeginTransmit()
        {
            lock (this)
            {
                BeginTransmitTryCount++;
                if (client.TransmitRequest(intercom ? AUDIO_DIRECTION.INTERCOM : AUDIO_DIRECTION.RADIO, user, AudioID, null) != TransmitResponse.GRANTED)
                {
                    return;
                }
                transmitting = true;
                foreach (Tuple<byte[], bool> data in waiting)
                {
                    client.TransmitData(data.Item1, data.Item2);
                }
                waiting.Clear();
            }
            if (ended)
            {
                Finish();
            }
        }

        /// <summary>
        /// Audio of the call: the samples before the voice, or the microphone's.
        /// </summary>
        public void Write(byte[] data, bool audioFromMicrophone)
        {
            lock (this)
            {
                if (transmitting)
                {
                    client.TransmitData(data, audioFromMicrophone);
                }
                else if (!finished)
                {
                    waiting.Add(Tuple.Create(data, audioFromMicrophone));
                }
            }
        }

        /// <summary>
        /// No more audio comes: a stream that transmits finishes, one still queued finishes once
        /// it has sent what it holds.
        /// </summary>
        public void End()
        {
            ended = true;
            if (transmitting)
            {
                Finish();
            }
        }

        private void Finish()
        {
            lock (this)
            {
                if (finished)
                {
                    return;
                }
                finished = true;
                transmitting = false;
                client.EndTransmit();
            }
            onFinish(this, AudioID, ClientAudioStreamFinishEnum.Success);
        }
    }
}
