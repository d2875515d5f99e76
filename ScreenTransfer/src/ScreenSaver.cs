using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ScreenTransfer
{
    public static class ScreenSaver
    {
        // this is used to verify if the screensaver is active
        private const int SPI_GETSCREENSAVERACTIVE = 16;

        // this is used to turn off the screensaver
        private const int SPI_SETSCREENSAVERACTIVE = 17;
        // this is used to save the actual screensaver timeout
        private const int SPI_GETSCREENSAVERTIMEOUT = 14;
        // this is used to set the value of the screensaver timeout
        private const int SPI_SETSCREENSAVERTIMEOUT = 15;

        // if the screensaver is running
        private const int SPI_GETSCREENSAVERRUNNING = 114;
        // marks all applications that the settings were changed
        private const int SPIF_SENDWININICHANGE = 2;

        // windows XP specific
        private const uint DESKTOP_WRITEOBJECTS = 0x80;
        private const uint DESKTOP_READOBJECTS = 0x1;

        // windows messages
        private const int WM_CLOSE = 0x0010;
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_SCREENSAVE = 0xF140;

        // windows API
        [DllImport("kernel32.dll", CharSet = CharSet.Auto,SetLastError = true)]
        public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);
        /// <summary>
        /// Returns or sets the value of one of many system parameters. This is a wrapper for SystemParametersInfo in user32
        /// </summary>
        /// <param name="action">Specifies the system-wide parameter to be retrieved or set. This parameter can be a value from the SPI available constants</param>
        /// <param name="param">Depends on the action to be taken. Many times this parameter is not used and should be set to 0. Please see the API documentation at MSDN for more information.</param>
        /// <param name="retval">Depends on the action to be taken. Can be a true/false value, an integer value, string value etc. Use this parameter to specify the requested information. Please see the API documentation at MSDN for more information.</param>
        /// <param name="updini">Specifies whether the user profile is to be updated, and if so, whether the WM_SETTINGCHANGE message is to be broadcast to all top-level windows to notify them of the change. This parameter can be 0 or a combination of values from the SPIF available constants</param>
        /// <returns>Return value is nonzero if the function is successful; otherwise, the return value is zero. To get extended error information, call GetLastError.</returns>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(int action, int param, ref int retval, int updini);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool SystemParametersInfo(int uAction, int uParam, ref bool lpvParam, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int PostMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr OpenDesktop(string hDesktop, int Flags, bool Inherit, uint DesiredAccess);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseDesktop(IntPtr hDesktop);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumDesktopWindowsProc callback, IntPtr lParam);

        private delegate bool EnumDesktopWindowsProc(IntPtr hDesktop, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [Flags]
        public enum EXECUTION_STATE : uint
        {
            ES_AWAYMODE_REQUIRED = 0x00000040,
            ES_CONTINUOUS = 0x80000000,
            ES_DISPLAY_REQUIRED = 0x00000002,
            ES_SYSTEM_REQUIRED = 0x00000001
        }

        public static bool IsScreenSaverActive()
        {
            int isRunning = 1;
            // If the call does not write isRunning, it stays 1, so a failed call reads as active.
            ScreenSaver.SystemParametersInfo(SPI_GETSCREENSAVERRUNNING, 0, ref isRunning, 0);
            return isRunning == 1;
        }

        // this will send a message to the screensaver to kill it,
        // so this is near equivalent to moving the mouse
        public static void KillScreenSaver()
        {
            // Needs read and write access to enumerate the windows on the screensaver's separate
            // desktop and post messages to them.
            IntPtr hWndDesktop = OpenDesktop("Screen-saver", 0, false, DESKTOP_READOBJECTS | DESKTOP_WRITEOBJECTS);
            if (hWndDesktop != IntPtr.Zero)
            {
                EnumDesktopWindows(hWndDesktop, new EnumDesktopWindowsProc(KillScreenSaverFunc), IntPtr.Zero);
                CloseDesktop(hWndDesktop);
            }
            else
            {
                // When that desktop cannot be opened, this assumes the screensaver is the
                // foreground window.
                PostMessage(GetForegroundWindow(), WM_CLOSE, 0, 0);
            }
            // Polls for up to 1000 ms in 100 ms steps, then returns whether or not the screensaver
            // stopped.
            for (int i = 1000; IsScreenSaverActive() && i > 0; i -= 100)
                Thread.Sleep(100);
        }

        private static bool KillScreenSaverFunc(IntPtr hWnd, IntPtr lParam)
        {
            if (IsWindowVisible(hWnd))
                PostMessage(hWnd, WM_CLOSE, 0, 0);
            // Returning true continues the enumeration, so every visible window on that desktop
            // receives WM_CLOSE.
            return true;
        }
    }
}
