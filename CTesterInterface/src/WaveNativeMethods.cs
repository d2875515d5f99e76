using System;
using System.Runtime.InteropServices;

/// <summary>
/// The winmm waveform audio functions the test streams use, with their structures (mmsystem.h).
/// The streams poll their buffers (CALLBACK_NULL) and reach the machine's device through the wave
/// mapper.
/// </summary>
internal static unsafe class WaveNativeMethods
{
    public const uint WAVE_MAPPER = 0xFFFFFFFF;
    public const uint CALLBACK_NULL = 0;
    public const uint WHDR_DONE = 0x01;
    public const ushort WAVE_FORMAT_PCM = 1;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WAVEHDR
    {
        public short* lpData;
        public uint dwBufferLength;
        public uint dwBytesRecorded;
        public IntPtr dwUser;
        public uint dwFlags;
        public uint dwLoops;
        public IntPtr lpNext;
        public IntPtr reserved;
    }

    /// <summary>
    /// 16-bit stereo at the given rate, the format of the phone system devices.
    /// </summary>
    public static WAVEFORMATEX StereoFormat(int sampleRate)
    {
        WAVEFORMATEX format = new WAVEFORMATEX();
        format.wFormatTag = WAVE_FORMAT_PCM;
        format.nChannels = 2;
        format.nSamplesPerSec = (uint)sampleRate;
        format.wBitsPerSample = 16;
        format.nBlockAlign = 4;
        format.nAvgBytesPerSec = (uint)sampleRate * 4;
        return format;
    }

    /// <summary>
    /// Buffers of the given number of stereo frames each, in unmanaged memory.
    /// </summary>
    public static WAVEHDR* NewHeaders(int count, int frames)
    {
        WAVEHDR* headers = (WAVEHDR*)Marshal.AllocHGlobal(sizeof(WAVEHDR) * count);
        for (int i = 0; i < count; i++)
        {
            headers[i] = default(WAVEHDR);
            headers[i].lpData = (short*)Marshal.AllocHGlobal(frames * 4);
            headers[i].dwBufferLength = (uint)(frames * 4);
        }
        return headers;
    }

    public static void DeleteHeaders(WAVEHDR* headers, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Marshal.FreeHGlobal((IntPtr)headers[i].lpData);
        }
        Marshal.FreeHGlobal((IntPtr)headers);
    }

    [DllImport("winmm.dll")]
    public static extern uint waveOutOpen(out IntPtr phwo, uint uDeviceID, ref WAVEFORMATEX pwfx, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);

    [DllImport("winmm.dll")]
    public static extern uint waveOutPrepareHeader(IntPtr hwo, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveOutUnprepareHeader(IntPtr hwo, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveOutWrite(IntPtr hwo, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveOutReset(IntPtr hwo);

    [DllImport("winmm.dll")]
    public static extern uint waveOutClose(IntPtr hwo);

    [DllImport("winmm.dll")]
    public static extern uint waveInOpen(out IntPtr phwi, uint uDeviceID, ref WAVEFORMATEX pwfx, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);

    [DllImport("winmm.dll")]
    public static extern uint waveInPrepareHeader(IntPtr hwi, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveInUnprepareHeader(IntPtr hwi, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveInAddBuffer(IntPtr hwi, WAVEHDR* pwh, uint cbwh);

    [DllImport("winmm.dll")]
    public static extern uint waveInStart(IntPtr hwi);

    [DllImport("winmm.dll")]
    public static extern uint waveInReset(IntPtr hwi);

    [DllImport("winmm.dll")]
    public static extern uint waveInClose(IntPtr hwi);
}
