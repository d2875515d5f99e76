namespace D3DView
{
    /// <summary>
    /// The end of an audio stream that a WaveformView shows: whoever plays or records the stream
    /// hands it each block of mono 16-bit samples, on its own thread.
    /// </summary>
    public class WaveformStreamReceiver
    {
        private readonly WaveformView view;

        public WaveformStreamReceiver(WaveformView view)
        {
            this.view = view;
        }

        public void Receive(short[] samples, int offset, int count)
        {
            this.view.AddSamples(samples, offset, count);
        }
    }
}
