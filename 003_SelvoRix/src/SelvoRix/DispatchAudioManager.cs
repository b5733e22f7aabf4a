/*
 * Declares two internal holder classes: ClientAudioStruct groups a shared client, an audio ID and
 * a user, and BeginCallState records the arguments of a call start so that a later request can be
 * compared against it through HasSameState.
 */
using System.Windows.Forms;
using NAudio.Wave;
using TurboVUi;
using GPSHandler;
using DispatchCore;

namespace SelvoRix
{
    internal class ClientAudioStruct
    {
        public SharedClientProperties sharedClient;
        public AudioID audioId;
        public User user;

        public ClientAudioStruct(SharedClientProperties sharedClient, AudioID audioId, User user)
        {
            this.sharedClient = sharedClient;
            this.audioId = audioId;
            this.user = user;
        }
    }

    internal class BeginCallState
    {
        private SharedClientProperties[] sharedClientProperties;
        private User user;
        private bool transmitAfterCall;

        public BeginCallState(SharedClientProperties[] sharedClientProperties, User user, bool transmitAfterCall)
        {
            this.sharedClientProperties = sharedClientProperties;
            this.user = user;
            this.transmitAfterCall = transmitAfterCall;
        }

        /// <summary>
        /// Elements of the arrays are matched by reference and in order, so the same clients in a
        /// different order return false, while the user is matched with IsEqualTo.
        /// </summary>
        public bool HasSameState(SharedClientProperties[] scp, User u, bool tac)
        {
            // The cast to object makes this a plain null check and avoids any overloaded == on
            // User.
            if (scp == null || (object)u == null)
                return false;
            if (sharedClientProperties.Length != scp.Length)
                return false;
            for (int i = 0; i < sharedClientProperties.Length; i++)
            {
                if ((object)sharedClientProperties[i] != (object)scp[i])
                    return false;
            }
            if (!user.IsEqualTo(u))
                return false;
            if (transmitAfterCall != tac)
                return false;
            return true;
        }
    }
}
