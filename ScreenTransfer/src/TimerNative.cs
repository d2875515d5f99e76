/*
 * Raises the system timer resolution. SetMinimumPeriod reads the device's smallest supported
 * period, requests it with timeBeginPeriod and stores it, and EndMinimumPeriod releases that same
 * period. Calls must be paired, since EndMinimumPeriod passes back the stored value. The native
 * return codes are not checked.
 */
using System.Runtime.InteropServices;//for DLLImport

namespace ScreenTransfer
{
    public class TimerNative
    {
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TIMECAPS
        {
            public uint wPeriodMin;
            public uint wPeriodMax;
        };

        [DllImport("winmm.dll")]
        private static extern int timeBeginPeriod(uint period);
        [DllImport("winmm.dll")]
        private static extern int timeEndPeriod(uint period);
        [DllImport("winmm.dll")]
        private static extern int timeGetDevCaps(ref TIMECAPS caps, uint cbtc);

        private static uint mTimerPeriod;

        public static uint SetMinimumPeriod()
        {
            TIMECAPS caps = new TIMECAPS();
            timeGetDevCaps(ref caps, (uint)Marshal.SizeOf(caps));
            mTimerPeriod = caps.wPeriodMin;
            timeBeginPeriod(mTimerPeriod);
            return mTimerPeriod;
        }

        public static void EndMinimumPeriod()
        {
            timeEndPeriod(mTimerPeriod);
        }
    }
}
