using System;
using System.Collections.Concurrent;
using System.Threading;
using FileLogLib;

namespace Shared
{
    /// <summary>
    /// Work that a pool runs on one of its threads.
    /// </summary>
    public interface ITaskItem
    {
        void AsyncProcessTask();

        void Cancel();
    }

    /// <summary>
    /// The outcome of a task, handed to the callback given with it.
    /// </summary>
    public class TaskResult
    {
        private readonly ITaskItem item;
        private readonly Exception error;

        public TaskResult(ITaskItem item, Exception error)
        {
            this.item = item;
            this.error = error;
        }

        /// <summary>
        /// The task that was run; throws what the task threw, if it failed.
        /// </summary>
        public ITaskItem Finish()
        {
            if (error != null)
            {
                throw new Exception("The task failed.", error);
            }
            return item;
        }
    }

    public interface IThreadPool : IDisposable
    {
        /// <summary>
        /// Runs the task, then the callback with its result, on a thread of the pool.
        /// </summary>
        void QueueUserWorkItem(ITaskItem item, Action<TaskResult> finished);
    }

    /// <summary>
    /// A pool of one background thread that runs the tasks one after the other in the order they
    /// were queued. A callback that throws is logged, and the thread goes on with the next task.
    /// </summary>
    public class SingleThreadPool : IThreadPool
    {
        private readonly BlockingCollection<Tuple<ITaskItem, Action<TaskResult>>> queue = new BlockingCollection<Tuple<ITaskItem, Action<TaskResult>>>();

        public SingleThreadPool()
        {
            new Thread(Run) { IsBackground = true, Name = "SingleThreadPool" }.Start();
        }

        public void QueueUserWorkItem(ITaskItem item, Action<TaskResult> finished)
        {
            queue.Add(Tuple.Create(item, finished));
        }

        private void Run()
        {
            foreach (Tuple<ITaskItem, Action<TaskResult>> work in queue.GetConsumingEnumerable())
            {
                Exception error = null;
                try
                {
                    work.Item1.AsyncProcessTask();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                try
                {
                    work.Item2(new TaskResult(work.Item1, error));
                }
                catch (Exception ex)
                {
                    FileLog.Error("A thread pool callback failed: " + ex);
                }
            }
        }

        /// <summary>
        /// Ends the thread once the task it runs is done; the tasks still queued are cancelled and
        /// not run.
        /// </summary>
        public void Dispose()
        {
            queue.CompleteAdding();
            while (queue.TryTake(out Tuple<ITaskItem, Action<TaskResult>> work))
            {
                work.Item1.Cancel();
            }
        }
    }
}
