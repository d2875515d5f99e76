using System;
using System.Threading;
using D3DView;

/// <summary>
/// One channel of an input device, recorded from the moment it is opened until it is closed:
/// each block of the channel's samples, at the gain, goes to the receiver.
/// </summary>
public class ExternalInputControl : IDisposable
{
    // The rate of the phone system streams.
    private const int SampleRate = 16000;
    private const int BUFFERS = 4;

    private readonly string device;
    private readonly int channel;
    private readonly WaveformStreamReceiver receiver;
    private readonly int interval;
    private volatile float gain = 1.0f;
    private volatile bool recording;
    private Thread recordThread;

    internal ExternalInputControl(string device, int channel, WaveformStreamReceiver receiver, int interval)
    {
        this.device = device;
        this.channel = channel;
        this.receiver = receiver;
        this.interval = Math.Max(1, interval);
        this.recording = true;
        this.recordThread = new Thread(this.RecordThread);
        this.recordThread.IsBackground = true;
        this.recordThread.Start();
    }

    public void setGain(float decibels)
    {
        this.gain = (float)Math.Pow(10.0, decibels / 20.0);
    }

    public void Dispose()
    {
        this.recording = false;
        if (this.recordThread != null)
        {
            this.recordThread.Join();
            this.recordThread = null;
        }
    }

    private unsafe void RecordThread()
    {
        WaveNativeMethods.WAVEFORMATEX format = WaveNativeMethods.StereoFormat(SampleRate);
        IntPtr handle;
        uint result = WaveNativeMethods.waveInOpen(out handle, WaveNativeMethods.WAVE_MAPPER, ref format, IntPtr.Zero, IntPtr.Zero, WaveNativeMethods.CALLBACK_NULL);
        Logger.LoggerClient.Log.LogInformation("CTesterInterface", "ExternalInputControl::Open(" + this.device + ", channel " + this.channel + ") = " + result);
        if (result != 0)
        {
            return;
        }

        int frames = SampleRate * this.interval / 1000;
        short[] block = new short[frames];
        WaveNativeMethods.WAVEHDR* headers = WaveNativeMethods.NewHeaders(BUFFERS, frames);
        for (int i = 0; i < BUFFERS; i++)
        {
            WaveNativeMethods.waveInPrepareHeader(handle, headers + i, (uint)sizeof(WaveNativeMethods.WAVEHDR));
            WaveNativeMethods.waveInAddBuffer(handle, headers + i, (uint)sizeof(WaveNativeMethods.WAVEHDR));
        }
        WaveNativeMethods.waveInStart(handle);
        int next = 0;
        while (this.recording)
        {
            // Buffers come back in the order they were added.
            WaveNativeMethods.WAVEHDR* header = headers + next;
            while (this.recording && (Volatile.Read(ref header->dwFlags) & WaveNativeMethods.WHDR_DONE) != 0)
            {
                int count = (int)header->dwBytesRecorded / 4;
                float factor = this.gain;
                for (int i = 0; i < count; i++)
                {
                    block[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, header->lpData[2 * i + this.channel] * factor));
                }
                if (this.receiver != null && count > 0)
                {
                    this.receiver.Receive(block, 0, count);
                }
                WaveNativeMethods.waveInAddBuffer(handle, header, (uint)sizeof(WaveNativeMethods.WAVEHDR));
                next = (next + 1) % BUFFERS;
                header = headers + next;
            }
            Thread.Sleep(Math.Max(1, this.interval / 2));
        }

        WaveNativeMethods.waveInReset(handle);
        for (int i = 0; i < BUFFERS; i++)
        {
            WaveNativeMethods.waveInUnprepareHeader(handle, headers + i, (uint)sizeof(WaveNativeMethods.WAVEHDR));
        }
        WaveNativeMethods.waveInClose(handle);
        WaveNativeMethods.DeleteHeaders(headers, BUFFERS);
    }
}
