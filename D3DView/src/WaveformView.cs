using System;
using System.Drawing;
using System.Windows.Forms;

namespace D3DView
{
    /// <summary>
    /// Shows an audio stream as a waveform that scrolls from right to left: each column is one
    /// short block of samples, drawn as a line from its peak above the middle to its peak below it
    /// in the fore colour. The original drew with Direct3D; this draws with GDI+. Samples arrive
    /// through a WaveformStreamReceiver on any thread; after Start the view redraws itself while
    /// new ones come in.
    /// </summary>
    public class WaveformView : Panel
    {
        // One column is 10 ms of audio at the 16 kHz of the phone system streams.
        private const int SamplesPerColumn = 160;
        private const int MaxColumns = 4096;
        private const int FrameInterval = 40;

        private readonly object sync = new object();
        // Ring of column peaks, 0 to 1; next is the column the newest samples go to.
        private readonly float[] peaks = new float[MaxColumns];
        private int next;
        private int samplesInColumn;
        private bool changed;
        private Timer frameTimer;

        public WaveformView()
        {
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        /// <summary>
        /// Starts redrawing the view whenever samples have come in since the last frame.
        /// </summary>
        public void Start()
        {
            if (this.frameTimer == null)
            {
                this.frameTimer = new Timer();
                this.frameTimer.Interval = FrameInterval;
                this.frameTimer.Tick += new EventHandler(this.OnFrame);
            }
            this.frameTimer.Start();
        }

        internal void AddSamples(short[] samples, int offset, int count)
        {
            lock (this.sync)
            {
                for (int i = offset; i < offset + count; i++)
                {
                    float level = Math.Abs(samples[i] / 32768f);
                    if (level > this.peaks[this.next])
                    {
                        this.peaks[this.next] = level;
                    }
                    if (++this.samplesInColumn == SamplesPerColumn)
                    {
                        this.samplesInColumn = 0;
                        this.next = (this.next + 1) % MaxColumns;
                        this.peaks[this.next] = 0f;
                    }
                }
                this.changed = true;
            }
        }

        private void OnFrame(object sender, EventArgs e)
        {
            lock (this.sync)
            {
                if (!this.changed)
                {
                    return;
                }
                this.changed = false;
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = Math.Min(this.ClientSize.Width, MaxColumns);
            int middle = this.ClientSize.Height / 2;
            using (Pen pen = new Pen(this.ForeColor))
            {
                e.Graphics.DrawLine(pen, 0, middle, width, middle);
                lock (this.sync)
                {
                    // The newest column is at the right edge.
                    for (int x = 0; x < width; x++)
                    {
                        float peak = this.peaks[(this.next - (width - 1 - x) + MaxColumns) % MaxColumns];
                        int height = (int)(peak * middle);
                        if (height > 0)
                        {
                            e.Graphics.DrawLine(pen, x, middle - height, x, middle + height);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.frameTimer != null)
            {
                this.frameTimer.Dispose();
                this.frameTimer = null;
            }
            base.Dispose(disposing);
        }
    }
}
