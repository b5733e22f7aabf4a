using System;
using System.Threading;

namespace Shared
{
    public enum RequestAndWaitState
    {
        Requesting,
        Success,
        Failed,
        Timeout
    }

    /// <summary>
    /// A request that waits a while for its one response: Request starts the wait, SetResponse
    /// ends it with Success, and the end of the timeout with Timeout. Each change is raised through
    /// OnStateChange, from the thread that made it or, for the timeout, from a pool thread.
    /// </summary>
    public class RequestAndWait<T>
    {
        private readonly object sync = new object();
        private Timer timer;
        private DateTime deadline;

        public event Action<RequestAndWaitState, T> OnStateChange;

        /// <summary>
        /// Starts waiting for a response; a wait already running is given up first.
        /// </summary>
        public void Request(TimeSpan timeout)
        {
            lock (sync)
            {
                CancelRequest();
                Timer waiting = null;
                waiting = new Timer(state => End(RequestAndWaitState.Timeout, default(T), waiting), null, timeout, Timeout.InfiniteTimeSpan);
                timer = waiting;
                deadline = DateTime.UtcNow + timeout;
            }
            OnStateChange?.Invoke(RequestAndWaitState.Requesting, default(T));
        }

        /// <summary>
        /// Ends the wait with the response; a response that comes while nothing waits is dropped.
        /// </summary>
        /// <summary>
        /// Whether a request waits for its answer.
        /// </summary>
        public bool IsRequesting
        {
            get { lock (sync) return timer != null; }
        }

        /// <summary>
        /// How long the request that waits has left before it times out.
        /// </summary>
        public TimeSpan TimeLeftForRequest
        {
            get { lock (sync) return timer == null ? TimeSpan.Zero : deadline - DateTime.UtcNow; }
        }

        public void SetResponse(T response)
        {
            End(RequestAndWaitState.Success, response, null);
        }

        /// <summary>
        /// Gives up the wait without raising anything.
        /// </summary>
        public void CancelRequest()
        {
            lock (sync)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Ends the wait that the timer belongs to (any wait, when null), if it still runs.
        /// </summary>
        private void End(RequestAndWaitState state, T response, Timer of)
        {
            lock (sync)
            {
                if (timer == null || (of != null && of != timer))
                {
                    return;
                }
                CancelRequest();
            }
            OnStateChange?.Invoke(state, response);
        }
    }
}
