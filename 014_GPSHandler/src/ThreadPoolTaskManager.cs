/*
 * Runs tasks on the .NET thread pool with a cap on how many are in flight at once. AddTask queues
 * a task and submits one if fewer than the cap are running. Each finished task lowers the count
 * and submits the next queued one, so the queue drains at most the cap at a time. Tasks cancelled
 * while waiting are skipped when dequeued. Dispose cancels and drops the waiting tasks but does
 * not stop tasks already running.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace GPSHandler
{
    public interface Task
    {
        void ForceCancel();
        bool IsCancelled();
        void Run();
        void OnException(Exception e);
    }

    public delegate void ThreadPoolException<T>(T task, Exception e);

    public class ThreadPoolManager<T> where T : GPSHandler.Task
    {
        public event ThreadPoolException<T> OnException;
        private readonly Queue<T> queue;
        private int allowableQueuedTasks;
        /// <summary>
        /// Number of tasks handed to the thread pool and not yet finished; it is changed only under
        /// the queue lock.
        /// </summary>
        private int queuedTasks;

        public ThreadPoolManager(int maxRunningItems)
        {
            if (maxRunningItems < 1)
            {
                throw new ArgumentException("Number allowed tasks cannot be less than 0");
            }

            queue = new Queue<T>();
            allowableQueuedTasks = maxRunningItems;
            queuedTasks = 0;
        }

        public int AllowedQeueuedTasks
        {
            get { return allowableQueuedTasks; }
        }

        public void AddTask(T task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("Task cannot be null.");
            }

            lock (queue)
            {
                queue.Enqueue(task);

                // Example: with a cap of 2, adding A, B and C submits A and B and leaves C queued.
                // When A finishes the count drops to 1 and C is submitted.
                if (queuedTasks < allowableQueuedTasks)
                {
                    SubmitNextTaskToThreadPool();
                }
            }
        }

        /// <summary>
        /// Dequeues until it finds a task that is not cancelled, discarding cancelled ones, and
        /// returns default, which is null for reference types, when the queue runs out.
        /// </summary>
        private T FirstUncancelledTask()
        {
            T next = default(T);
            while (queue.Count > 0)
            {
                next = queue.Dequeue();

                if (!next.IsCancelled())
                {
                    break;
                }

                next = default(T);
            }

            return next;
        }

        private void SubmitNextTaskToThreadPool()
        {
            // The lock is reentrant, so calls from AddTask and RunTask that already hold it
            // proceed.
            lock (queue)
            {
                if (queue.Count > 0)
                {
                    T t = FirstUncancelledTask();

                    if (t != null)
                    {
                        if (ThreadPool.QueueUserWorkItem(new WaitCallback(RunTask), t))
                        {
                            queuedTasks++;
                        }
                        else
                        {
                            throw new ArgumentException("Thread pool rejected work item");
                        }
                    }
                }
            }
        }

        private void RunTask(object state)
        {
            T task = (T) state;
            try
            {
                task.Run();
            }
            catch (Exception e)
            {
                // The task's own handler runs first, then any OnException subscribers; the
                // exception is not rethrown.
                task.OnException(e);

                if (OnException != null)
                {
                    OnException(task, e);
                }
            }
            lock (queue)
            {
                queuedTasks--;
                // Clamped at zero because Dispose resets the count while submitted tasks may still
                // finish later.
                queuedTasks = Math.Max(0, queuedTasks);
                SubmitNextTaskToThreadPool();
            }
        }

        public void Dispose()
        {
            lock (queue)
            {
                queuedTasks = 0;
                foreach(T task in queue )
                {
                    task.ForceCancel();
                }
                queue.Clear();
            }
        }
    }
}
