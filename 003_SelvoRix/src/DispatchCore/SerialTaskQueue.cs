using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DispatchCore
{
    /// <summary>
    /// Runs the tasks given to it one after the other, in the order they came, on a thread of the
    /// pool.
    /// </summary>
    public class SerialTaskQueue
    {
        private readonly Queue<Task> tasks = new Queue<Task>();
        private bool running;

        public void Enqueue(Task task)
        {
            lock (tasks)
            {
                tasks.Enqueue(task);
                if (!running)
                {
                    running = true;
                    ThreadPool.QueueUserWorkItem(state => Run());
                }
            }
        }

        private void Run()
        {
            while (true)
            {
                Task task;
                lock (tasks)
                {
                    if (tasks.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    task = tasks.Dequeue();
                }
                task.RunSynchronously();
            }
        }

        /// <summary>
        /// The tasks that wait.
        /// </summary>
        public int Count()
        {
            lock (tasks)
            {
                return tasks.Count;
            }
        }

        public void ClearAllTasks()
        {
            lock (tasks)
            {
                tasks.Clear();
            }
        }
    }
}
