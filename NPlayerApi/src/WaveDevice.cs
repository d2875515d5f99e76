using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace NPlayerApi
{
    /// <summary>
    /// The waveform audio functions of winmm.dll that the player's output and input use.
    /// </summary>
    internal static unsafe class WinMM
    {
        public const uint WAVE_MAPPER = 0xFFFFFFFF;
        public const uint CALLBACK_NULL = 0;
        public const uint WHDR_DONE = 0x01;
        public const uint TIME_BYTES = 0x04;

        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct WAVEFORMATEX
        {
            public ushort wFormatTag;
            public ushort nChannels;
            public uint nSamplesPerSec;
            public uint nAvgBytesPerSec;
            public ushort nBlockAlign;
            public ushort wBitsPerSample;
            public ushort cbSize;

            /// <summary>16-bit PCM.</summary>
            public WAVEFORMATEX(short aChannels, int aSampleRate)
            {
                wFormatTag = 1;
                nChannels = (ushort)aChannels;
                nSamplesPerSec = (uint)aSampleRate;
                nBlockAlign = (ushort)(aChannels * 2);
                nAvgBytesPerSec = (uint)aSampleRate * nBlockAlign;
                wBitsPerSample = 16;
                cbSize = 0;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEHDR
        {
            public IntPtr lpData;
            public uint dwBufferLength;
            public uint dwBytesRecorded;
            public IntPtr dwUser;
            public uint dwFlags;
            public uint dwLoops;
            public IntPtr lpNext;
            public IntPtr reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MMTIME
        {
            public uint wType;
            public uint u;
            public uint pad;
        }

        [DllImport("winmm.dll")] public static extern int waveOutOpen(out IntPtr phwo, uint uDeviceID, ref WAVEFORMATEX pwfx, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);
        [DllImport("winmm.dll")] public static extern int waveOutPrepareHeader(IntPtr hwo, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveOutUnprepareHeader(IntPtr hwo, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveOutWrite(IntPtr hwo, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveOutPause(IntPtr hwo);
        [DllImport("winmm.dll")] public static extern int waveOutRestart(IntPtr hwo);
        [DllImport("winmm.dll")] public static extern int waveOutReset(IntPtr hwo);
        [DllImport("winmm.dll")] public static extern int waveOutClose(IntPtr hwo);
        [DllImport("winmm.dll")] public static extern int waveOutGetPosition(IntPtr hwo, ref MMTIME pmmt, int cbmmt);

        [DllImport("winmm.dll")] public static extern int waveInOpen(out IntPtr phwi, uint uDeviceID, ref WAVEFORMATEX pwfx, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);
        [DllImport("winmm.dll")] public static extern int waveInPrepareHeader(IntPtr hwi, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveInUnprepareHeader(IntPtr hwi, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveInAddBuffer(IntPtr hwi, WAVEHDR* pwh, int cbwh);
        [DllImport("winmm.dll")] public static extern int waveInStart(IntPtr hwi);
        [DllImport("winmm.dll")] public static extern int waveInReset(IntPtr hwi);
        [DllImport("winmm.dll")] public static extern int waveInClose(IntPtr hwi);

        /// <summary>A header and its buffer in unmanaged memory, which the device holds while it works.</summary>
        public static WAVEHDR* AllocHeader(int aBytes)
        {
            WAVEHDR* header = (WAVEHDR*)Marshal.AllocHGlobal(sizeof(WAVEHDR));
            *header = new WAVEHDR();
            header->lpData = Marshal.AllocHGlobal(aBytes);
            header->dwBufferLength = (uint)aBytes;
            return header;
        }

        public static void FreeHeader(WAVEHDR* aHeader)
        {
            Marshal.FreeHGlobal(aHeader->lpData);
            Marshal.FreeHGlobal((IntPtr)aHeader);
        }
    }

    /// <summary>
    /// Plays a stretch of 16-bit PCM through waveOut: a thread keeps a few 100 ms buffers queued
    /// until the stretch has been written, calls aOnTick about every 10 ms and aOnEnd once the
    /// device has played it all.
    /// </summary>
    internal unsafe class CWaveOut
    {
        private const int Buffers = 4;

        private readonly byte[] iData;
        private readonly int iStart;
        private readonly int iEnd;
        private readonly int iBytesPerSecond;
        private readonly Action iOnTick;
        private readonly Action iOnEnd;
        private WinMM.WAVEFORMATEX iFormat;
        private IntPtr iHandle;
        private WinMM.WAVEHDR*[] iHeaders = new WinMM.WAVEHDR*[Buffers];
        private bool[] iBusy = new bool[Buffers];
        private int iNext;
        private int iBufferSize;
        private Thread iThread;
        private volatile bool iStopping;

        public CWaveOut(CWaveData aWave, int aStart, int aEnd, Action aOnTick, Action aOnEnd)
        {
            iData = aWave.iData;
            iStart = iNext = aStart;
            iEnd = aEnd;
            iBytesPerSecond = aWave.BytesPerSecond;
            iFormat = new WinMM.WAVEFORMATEX(aWave.iChannels, aWave.iSampleRate);
            iOnTick = aOnTick;
            iOnEnd = aOnEnd;
        }

        /// <summary>Opens the device and starts playing; the device's error if it cannot.</summary>
        public int Start(bool aPaused)
        {
            int result = WinMM.waveOutOpen(out iHandle, WinMM.WAVE_MAPPER, ref iFormat, IntPtr.Zero, IntPtr.Zero, WinMM.CALLBACK_NULL);
            if (result != 0)
                return result;
            if (aPaused)
                WinMM.waveOutPause(iHandle);
            iBufferSize = iBytesPerSecond / 10;
            iBufferSize -= iBufferSize % iFormat.nBlockAlign;
            for (int i = 0; i < Buffers; i++)
                iHeaders[i] = WinMM.AllocHeader(iBufferSize);
            iThread = new Thread(Feed);
            iThread.IsBackground = true;
            iThread.Name = "CWaveOut";
            iThread.Start();
            return 0;
        }

        private void Feed()
        {
            while (!iStopping)
            {
                bool busy = false;
                for (int i = 0; i < Buffers; i++)
                {
                    WinMM.WAVEHDR* header = iHeaders[i];
                    if (iBusy[i] && (header->dwFlags & WinMM.WHDR_DONE) != 0)
                    {
                        WinMM.waveOutUnprepareHeader(iHandle, header, sizeof(WinMM.WAVEHDR));
                        iBusy[i] = false;
                    }
                    if (!iBusy[i] && iNext < iEnd)
                    {
                        int count = Math.Min(iEnd - iNext, iBufferSize);
                        Marshal.Copy(iData, iNext, header->lpData, count);
                        header->dwBufferLength = (uint)count;
                        header->dwFlags = 0;
                        WinMM.waveOutPrepareHeader(iHandle, header, sizeof(WinMM.WAVEHDR));
                        WinMM.waveOutWrite(iHandle, header, sizeof(WinMM.WAVEHDR));
                        iBusy[i] = true;
                        iNext += count;
                    }
                    busy |= iBusy[i];
                }
                iOnTick();
                if (!busy)
                {
                    iOnEnd();
                    return;
                }
                Thread.Sleep(10);
            }
        }

        public void Pause()
        {
            WinMM.waveOutPause(iHandle);
        }

        public void Resume()
        {
            WinMM.waveOutRestart(iHandle);
        }

        /// <summary>The byte offset in the data of what the device is playing now.</summary>
        public int Position
        {
            get
            {
                WinMM.MMTIME time = new WinMM.MMTIME();
                time.wType = WinMM.TIME_BYTES;
                if (WinMM.waveOutGetPosition(iHandle, ref time, sizeof(WinMM.MMTIME)) != 0)
                    return iStart;
                long played = time.wType == WinMM.TIME_BYTES ? time.u : (long)time.u * iFormat.nBlockAlign;
                return (int)Math.Min(iStart + played, iEnd);
            }
        }

        /// <summary>Stops the feeding thread (unless it is the caller), returns the buffers and closes the device.</summary>
        public void Close()
        {
            iStopping = true;
            if (iThread != null && iThread != Thread.CurrentThread)
                iThread.Join();
            WinMM.waveOutReset(iHandle);
            for (int i = 0; i < Buffers; i++)
            {
                if (iHeaders[i] == null)
                    continue;
                WinMM.waveOutUnprepareHeader(iHandle, iHeaders[i], sizeof(WinMM.WAVEHDR));
                WinMM.FreeHeader(iHeaders[i]);
                iHeaders[i] = null;
            }
            WinMM.waveOutClose(iHandle);
        }
    }

    /// <summary>
    /// Records 16-bit PCM through waveIn: a thread hands the device's filled 100 ms buffers back
    /// to it in the order it fills them, keeping what they recorded.
    /// </summary>
    internal unsafe class CWaveIn
    {
        private const int Buffers = 4;

        private WinMM.WAVEFORMATEX iFormat;
        private IntPtr iHandle;
        private readonly WinMM.WAVEHDR*[] iHeaders = new WinMM.WAVEHDR*[Buffers];
        private readonly Queue<int> iQueued = new Queue<int>();
        private readonly MemoryStream iRecorded = new MemoryStream();
        private Thread iThread;
        private volatile bool iStopping;

        public CWaveIn(short aChannels, int aSampleRate)
        {
            iFormat = new WinMM.WAVEFORMATEX(aChannels, aSampleRate);
        }

        /// <summary>Opens the device and starts recording; the device's error if it cannot.</summary>
        public int Start()
        {
            int result = WinMM.waveInOpen(out iHandle, WinMM.WAVE_MAPPER, ref iFormat, IntPtr.Zero, IntPtr.Zero, WinMM.CALLBACK_NULL);
            if (result != 0)
                return result;
            int size = (int)iFormat.nAvgBytesPerSec / 10;
            size -= size % iFormat.nBlockAlign;
            for (int i = 0; i < Buffers; i++)
            {
                iHeaders[i] = WinMM.AllocHeader(size);
                WinMM.waveInPrepareHeader(iHandle, iHeaders[i], sizeof(WinMM.WAVEHDR));
                WinMM.waveInAddBuffer(iHandle, iHeaders[i], sizeof(WinMM.WAVEHDR));
                iQueued.Enqueue(i);
            }
            WinMM.waveInStart(iHandle);
            iThread = new Thread(Collect);
            iThread.IsBackground = true;
            iThread.Name = "CWaveIn";
            iThread.Start();
            return 0;
        }

        private void Collect()
        {
            while (!iStopping)
            {
                while (!iStopping && (iHeaders[iQueued.Peek()]->dwFlags & WinMM.WHDR_DONE) != 0)
                {
                    int i = iQueued.Dequeue();
                    Keep(iHeaders[i]);
                    WinMM.waveInAddBuffer(iHandle, iHeaders[i], sizeof(WinMM.WAVEHDR));
                    iQueued.Enqueue(i);
                }
                Thread.Sleep(10);
            }
        }

        private void Keep(WinMM.WAVEHDR* aHeader)
        {
            byte[] data = new byte[aHeader->dwBytesRecorded];
            Marshal.Copy(aHeader->lpData, data, 0, data.Length);
            iRecorded.Write(data, 0, data.Length);
        }

        /// <summary>Stops recording, closes the device and returns all it recorded.</summary>
        public byte[] Stop()
        {
            iStopping = true;
            iThread.Join();
            // A reset hands back every queued buffer, the one being filled with what it holds.
            WinMM.waveInReset(iHandle);
            while (iQueued.Count > 0)
                Keep(iHeaders[iQueued.Dequeue()]);
            for (int i = 0; i < Buffers; i++)
            {
                WinMM.waveInUnprepareHeader(iHandle, iHeaders[i], sizeof(WinMM.WAVEHDR));
                WinMM.FreeHeader(iHeaders[i]);
            }
            WinMM.waveInClose(iHandle);
            return iRecorded.ToArray();
        }
    }
}
