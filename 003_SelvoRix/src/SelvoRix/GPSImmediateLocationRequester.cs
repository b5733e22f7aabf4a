/*
 * Asks for one user's location through several shared clients and waits for that user's reply.
 * Request cancels any pending wait, then has each client send at once or after its transmit delay
 * on a background task. It extends the base timeout by the largest delay, and SetResponse passes
 * on only replies for that user.
 */
using Shared;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TurboVUi;

namespace SelvoRix
{
    public class GPSImmediateLocationRequester : RequestAndWait<GPSHistoryEventV2>
    {
        public User User { get; private set; }

        public GPSImmediateLocationRequester()
        {
        }

        new private void Request(TimeSpan timeout)
        {
            throw new Exception("This Should never be called");
        }

        public void Request(User user, SharedClientProperties[] sharedClients, TimeSpan timeout, IClientManagerReadOnlyInterface clientManager)
        {
            if (user == null || sharedClients == null || sharedClients.Length == 0)
            {
                throw new Exception("GPSImmediateLocate: Invalid parameters");
            }

            User = user;
            CancelRequest();

            var biggestDelay = TimeSpan.Zero;

            foreach (var client in sharedClients)
            {
                var clientHolder = clientManager.GetClientHolder(client.client);

                // A single client always sends at once, so one client with a 2 s delay adds
                // nothing to the wait.
                if (clientHolder.TransmitDelay.TotalMilliseconds == 0 || sharedClients.Count() == 1)
                {
                    client.client.ImmediateLocationRequest(User, false);
                }
                else
                {
                    if (clientHolder.TransmitDelay > biggestDelay)
                    {
                        biggestDelay = clientHolder.TransmitDelay;
                    }

                    Task.Run(() =>
                    {
                        Thread.Sleep(clientHolder.TransmitDelay);
                        client.client.ImmediateLocationRequest(User, false);
                    });
                }
            }

            // Example: a 5 s timeout with delays of 0 and 3 s waits 8 s.
            base.Request(timeout + biggestDelay);
        }

        new public void SetResponse(GPSHistoryEventV2 resp)
        {
            if (resp.user.IsEqualTo(User))
            {
                base.SetResponse(resp);
            }
        }
    }
}
