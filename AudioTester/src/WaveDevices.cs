using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace AudioTester
{
    /// <summary>
    /// Takes a block of audio that the input device has recorded.
    /// </summary>
    internal unsafe delegate void RecordedBlockHandler(sbyte* data, int length);

    /// <summary>
    /// Fills a block for the output device and returns the bytes to play; 0 means there is no more
    /// audio.
    /// </summary>
    internal unsafe delegate int PlaybackBlockHandler(sbyte* data, int length);

    /// <summary>
    /// Hands the input device's recorded blocks on to the tester.
    /// </summary>
    internal unsafe struct WaveInHandler
    {
        private IntPtr _callback;   // GCHandle of the RecordedBlockHandler

        public static WaveInHandler* Create(RecordedBlockHandler callback)
        {
            WaveInHandler* handler = (WaveInHandler*)Module1.operator_new((uint)sizeof(WaveInHandler));
            handler->_callback = GCHandle.ToIntPtr(GCHandle.Alloc(callback));
            return handler;
        }

        public static void Destroy(WaveInHandler* handler)
        {
            GCHandle.FromIntPtr(handler->_callback).Free();
            Module1.delete(handler, (uint)sizeof(WaveInHandler));
        }

        public void OnData(sbyte* data, int length)
        {
            ((RecordedBlockHandler)GCHandle.FromIntPtr(_callback).Target)(data, length);
        }
    }

    /// <summary>
    /// Asks the tester for the blocks the output device plays.
    /// </summary>
    internal unsafe struct WaveOutHandler
    {
        private IntPtr _callback;   // GCHandle of the PlaybackBlockHandler

        public static WaveOutHandler* Create(PlaybackBlockHandler callback)
        {
            WaveOutHandler* handler = (WaveOutHandler*)Module1.operator_new((uint)sizeof(WaveOutHandler));
            handler->_callback = GCHandle.ToIntPtr(GCHandle.Alloc(callback));
            return handler;
        }

        public static void Destroy(WaveOutHandler* handler)
        {
            GCHandle.FromIntPtr(handler->_callback).Free();
            Module1.delete(handler, (uint)sizeof(WaveOutHandler));
        }

        public int OnNeedData(sbyte* data, int length)
        {
            return ((PlaybackBlockHandler)GCHandle.FromIntPtr(_callback).Target)(data, length);
        }
    }

    /// <summary>
    /// A waveIn device recording mono 16-bit blocks into a ring of buffers. A thread woken by the
    /// device's event hands each recorded block to the handler and gives the buffer back.
    /// </summary>
    internal unsafe struct IWaveIn
    {
        private const int BUFFERS = 4;

        private IntPtr _handle;
        private IntPtr _event;
        private IntPtr _thread;     // GCHandle of the thread that takes the recorded blocks
        private WAVEHDR* _headers;
        private WaveInHandler* _handler;
        private volatile int _closing;

        /// <summary>
        /// Opens the input; null when the device refuses. The one input of the machine is reached
        /// through the wave mapper, the device name is logged.
        /// </summary>
        public static IWaveIn* Open(string device, int sampleRate, int blockBytes, WaveInHandler* handler)
        {
            WAVEFORMATEX format = Module1.MonoFormat(sampleRate);
            IntPtr evt = NativeMethods.CreateEventW(IntPtr.Zero, 0, 0, IntPtr.Zero);
            IntPtr handle;
            uint result = NativeMethods.waveInOpen(out handle, NativeMethods.WAVE_MAPPER, ref format, evt, IntPtr.Zero, NativeMethods.CALLBACK_EVENT);
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "IWaveIn::Open(" + device + ") = " + result });
            if (result != 0)
            {
                NativeMethods.CloseHandle(evt);
                return null;
            }

            IWaveIn* wave = (IWaveIn*)Module1.operator_new((uint)sizeof(IWaveIn));
            *wave = default(IWaveIn);
            wave->_handle = handle;
            wave->_event = evt;
            wave->_handler = handler;
            wave->_headers = Module1.NewHeaders(BUFFERS, blockBytes);
            for (int i = 0; i < BUFFERS; ++i)
            {
                NativeMethods.waveInPrepareHeader(handle, wave->_headers + i, (uint)sizeof(WAVEHDR));
                NativeMethods.waveInAddBuffer(handle, wave->_headers + i, (uint)sizeof(WAVEHDR));
            }
            Thread thread = new Thread(ServiceThread);
            thread.IsBackground = true;
            wave->_thread = GCHandle.ToIntPtr(GCHandle.Alloc(thread));
            thread.Start((IntPtr)wave);
            return wave;
        }

        public static void Start(IWaveIn* wave)
        {
            NativeMethods.waveInStart(wave->_handle);
        }

        private static void ServiceThread(object arg)
        {
            IWaveIn* wave = (IWaveIn*)(IntPtr)arg;
            int next = 0;
            while (wave->_closing == 0)
            {
                NativeMethods.WaitForSingleObject(wave->_event, NativeMethods.INFINITE);
                // Buffers come back in the order they were added.
                WAVEHDR* header = wave->_headers + next;
                while (wave->_closing == 0 && (Volatile.Read(ref header->dwFlags) & NativeMethods.WHDR_DONE) != 0)
                {
                    if (header->dwBytesRecorded > 0)
                    {
                        wave->_handler->OnData(header->lpData, (int)header->dwBytesRecorded);
                    }
                    NativeMethods.waveInAddBuffer(wave->_handle, header, (uint)sizeof(WAVEHDR));
                    next = (next + 1) % BUFFERS;
                    header = wave->_headers + next;
                }
            }
        }

        public static void Close(IWaveIn* wave)
        {
            wave->_closing = 1;
            NativeMethods.SetEvent(wave->_event);
            GCHandle thread = GCHandle.FromIntPtr(wave->_thread);
            ((Thread)thread.Target).Join();
            thread.Free();

            NativeMethods.waveInReset(wave->_handle);
            for (int i = 0; i < BUFFERS; ++i)
            {
                NativeMethods.waveInUnprepareHeader(wave->_handle, wave->_headers + i, (uint)sizeof(WAVEHDR));
            }
            NativeMethods.waveInClose(wave->_handle);
            NativeMethods.CloseHandle(wave->_event);
            Module1.DeleteHeaders(wave->_headers, BUFFERS);
            Module1.delete(wave, (uint)sizeof(IWaveIn));
        }
    }

    /// <summary>
    /// A waveOut device playing mono 16-bit blocks from a ring of buffers. A thread woken by the
    /// device's event refills each played buffer from the handler; when the handler has no more
    /// audio and every buffer has been played, the output is finished.
    /// </summary>
    internal unsafe struct IWaveOut
    {
        private const int BUFFERS = 4;

        private IntPtr _handle;
        private IntPtr _event;
        private IntPtr _thread;     // GCHandle of the thread that refills the played blocks
        private WAVEHDR* _headers;  // dwUser is 1 while a buffer is queued on the device
        private int _blockBytes;
        private WaveOutHandler* _handler;
        private volatile int _closing;
        private volatile int _finished;

        /// <summary>
        /// Opens the output; null when the device refuses. The one output of the machine is reached
        /// through the wave mapper, the device name is logged.
        /// </summary>
        public static IWaveOut* Open(string device, int sampleRate, int blockBytes, WaveOutHandler* handler)
        {
            WAVEFORMATEX format = Module1.MonoFormat(sampleRate);
            IntPtr evt = NativeMethods.CreateEventW(IntPtr.Zero, 0, 0, IntPtr.Zero);
            IntPtr handle;
            uint result = NativeMethods.waveOutOpen(out handle, NativeMethods.WAVE_MAPPER, ref format, evt, IntPtr.Zero, NativeMethods.CALLBACK_EVENT);
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "IWaveOut::Open(" + device + ") = " + result });
            if (result != 0)
            {
                NativeMethods.CloseHandle(evt);
                return null;
            }

            IWaveOut* wave = (IWaveOut*)Module1.operator_new((uint)sizeof(IWaveOut));
            *wave = default(IWaveOut);
            wave->_handle = handle;
            wave->_event = evt;
            wave->_handler = handler;
            wave->_blockBytes = blockBytes;
            wave->_headers = Module1.NewHeaders(BUFFERS, blockBytes);
            for (int i = 0; i < BUFFERS; ++i)
            {
                NativeMethods.waveOutPrepareHeader(handle, wave->_headers + i, (uint)sizeof(WAVEHDR));
            }
            return wave;
        }

        public bool Finished
        {
            get { return _finished != 0; }
        }

        /// <summary>
        /// Queues the first blocks and starts the thread that keeps the device fed.
        /// </summary>
        public static void Start(IWaveOut* wave)
        {
            for (int i = 0; i < BUFFERS; ++i)
            {
                Refill(wave, wave->_headers + i);
            }
            Thread thread = new Thread(ServiceThread);
            thread.IsBackground = true;
            wave->_thread = GCHandle.ToIntPtr(GCHandle.Alloc(thread));
            thread.Start((IntPtr)wave);
        }

        private static void Refill(IWaveOut* wave, WAVEHDR* header)
        {
            int length = wave->_handler->OnNeedData(header->lpData, wave->_blockBytes);
            header->dwUser = (IntPtr)(length > 0 ? 1 : 0);
            if (length > 0)
            {
                header->dwBufferLength = (uint)length;
                NativeMethods.waveOutWrite(wave->_handle, header, (uint)sizeof(WAVEHDR));
            }
        }

        private static void ServiceThread(object arg)
        {
            IWaveOut* wave = (IWaveOut*)(IntPtr)arg;
            while (wave->_closing == 0 && wave->_finished == 0)
            {
                bool queued = false;
                for (int i = 0; i < BUFFERS && wave->_closing == 0; ++i)
                {
                    WAVEHDR* header = wave->_headers + i;
                    if (header->dwUser != IntPtr.Zero && (Volatile.Read(ref header->dwFlags) & NativeMethods.WHDR_DONE) != 0)
                    {
                        Refill(wave, header);
                    }
                    queued |= header->dwUser != IntPtr.Zero;
                }
                if (!queued)
                {
                    wave->_finished = 1;
                    break;
                }
                NativeMethods.WaitForSingleObject(wave->_event, NativeMethods.INFINITE);
            }
        }

        public static void Close(IWaveOut* wave)
        {
            wave->_closing = 1;
            NativeMethods.SetEvent(wave->_event);
            if (wave->_thread != IntPtr.Zero)
            {
                GCHandle thread = GCHandle.FromIntPtr(wave->_thread);
                ((Thread)thread.Target).Join();
                thread.Free();
            }

            NativeMethods.waveOutReset(wave->_handle);
            for (int i = 0; i < BUFFERS; ++i)
            {
                NativeMethods.waveOutUnprepareHeader(wave->_handle, wave->_headers + i, (uint)sizeof(WAVEHDR));
            }
            NativeMethods.waveOutClose(wave->_handle);
            NativeMethods.CloseHandle(wave->_event);
            Module1.DeleteHeaders(wave->_headers, BUFFERS);
            Module1.delete(wave, (uint)sizeof(IWaveOut));
        }
    }
}
