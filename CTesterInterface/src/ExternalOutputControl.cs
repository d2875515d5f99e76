using System;
using System.IO;
using System.Text;
using System.Threading;
using D3DView;

/// <summary>
/// A sound played on an output device: Open loads a 16-bit PCM WAV file (its channels mixed to
/// one), Play plays it on from where it stands, Pause stops it there. The sound goes to the
/// stream's channel of the device, or to both on a plain output, at the gain, and the receiver
/// (if any) is handed what is played. OnPlaybackStopped is raised, on the player's thread, when
/// the sound has played to its end.
/// </summary>
public class ExternalOutputControl : IDisposable
{
    public delegate void OnPlaybackStoppedHandler();

    public event OnPlaybackStoppedHandler OnPlaybackStopped;

    private const int BUFFERS = 4;

    private readonly string device;
    private readonly int channel;
    private readonly WaveformStreamReceiver receiver;
    private readonly int interval;
    private readonly object sync = new object();
    private short[] samples = new short[0];
    private int sampleRate = 16000;
    private int position;
    private volatile float gain = 1.0f;
    private volatile bool playing;
    private Thread playThread;

    /// <summary>
    /// channel is the phone system channel (0 left, 1 right), or -1 for both.
    /// </summary>
    internal ExternalOutputControl(string device, int channel, WaveformStreamReceiver receiver, int interval)
    {
        this.device = device;
        this.channel = channel;
        this.receiver = receiver;
        this.interval = Math.Max(1, interval);
    }

    public void Open(string file)
    {
        this.Pause();
        using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
        {
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
            {
                throw new InvalidDataException("Not a RIFF file: " + file);
            }
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
            {
                throw new InvalidDataException("Not a WAVE file: " + file);
            }
            int channels = 0;
            while (true)
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                if (chunk == "fmt ")
                {
                    short format = reader.ReadInt16();
                    channels = reader.ReadInt16();
                    int rate = reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt16();
                    short bits = reader.ReadInt16();
                    if (format != 1 || bits != 16 || channels < 1)
                    {
                        throw new InvalidDataException("Only 16-bit PCM is played: " + file);
                    }
                    this.sampleRate = rate;
                    size -= 16;
                }
                else if (chunk == "data")
                {
                    int frames = size / 2 / channels;
                    short[] mixed = new short[frames];
                    for (int i = 0; i < frames; i++)
                    {
                        int sum = 0;
                        for (int c = 0; c < channels; c++)
                        {
                            sum += reader.ReadInt16();
                        }
                        mixed[i] = (short)(sum / channels);
                    }
                    this.samples = mixed;
                    this.position = 0;
                    return;
                }
                // Chunks are padded to an even size.
                reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
            }
        }
    }

    public void Play()
    {
        lock (this.sync)
        {
            if (this.playThread != null)
            {
                return;
            }
            this.playing = true;
            this.playThread = new Thread(this.PlayThread);
            this.playThread.IsBackground = true;
            this.playThread.Start();
        }
    }

    public void Pause()
    {
        Thread thread;
        lock (this.sync)
        {
            this.playing = false;
            thread = this.playThread;
            this.playThread = null;
        }
        // A stop handler that opens the next sound runs on the player's own thread.
        if (thread != null && thread != Thread.CurrentThread)
        {
            thread.Join();
        }
    }

    public void setGain(float decibels)
    {
        this.gain = (float)Math.Pow(10.0, decibels / 20.0);
    }

    public void Dispose()
    {
        this.Pause();
    }

    private unsafe void PlayThread()
    {
        WaveNativeMethods.WAVEFORMATEX format = WaveNativeMethods.StereoFormat(this.sampleRate);
        IntPtr handle;
        uint result = WaveNativeMethods.waveOutOpen(out handle, WaveNativeMethods.WAVE_MAPPER, ref format, IntPtr.Zero, IntPtr.Zero, WaveNativeMethods.CALLBACK_NULL);
        Logger.LoggerClient.Log.LogInformation("CTesterInterface", "ExternalOutputControl::Play(" + this.device + ", channel " + this.channel + ") = " + result);
        if (result != 0)
        {
            lock (this.sync)
            {
                if (this.playThread == Thread.CurrentThread)
                {
                    this.playThread = null;
                }
            }
            return;
        }

        int frames = this.sampleRate * this.interval / 1000;
        short[] block = new short[frames];
        WaveNativeMethods.WAVEHDR* headers = WaveNativeMethods.NewHeaders(BUFFERS, frames);
        for (int i = 0; i < BUFFERS; i++)
        {
            WaveNativeMethods.waveOutPrepareHeader(handle, headers + i, (uint)sizeof(WaveNativeMethods.WAVEHDR));
        }
        bool ended = false;
        while (this.playing)
        {
            bool queued = false;
            for (int i = 0; i < BUFFERS; i++)
            {
                WaveNativeMethods.WAVEHDR* header = headers + i;
                // dwUser is 1 while the buffer is on the device.
                if (header->dwUser == IntPtr.Zero || (Volatile.Read(ref header->dwFlags) & WaveNativeMethods.WHDR_DONE) != 0)
                {
                    int count = this.Fill(header->lpData, block);
                    header->dwUser = (IntPtr)(count > 0 ? 1 : 0);
                    if (count > 0)
                    {
                        header->dwBufferLength = (uint)(count * 4);
                        WaveNativeMethods.waveOutWrite(handle, header, (uint)sizeof(WaveNativeMethods.WAVEHDR));
                        if (this.receiver != null)
                        {
                            this.receiver.Receive(block, 0, count);
                        }
                    }
                }
                queued |= header->dwUser != IntPtr.Zero;
            }
            if (!queued)
            {
                ended = true;
                break;
            }
            Thread.Sleep(Math.Max(1, this.interval / 2));
        }

        WaveNativeMethods.waveOutReset(handle);
        for (int i = 0; i < BUFFERS; i++)
        {
            WaveNativeMethods.waveOutUnprepareHeader(handle, headers + i, (uint)sizeof(WaveNativeMethods.WAVEHDR));
        }
        WaveNativeMethods.waveOutClose(handle);
        WaveNativeMethods.DeleteHeaders(headers, BUFFERS);

        if (ended)
        {
            lock (this.sync)
            {
                if (this.playThread == Thread.CurrentThread)
                {
                    this.playThread = null;
                }
            }
            if (this.OnPlaybackStopped != null)
            {
                this.OnPlaybackStopped();
            }
        }
    }

    /// <summary>
    /// Takes the next frames of the sound at the gain into block and into the device buffer (on
    /// the stream's channel, silence on the other); returns how many, 0 at the end.
    /// </summary>
    private unsafe int Fill(short* buffer, short[] block)
    {
        int count = Math.Min(block.Length, this.samples.Length - this.position);
        float factor = this.gain;
        for (int i = 0; i < count; i++)
        {
            short sample = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, this.samples[this.position + i] * factor));
            block[i] = sample;
            buffer[2 * i] = this.channel == 1 ? (short)0 : sample;
            buffer[2 * i + 1] = this.channel == 0 ? (short)0 : sample;
        }
        this.position += Math.Max(0, count);
        return Math.Max(0, count);
    }
}
