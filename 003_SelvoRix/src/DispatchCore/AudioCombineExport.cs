/*
 * Combines 16-bit mono 11025 Hz PCM wave files, each tagged with its wall-clock start time, into
 * one raw byte buffer. AddFile checks the format and records each file's duration. GetExportList
 * sorts the files and maps their times onto an output timeline, shrinking silent gaps to
 * AudioPadding. Export reads every file and mixes its samples at its mapped offset with
 * AudioCombiner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSPUtility;
using SlimDX.Multimedia;

namespace DispatchCore
{
	public class AudioCombineExport
	{
		private System.Collections.Generic.List<InputAudioFile> files = new System.Collections.Generic.List<InputAudioFile>();

        public AudioCombineExport()
		{
            // The setters are private and nothing else sets them, so these are the only values
            // used: gaps are collapsed, overlapping files are mixed, and 0.2 s separates clips.
            this.SkipEmptyAudioSpace = true;
			this.AllowAudioOverlap = true;
			this.AudioPadding = System.TimeSpan.FromSeconds(0.2);
		}

		public bool SkipEmptyAudioSpace { get; private set; }
		public bool AllowAudioOverlap { get; private set; }
		public System.TimeSpan AudioPadding { get; private set; }

        public void AddFile(string audioFilePath, System.DateTime startTime)
        {
            using (var ws = new SlimDX.Multimedia.WaveStream(audioFilePath))
            {
                SlimDX.Multimedia.WaveFormat format = ws.Format;
                if ((SlimDX.Multimedia.WaveFormatTag)1 != format.FormatTag)
				{
					throw new System.Exception("Wave format must be PCM");
				}

                if (16 != format.BitsPerSample)
				{
					throw new System.Exception("Bits must be 16");
				}

                if (11025 != format.SamplesPerSecond)
				{
					throw new System.Exception("Samples/Second must be 11025");
				}

				if (1 != format.Channels)
				{
					throw new System.Exception("Channels must be 1");
				}

                // The duration comes from the byte count. For example, 22,050 bytes at 22,050
                // bytes per second (11025 Hz × 2 bytes) is 1 s.
                System.TimeSpan length = System.TimeSpan.FromSeconds((double)ws.Length / (double)format.AverageBytesPerSecond);

                this.files.Add(new InputAudioFile(audioFilePath, startTime, length));
			}
        }

        /// <summary>
        /// Gives the bytes needed up to the timeline's end, at 2 bytes per 11025 Hz sample: a last
        /// clip ending at 6.4 s gives 6.4 × 11025 × 2 = 141,120. It throws when no file was added.
        /// </summary>
        public int EstimatedSizeInBytes()
        {
            var exportList = this.GetExportList();
            var totalDuration = System.Linq.Enumerable.Max(exportList, s => s.StartTime + s.Length);
            var seconds = (totalDuration - System.TimeSpan.Zero).TotalSeconds;
            return (int)(seconds * 11025 * 2);
        }

        public byte[] Export()
		{
            AudioCombiner combine = new AudioCombiner();
			foreach (ExportAudioFile file in this.GetExportList())
			{
                this.AddAudioToStream(combine, file);
			}
			var b = combine.GetBytes();
			return AudioUtil.NormToRaw(b, 16);
		}

		private void AddAudioToStream(AudioCombiner ac, ExportAudioFile exportFile)
		{
            using (var stream = new WaveStream(exportFile.Path))
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                
                var audioData = DSPUtility.AudioUtil.RawToNorm(data, 16);
                // For example, a mapped start of 0.2 s at 11025 Hz places the clip at sample 2205.
                int startSample = (int)(exportFile.StartTime.TotalSeconds * stream.Format.SamplesPerSecond);
                ac.Add(audioData, startSample);
            }
		}

		private System.Collections.Generic.IEnumerable<ExportAudioFile> GetExportList()
		{
            // The method is an iterator, so this exception is thrown when the list is first
            // enumerated, not when the method is called.
            if (this.files.Count <= 0)
			{
                throw new System.Exception("No items to export");
			}

            // The files are re-sorted into the field, and the mapping below relies on start times
            // never decreasing.
            this.files = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(this.files, f => f.StartTime));
        
            System.TimeSpan lastAudioPlayTime = System.TimeSpan.Zero;
            // Starting the skip at the first file's offset puts the first file at zero before
            // padding. Example with files at T (3 s) and T+10 s (3 s): the first maps to 0.2 s and
            // ends at 3.2 s. The second lands 9.8 s in, and its 6.6 s gap shrinks to the 0.2 s
            // padding, so it maps to 3.4 s.
            System.TimeSpan timeSkipped = files[0].StartTime - System.DateTime.MinValue;

            foreach (InputAudioFile file in this.files)
			{
                System.TimeSpan start = (file.StartTime - System.DateTime.MinValue) - timeSkipped;
				if (start >= lastAudioPlayTime)
				{
                    if (this.SkipEmptyAudioSpace)
					{
                        timeSkipped += start - lastAudioPlayTime + this.AudioPadding;
                        start = lastAudioPlayTime + this.AudioPadding;
					}
				}
				else
				{
                    // When overlap is allowed, the file keeps its earlier start and is mixed over
                    // the previous clip. Otherwise it is pushed just past the latest end.
                    if (!this.AllowAudioOverlap)
					{
                        start = lastAudioPlayTime + this.AudioPadding;
					}
				}

				// Only the latest end counts, so a short clip inside a longer one does not pull
				// the timeline back.
				if (start + file.Length > lastAudioPlayTime)
				{
                    lastAudioPlayTime = start + file.Length;
				}

                ExportAudioFile eaf = new ExportAudioFile(file.Path, start, file.Length);
                yield return eaf;
			}

            yield break;
		}
	}

	internal class InputAudioFile
	{
		public string Path { get; private set; }
        public System.DateTime StartTime { get; private set; }
        public System.TimeSpan Length { get; private set; }

        public InputAudioFile(string path, System.DateTime startTime, System.TimeSpan len)
		{
			this.Path = path;
			this.StartTime = startTime;
			this.Length = len;
		}
	}

	internal class ExportAudioFile
	{
		public string Path { get; private set; }
        public System.TimeSpan StartTime { get; private set; }
        public System.TimeSpan Length { get; private set; }

        public ExportAudioFile(string path, System.TimeSpan startTime, System.TimeSpan len)
		{
			this.Path = path;
			this.StartTime = startTime;
			this.Length = len;
		}
	}
}
