/*
 * Draws a vertical level meter for whichever monitored recorder is currently recording. Recorder
 * state changes start or stop a DirectSound capture. Each captured buffer is turned into a dB
 * value and added to a short rolling queue, and the control is then repainted. Painting stacks
 * blocks from MinDb upward, coloured green, yellow or red, and adds a peak marker taken from the
 * queue maximum. It fills every block red if no data has arrived after a short start-up grace
 * period. The capture handle, the queue and the flags are shared across threads and guarded by
 * lock(this).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace TurboVUiAudioLib
{
    public class MiniVUMeter2 : System.Windows.Forms.UserControl
    {
        private SlimDirectSoundAudio.DSRecorder waveInRecorder = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Gain applied to the samples before the dB is computed; at the default of 1 the level is
        /// unchanged.
        /// </summary>
        public float AudioMultiplierBeforeTransmit { get; set; } = 1f; 
        private System.Drawing.Drawing2D.GraphicsPath borderPath = new System.Drawing.Drawing2D.GraphicsPath();
        private System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath();

        private List<TurboVUiRecorder> recorders = new List<TurboVUiRecorder>();
        private System.Timers.Timer updateTimer = new Timer();
        private bool hasSeenData = false;
        private TimeSpan bufferLen = TimeSpan.FromMilliseconds(50);
        private DateTime startRecording = DateTime.MinValue;
        /// <summary>
        /// Holds the most recent dB readings, trimmed to MaxQueueSize, and supplies the peak
        /// marker.
        /// </summary>
        private Queue<double> maxQueue = new Queue<double>();
         
        private int MaxQueueSize = 20;

        /// <summary>
        /// The -9999 sentinel is below MinDb, so no block counts as lit until a real reading
        /// arrives.
        /// </summary>
        private double currentDB = -9999;
        /// <summary>
        /// Zones: blocks below -11 dB are green, from -11 up to -4 dB yellow, and at -4 dB or above
        /// red.
        /// </summary>
        private const float MinDb = -28;
        private const float MaxGreenDb = -11;
        private const float MaxYellowDb = -4F;
        private const float MaxDb = -1;

        public MiniVUMeter2()
        {
            InitializeComponent();

            this.SizeChanged += MiniVUMeter_SizeChanged; ;

            // 50 ms gives an interval of 100 ms. Because AutoReset is false, each StartRec
            // produces one repaint after the 50 ms grace in IsMissingMicData has passed, so the
            // red "no data" state appears even if no callback ever arrives.
            updateTimer.Interval = (int)bufferLen.Milliseconds * 2;
            updateTimer.AutoReset = false;
            updateTimer.Elapsed += UpdateTimer_Elapsed;
        }

        private void MiniVUMeter_SizeChanged(object sender, EventArgs e)
        {
            int BorderSize = 5;
            int BorderPadding = 2;

            this.borderPath = Selravel.Util.RoundedRectangle.Create(0, 0, this.Width - 1, this.Height - 1, BorderSize, Selravel.Util.RoundedRectangle.RectangleCorners.All);
            this.clipPath = Selravel.Util.RoundedRectangle.Create(BorderPadding, BorderPadding, this.Width - (BorderPadding * 2), this.Height - (BorderPadding * 2), BorderSize - 1, Selravel.Util.RoundedRectangle.RectangleCorners.All);
        }

        public void MonitorRecorder(TurboVUiRecorder rec)
        {
            lock (this)
            {
                // Duplicates are ignored, so a recorder's state handler is never subscribed twice.
                if (recorders.Contains(rec) == false)
                {
                    recorders.Add(rec);
                    rec.OnRecorderStateChange += (state, aid) => Rec_OnRecorderStateChange(rec, state, aid);
                }
            }
        }

        private void Rec_OnRecorderStateChange(TurboVUiRecorder rec, RECORDERSTATE state, TurboVUi.AudioID aid)
        {
            // Every state change re-scans all monitored recorders rather than looking only at the
            // one that raised the event.
            TurboVUiRecorder activeRecorder = GetActiveRecorder();

            if (activeRecorder != null)
            {
                StartRec(activeRecorder);
            }
            else
            {
                StopRec();
                currentDB = -9999;
            }
        }

        private TurboVUiRecorder GetActiveRecorder()
        {
            lock (this)
            {
                // Expects at most one recorder to be recording at a time; SingleOrDefault throws
                // InvalidOperationException if two are.
                return recorders.Where(r => r.state == RECORDERSTATE.RECORDING).SingleOrDefault();
            }
        }

        private void StartRec(TurboVUiRecorder activeRecorder)
        {
            lock (this)
            {
                // A running capture is left as it is, even if a different recorder has become the
                // active one.
                if (this.waveInRecorder != null)
                {
                    return;
                }

                maxQueue.Clear();
                this.hasSeenData = false;
                currentDB = -9999;

                //must match server
                SlimDX.Multimedia.WaveFormat fmt = new SlimDX.Multimedia.WaveFormat();
                fmt.FormatTag = SlimDX.Multimedia.WaveFormatTag.Pcm; //PCM
                fmt.SamplesPerSecond = 8000; //8K sample rate.  
                fmt.BitsPerSample = 16;
                fmt.Channels = 1;//mono 
                // 16 / 8 * 1 gives 2 bytes per frame, so AverageBytesPerSecond is 8000 * 2 =
                // 16000.
                fmt.BlockAlignment = (short)(fmt.BitsPerSample / 8 * fmt.Channels);
                fmt.AverageBytesPerSecond = fmt.SamplesPerSecond * fmt.BlockAlignment;
                DirectSoundInputDevice did = activeRecorder.DeviceId as DirectSoundInputDevice;

                this.waveInRecorder = new SlimDirectSoundAudio.DSRecorder(did.Device.DirectSoundId, fmt, 6, bufferLen, 
                    SlimDirectSoundAudio.ThreadPoolNotificationManager.Instance);


                this.waveInRecorder.OnRecordData += WaveInRecorder_OnRecordData;
                this.waveInRecorder.Start();

                this.Invalidate();
                

                // Marks the start of the grace period that IsMissingMicData measures against.
                startRecording = DateTime.UtcNow;
                updateTimer.Start();
            }
        }

        private void StopRec()
        {
            lock (this)
            {
                if (this.waveInRecorder != null)
                {
                    
                    // The handler is unsubscribed before Dispose so no callback reaches the meter
                    // after the capture is released.
                    this.waveInRecorder.OnRecordData -= WaveInRecorder_OnRecordData;
                    this.waveInRecorder.Dispose();
                    waveInRecorder = null;
                    this.hasSeenData = false;

                    maxQueue.Clear();
                }
            }

            this.Invalidate(); 
        }

        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Computes the RMS over the even-indexed samples only, divided by half the length using
        /// integer division. For example, [0.5, x, 0.5, x] gives sqrt(0.5 / 2) = 0.5, and 20 *
        /// log10(0.5) ≈ -6.02 dB. All-zero input gives -Infinity, which lights no blocks.
        /// </summary>
        double getDecibelsNorm(float[] samples)
        {
            double sum = 0;
            // calculate RMS average volume
            for (int i = 0; i < samples.Length; i = i + 2)
            {
                sum += samples[i] * samples[i];
            }
            double rms = Math.Sqrt(sum / (double)(samples.Length / 2));

            // convert RMS to decibels
            double db = 20 * Math.Log10(rms);
            return db;
        }

        private void WaveInRecorder_OnRecordData(byte[] data)
        {
            //audio data passed here has already been processed by percussion handler
            this.hasSeenData = true;
            // The sample width comes from the global settings, not from fmt, so that setting must
            // match the 16-bit capture format for the decoding to be correct.
            int bitsPerSample = Shared.GlobalAudioSettings.AudioSettings.BitsPerSample;

            // Raw bytes are converted to normalised floats, scaled by
            // AudioMultiplierBeforeTransmit and then clamped.
            float[] floats = DSPUtility.AudioUtil.Clamp(DSPUtility.AudioUtil.ScaleAudio(DSPUtility.AudioUtil.RawToNorm(data, bitsPerSample), 
                this.AudioMultiplierBeforeTransmit));
            currentDB = getDecibelsNorm(floats);

            lock (this)
            {
                maxQueue.Enqueue(currentDB);

                while (maxQueue.Count > MaxQueueSize)
                {
                    maxQueue.Dequeue();
                }
            }

            this.Invalidate();
        }

        private void MiniVUMeter_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            PaintMeter(e.Graphics);
        }

        private bool IsRecorderEnabled()
        {
            lock (this)
            {
                return this.waveInRecorder != null;
            }
        }


        /// <summary>
        /// Reports missing data only once bufferLen (50 ms) has passed since capture started
        /// without any callback.
        /// </summary>
        private bool IsMissingMicData()
        {
            if (DateTime.UtcNow.Subtract(startRecording) < bufferLen)
            {
                return false; //still starting.  
            }

            return this.hasSeenData == false;
        }

        /// <summary>
        /// Returns null until the queue holds a full MaxQueueSize readings.
        /// </summary>
        private double? GetQueueAverage()
        {
            lock (this)
            {
                if (maxQueue.Count < this.MaxQueueSize)
                {
                    return null;
                }

                return maxQueue.Average();
            }
        }

        /// <summary>
        /// Returns null when the queue is empty, which suppresses the peak marker.
        /// </summary>
        private double? GetQueueMax()
        {
            lock (this)
            {
                if (maxQueue.Count <= 0)
                {
                    return null;
                }

                return maxQueue.Max();
            }
        }

        private void PaintMeter(System.Drawing.Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int blockHeight = 5;
            int blockPadding = 2;
            int xLocation = this.Padding.Left;
            int blockWidth = this.Width - this.Padding.Horizontal;
            //sums to same as level below it.  
            float level = MiniVUMeter2.MinDb;
            // For a height of 176: 27 dB / (176 / 7 = 25) gives 1.08 dB per block. The loop draws
            // 26 blocks (i = 0..175), so the top block sits at -28 + 25 * 1.08 = -1 dB.
            float levelIncrement = (MiniVUMeter2.MaxDb - MiniVUMeter2.MinDb) / (float)(this.Height / (blockHeight + blockPadding));

            var queueMax = GetQueueMax();
            bool maxDrawn = false;
            for (int i = 0; i <= this.Height; i = i + blockHeight + blockPadding)
            {
                System.Drawing.Color color;
                // Missing data overrides the level, and every block is painted red.
                if (IsRecorderEnabled() && IsMissingMicData())
                {
                    color = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red);
                }
                else if (level < currentDB || (IsRecorderEnabled() && this.hasSeenData && i == 0)) //always show bottom green meter if recorder is enabled
                {
                    color = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Green);

                    if (level >= MiniVUMeter2.MaxGreenDb)
                    {
                        color = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Yellow);
                    }
                    if (level >= MiniVUMeter2.MaxYellowDb)
                    {
                        color = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red);
                    }
                }
                else
                {
                    color = System.Drawing.Color.FromArgb(10, System.Drawing.Color.Black);
                }



                using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(color))
                {
                    g.FillRectangle(myBrush, xLocation, this.Height - i - blockHeight - 1, blockWidth, blockHeight);
                }

                // The marker is drawn once, at the first block whose level reaches the queue
                // maximum, and only while the peak is at or above the current reading. For
                // example, with a peak of -10 and a current reading of -20, a blue 3 px line lands
                // on the first block at -10 dB or above.
                if (queueMax != null && maxDrawn == false && level >= queueMax && level >= MiniVUMeter2.MinDb && queueMax >= currentDB)
                {
                    System.Drawing.Color color1 = System.Drawing.Color.FromArgb(255, System.Drawing.Color.Blue);
                    if (level >= MaxYellowDb)
                    {
                        color1 = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red);
                    }

                    using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(color1))
                    {
                        g.FillRectangle(myBrush, xLocation, this.Height - i - blockHeight - 1, blockWidth, 3);
                    }
                    maxDrawn = true;
                }

                level += levelIncrement;
            }
        }

        /// <summary>
        /// The timer is stopped before the capture is released so that no further Elapsed repaint
        /// follows disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                updateTimer.Stop();
                updateTimer.Dispose();
                StopRec();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering is enabled here, and Paint is wired to MiniVUMeter_Paint, which is the
        /// only route into PaintMeter.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MiniVUMeter2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.DoubleBuffered = true;
            this.Name = "MiniVUMeter2";
            this.Size = new System.Drawing.Size(74, 176);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MiniVUMeter_Paint);
            this.ResumeLayout(false);

        }
    }
}
