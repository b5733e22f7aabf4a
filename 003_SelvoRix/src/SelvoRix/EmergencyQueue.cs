/*
 * Raises a short emergency on gateway clients once each line is free. EnterEmergency records a
 * client with a start time, and a timer pass every five seconds, serialised by the lock on
 * clientHash, turns the emergency on when the client and its radio are connected and the call
 * direction is idle. At least three seconds later, in practice on the next pass, it turns the
 * emergency off and drops the client; a client still waiting after EmergencyQueueTimeout seconds
 * is dropped without being enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using TurboVUi;

namespace SelvoRix
{
    public class EmergencyQueue : IDisposable
    {
        /// <summary>
        /// Seconds a client may wait for an idle line; 60 unless changed.
        /// </summary>
        public int EmergencyQueueTimeout { get; set; }

        Timer checkRadioStateTimer;

        Dictionary<TurboVUi_Gateway_Client, ClientEmergencyState> clientHash = new Dictionary<TurboVUi_Gateway_Client, ClientEmergencyState>();

        public EmergencyQueue()
        {
            EmergencyQueueTimeout = 60;
            // Due time 0 runs the first pass at once; later passes follow every 5000 ms on
            // thread-pool threads.
            checkRadioStateTimer = new Timer(new TimerCallback(RunMaintenanceThread), null, 0, 5000);
        }

        public void EnterEmergency(TurboVUi_Gateway_Client client)
        {
            if (client == null)
                throw new ArgumentNullException("Client cannot be null.");

            ClientEmergencyState state = null;

            lock (clientHash)
            {
                // Calling again for a client already queued replaces its entry, restarting its
                // wait from now.
                state = new ClientEmergencyState();
                state.beginTime = DateTime.Now;

                clientHash[client] = state;
            }
        }

        /// <summary>
        /// Stops the checks; requests still queued are dropped.
        /// </summary>
        public void Dispose()
        {
            checkRadioStateTimer.Dispose();
        }

        void RunMaintenanceThread(object obj)
        {
            // Any exception ends the current pass silently; the timer still fires the next one.
            try
            {
                lock (clientHash)
                {   // remove items after iterating, can't remove while iterating

                    List<TurboVUi_Gateway_Client> removee = new List<TurboVUi_Gateway_Client>();

                    foreach (TurboVUi_Gateway_Client client in clientHash.Keys)
                    {
                        if (clientHash.ContainsKey(client))
                        {
                            ClientEmergencyState state = clientHash[client];

                            // remove if connection timeout has elapsed without connection.
                            if (state.state == CLIENT_EMERGENCY_STATE.WAITING_TO_START)
                            {
                                // command  timed out
                                if (DateTime.Now.Subtract(state.beginTime).TotalSeconds > EmergencyQueueTimeout)
                                {
                                    // Example: entered at second 0 with the line busy throughout;
                                    // the first pass after second 60 lands here and removes the
                                    // client without enabling it.
                                    state.state = CLIENT_EMERGENCY_STATE.DISABLED;
                                    removee.Add(client);
                                    continue;
                                }

                                // line is available to us, enable emergency on gateway.
                                if (client.IsConnected() && client.IsRadioConnected && client.CallDirection == CALL_DIRECTION.IDLE)
                                {
                                    // beginTime is reset so the three-second count runs from
                                    // enabling; the check below then sees 0 seconds, so the
                                    // earliest turn-off is the next pass, about five seconds
                                    // later.
                                    state.beginTime = DateTime.Now;
                                    state.state = CLIENT_EMERGENCY_STATE.EMERG_ENABLED;
                                    client.SetEmergencyState(true);
                                }
                            }

                            if (state.state == CLIENT_EMERGENCY_STATE.EMERG_ENABLED)
                            {
                                if (DateTime.Now.Subtract(state.beginTime).TotalSeconds >= 3)
                                {   // done after 3 seconds
                                    removee.Add(client);
                                    client.SetEmergencyState(false);
                                }
                            }
                        }
                    }

                    foreach (TurboVUi_Gateway_Client client in removee)
                    {
                        // Monitor locks are re-entrant, so taking the lock again inside the outer
                        // one does not block.
                        lock (clientHash)
                            clientHash.Remove(client);
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
