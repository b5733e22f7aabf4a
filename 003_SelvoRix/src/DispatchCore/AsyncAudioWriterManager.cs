/*
 * Wraps AudioWriterManager so that begin, write and end calls return at once: each call is queued
 * as a task on a SerialTaskQueue and carried out later against the one inner manager. Only the
 * begin step is retried on failure; a backlog over 500 tasks is thrown away.
 */
using System;

namespace DispatchCore
{
    public class AsyncAudioWriterManager : IDisposable
    {
        private AudioWriterManager man = new AudioWriterManager();
        private SerialTaskQueue scheduler = new SerialTaskQueue();

        public AsyncAudioWriterManager()
        {
            
        }

        ~AsyncAudioWriterManager()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            if (man != null)
            {
                man.Dispose();
                man = null;
            }
        }

        private void QueueTask(System.Action action)
        {
            scheduler.Enqueue(new System.Threading.Tasks.Task(action));

            // The check runs after the enqueue, so the 501st pending task clears the whole queue,
            // dropping every begin, write and end still waiting, not only the newest one.
            if (scheduler.Count() > 500)
            {
                FileLogLib.FileLog.Error("The number of queued task exceeds 500. Audio files may not have been saved to disk.");
                scheduler.ClearAllTasks();
            }
        }

        public void BeginAudioStream(string filePath, TurboVUi.AudioID audioId)
        {
            this.QueueTask(() => this.BeginAudioStreamAsync(filePath, audioId));
        }

        private void BeginAudioStreamAsync(string filePath, TurboVUi.AudioID audioId)
        {
            var e = this.TryBeginAudioStreamAsync(filePath, audioId);
            if (e != null)
            {
                FileLogLib.FileLog.Error("Tried to save file 3 times and failed: " + filePath);
            }
        }

        /// <summary>
        /// Makes up to three attempts and returns null on the first success, or else the last
        /// exception. It sleeps one second after each failure, including the third, so a file that
        /// never opens holds its task about three seconds.
        /// </summary>
        private Exception TryBeginAudioStreamAsync(string filePath, TurboVUi.AudioID audioId)
        {
            Exception lastException = null;

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    this.man.BeginAudioStream(filePath, audioId);
                    return null;
                }
                catch (Exception e)
                {
                    lastException = e;
                }

                System.Threading.Thread.Sleep(1000);
            }

            return lastException;
        }

        public void WriteAudioStream(TurboVUi.AudioID audioId, ushort idx, byte[] pcmData)
        {
            this.QueueTask(() => man.WriteAudioStream(audioId, idx, pcmData));
        }

        public void EndAudioStream(TurboVUi.AudioID aid)
        {
            this.QueueTask(() => man.EndAudioStream(aid));
        }
    }
}
