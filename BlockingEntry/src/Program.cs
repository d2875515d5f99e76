/*
 * Command-line helper that runs one lockdown action chosen by its first argument and returns an
 * exit code. Most actions call native functions in Blocking_x64.dll; killing immersive (Windows
 * Store style) apps is done in managed code by scanning all processes. Main returns -1 for a
 * missing or unknown command. Otherwise it returns the native result for the two driver commands,
 * or 0.
 */
using System;
using System.Runtime.InteropServices;

namespace BlockingEntry
{
    static class Program
    {

        // Simulate a key press event on keyboard
        [DllImport("user32.dll")]
        static private extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        const int KEYEVENTF_EXTENDEDKEY = 0x1;
        const int KEYEVENTF_KEYUP = 0x2;

        /// <summary>
        /// The category GUID and driver path strings are passed straight from the command line.
        /// </summary>
        [DllImport("Blocking_x64.dll")]
        static private extern int EnableDriver(string categoryGuid, string driverPath);

        [DllImport("Blocking_x64.dll")]
        static private extern int DisableDriver(string categoryGuid, string driverPath);

        [DllImport("Blocking_x64.dll")]
        static private extern int HookTouchEvents();

        [DllImport("Blocking_x64.dll")]
        static private extern int UnHookTouchEvents();

        [DllImport("Blocking_x64.dll")]
        static private extern int StartMetroMenuBlocker();

        [DllImport("Blocking_x64.dll")]
        static private extern int IsMetroVisible();

        [DllImport("Blocking_x64.dll")]
        static private extern int GotoDesktop();

        /// <summary>
        /// Win32 call that reports whether the process behind the handle is an immersive app.
        /// </summary>
        [DllImport("User32.dll")]
        static private extern bool IsImmersiveProcess(IntPtr handle);

        [STAThread]
        static int Main(string[] args)
        {
            // Called with no arguments, it exits with -1.
            if (args.Length < 1)
                return -1;

            switch (args[0])
            {
                case "DISABLEDRIVER":
                    // Needs exactly two more arguments, the category GUID and the driver path.
                    // With any other count the case breaks and Main returns 0, not -1.
                    if (args.Length == 3)
                        return DisableDriver(args[1], args[2]);
                    break;

                case "ENABLEDRIVER":
                    if (args.Length == 3)
                        return EnableDriver(args[1], args[2]);
                    break;

                case "GOTODESKTOP_WIN8":
                    // Passes for version 6.2 or 6.3. A version such as 10.0 fails because its
                    // minor number 0 is below 2.
                    if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2)
                    {
                        // This will take effect on Windows 8 only: Metro bar appear when pressing
                        // the AppBar area (upper-left corner)
                        if (IsMetroVisible() > 0)
                            GotoDesktop();
                    }
                    break;

                case "HOOKKEYS":
                    // The native return value is dropped, so this command always exits with 0.
                    HookTouchEvents();
                    break;

                case "DISABLE_METRO":
                    StartMetroMenuBlocker();
                    break;

                case "KILL_METRO_APPS":
                    if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2)
                    {
                        KillMetroApps();
                    }
                    break;

                default:
                    // Unrecognised commands exit with -1, the same code as a missing argument.
                    return -1;

            }
            return 0;
        }

        static void KillMetroApps()
        {
            System.Diagnostics.Process[] processList = System.Diagnostics.Process.GetProcesses();

            foreach (System.Diagnostics.Process p in processList)
            {

                // Reading Handle can throw for processes this program cannot open or that have
                // already exited. The catch skips such a process so the rest are still checked.
                try
                {
                    // don't blow-up the shell
                    if (p.ProcessName.StartsWith("explorer"))
                        continue;

                    if (IsImmersiveProcess(p.Handle))
                    {
                        p.Kill();
                    }
                }
                catch
                {
                    // have to eat so we can carry on.
                }
            }
        }

    }
}
