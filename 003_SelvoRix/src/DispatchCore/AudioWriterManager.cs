/*
 * Keeps one open wave file per AudioID while a call's audio arrives. BeginAudioStream opens the
 * file and stores it in a holder. WriteAudioStream appends PCM packets in index order.
 * EndAudioStream closes the file and raises OnFinishedWriting with its path. A timer started in
 * the constructor closes streams that stopped receiving writes, and all dictionary access goes
 * through a lock on the dictionary.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace DispatchCore
{
	public class AudioWriterManager : IDisposable
	{
		public event AudioWriterFinishedWriting OnFinishedWriting;

		/// <summary>
		/// The field is static and writable, so changing it alters the timeout for every manager at
		/// once.
		/// </summary>
		public static System.TimeSpan WRITE_STREAM_TIMEOUT = System.TimeSpan.FromSeconds(10);

		private readonly System.Collections.Generic.Dictionary<TurboVUi.AudioID, AudioWriterHolder> fileHash = new Dictionary<TurboVUi.AudioID, AudioWriterHolder>();
		private readonly System.Threading.Timer cleanupTimer;

		public AudioWriterManager()
		{
            FileLogLib.FileLog.Debug("AudioWriterManager started");
			this.fileHash = new Dictionary<TurboVUi.AudioID, AudioWriterHolder>();
			// With a due time of zero the first sweep runs at once, then every 5 s on a
			// thread-pool thread, which is why the dictionary is locked.
			cleanupTimer = new Timer(this.cleanupTimerCallback, null, System.TimeSpan.Zero, System.TimeSpan.FromSeconds(5));
		}

		private void cleanupTimerCallback(object target)
		{
			this.RemovedTimedOutStreams();
		}

        private void RemovedTimedOutStreams()
        {
            lock (this.fileHash)
            {
                // The keys are copied first because RemoveAudioWriter deletes from the dictionary,
                // which would break an enumeration over Keys. Streams closed here raise no
                // OnFinishedWriting.
                var audioIDs = new TurboVUi.AudioID[this.fileHash.Keys.Count];
                this.fileHash.Keys.CopyTo(audioIDs, 0);
                foreach (var audioid in audioIDs)
                {
                    if (this.fileHash[audioid].IsStreamTimedOut)
                    {
						this.RemoveAudioWriter(audioid);
                    }
                }
			}
		}

        /// <summary>
        /// Disposing the holder closes its file. The holder is returned so EndAudioStream can
        /// report its path; null means the id had no stream.
        /// </summary>
        private AudioWriterHolder RemoveAudioWriter(TurboVUi.AudioID audioID)
        {
            lock (this.fileHash)
            {
                if (this.fileHash.ContainsKey(audioID))
                {
                    var aw = this.fileHash[audioID];
                    this.fileHash.Remove(audioID);
                    aw.Dispose();
                    return aw;
                }

                return null;
            }
        }

        private AudioWriterHolder GetAudioWriter(TurboVUi.AudioID audioID)
        {
            lock (this.fileHash)
            {
                if (this.fileHash.ContainsKey(audioID))
                {
                    return this.fileHash[audioID];
                }
            }

            return null;
        }

        public bool AudioIDHasStream(TurboVUi.AudioID audioID)
        {
            return this.GetAudioWriter(audioID) != null;
        }

        private void AddAudioWriter(TurboVUi.AudioID audioID, AudioWriterHolder holder)
        {
            lock (this.fileHash)
            {
                this.fileHash[audioID] = holder;
            }
        }

        public void BeginAudioStream(string filePath, TurboVUi.AudioID audioId)
		{
            if (audioId == null)
            {
                throw new ArgumentNullException("AudioID cannot be null.");
            }

            if (filePath == null)
            {
				throw new System.ArgumentNullException("Cannot write to null file path.");
            }

            // A second begin for an id that is already writing is ignored, so the first file keeps
            // receiving the audio.
            if (!this.AudioIDHasStream(audioId))
            {
                // The file is mono, with rate and bit depth read from the global settings when the
                // stream begins.
                NAudio.Wave.WaveFormat format = new NAudio.Wave.WaveFormat(Shared.GlobalAudioSettings.AudioSettings.SamplesPerSecond,
																			 Shared.GlobalAudioSettings.AudioSettings.BitsPerSample,
																			 1);
                NAudio.Wave.WaveFileWriter file = null;
                try
                {
                    var directoryName = System.IO.Path.GetDirectoryName(filePath);
                    if (!System.IO.Directory.Exists(directoryName))
                    {
                        System.IO.Directory.CreateDirectory(directoryName);
                    }

                    file = new NAudio.Wave.WaveFileWriter(filePath, format);
                }
                catch (Exception ex)
				{
					// A failure in making the directory or creating the file comes out as an
					// IOException naming the path, with the cause as its inner exception.
					throw new System.IO.IOException("Unable to open file for audio write: '" + filePath + "'", ex);
                }

                if (file != null)
				{
                    var ah = new AudioWriterManager.AudioWriterHolder(filePath, file);
					this.AddAudioWriter(audioId, ah);
				}
            }
		}

        public void WriteAudioStream(TurboVUi.AudioID audioId, ushort idx, byte[] pcmData)
        {
            if (audioId == null)
            {
                throw new ArgumentNullException("AudioID cannot be null.");
            }

			if (pcmData == null)
			{
				throw new System.ArgumentNullException("PCM audio cannot be null.");
			}

            AudioWriterHolder aw = this.GetAudioWriter(audioId);
			// Indexes must rise. LastIndex starts at -1, so idx 0 passes first. After idx 5, a
			// repeated 5 or a late 4 is dropped. A write for an id with no stream is ignored
			// silently. Each accepted write also resets the idle timeout.
			if (aw != null && idx > aw.LastIndex)
			{
                aw.LastIndex = idx;
                aw.MostRecentWrite = System.DateTime.Now;
                aw.Stream.Write(pcmData, 0, pcmData.Length);
			}
        }

        public void EndAudioStream(TurboVUi.AudioID aid)
        {
            if (aid == null)
            {
                throw new ArgumentNullException("AudioID cannot be null.");
            }

            AudioWriterHolder writer = this.RemoveAudioWriter(aid);
            // The event fires only when a stream was actually open for the id.
            if (writer != null && this.OnFinishedWriting != null)
            {
                this.OnFinishedWriting.Invoke(aid, writer.Path);
            }
        }

        public void CloseAllStreams()
        {
            lock (this.fileHash)
            {
                // GetAudioWriter takes the same lock again, which a monitor allows on its owning
                // thread. Clearing after the loop keeps the dictionary unchanged while its keys
                // are enumerated.
                foreach (var audioID in this.fileHash.Keys)
                {
                    this.GetAudioWriter(audioID).Dispose();
                }

                this.fileHash.Clear();
			}
        }

		public TurboVUi.AudioID[] AllWritingAudioID
		{
			get
			{
                lock (this.fileHash)
				{
					TurboVUi.AudioID[] ids = new TurboVUi.AudioID[this.fileHash.Keys.Count];
                    this.fileHash.Keys.CopyTo(ids, 0);
					return ids;
				}
			}
		}

        public void Dispose()
        {
            // The timer is disposed first so no new sweep starts while the streams are closed.
            this.cleanupTimer.Dispose();
            this.CloseAllStreams();
        }

        ~AudioWriterManager()
        {
            System.GC.SuppressFinalize(this);
            this.Dispose();
        }

		private class AudioWriterHolder : System.IDisposable
        {
            public bool IsStreamTimedOut
            {
                get
                {
                    var ts = System.DateTime.Now - MostRecentWrite;
                    // A negative span, such as after the clock is set back, also counts as timed
                    // out, so such a stream is not held open.
                    return ts < System.TimeSpan.Zero || ts >= AudioWriterManager.WRITE_STREAM_TIMEOUT;
                }
            }

            public System.DateTime MostRecentWrite { get; set; }
            public string Path { get; private set; }
            public Shared.AsyncFileStream Stream { get; private set; }
			public int LastIndex { get; set; }

            public AudioWriterHolder(string filepath, System.IO.Stream stream)
            {
                // The writer has made the file anew already: deleting it here would drop the
                // recording where an open file can be deleted.
                this.Path = filepath;
                // Starting at -1 lets an index of 0 pass the idx > LastIndex check.
                this.LastIndex = -1;
                this.Stream = new Shared.AsyncFileStream(stream);
                this.MostRecentWrite = System.DateTime.Now;
            }   

            public void Dispose()
            {
                try
				{
					this.Stream.Close();
                }
                catch (Exception e)
                {
                    // Close errors are logged and swallowed so that removal and CloseAllStreams
                    // carry on with the other streams.
                    FileLogLib.FileLog.Error(e.StackTrace);
                }
            }
        }
    }
}
