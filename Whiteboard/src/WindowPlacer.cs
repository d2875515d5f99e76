/*
 * Saves a window's placement to the registry and restores it later. SaveSettings reads the show
 * state, the minimized and maximized positions and the normal rectangle with GetWindowPlacement.
 * It writes each one as a string value under the subkey named by Constants.REG_REGISTRYPATH.
 * LoadSettings parses those values back into the same structure and applies it with
 * SetWindowPlacement. Both return 0 on success and -1 on any failure, swallowing exceptions, and
 * both close the RegistryKey passed in, so a caller needs a fresh key for each call.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace Whiteboard
{
    public class WindowPlacer
    {
        /// <summary>
        /// Win32 showCmd values: 1 shows the window normally, 2 minimized, 3 maximized.
        /// </summary>
        private const int NORMAL = 1;

        private const int MINIMIZED = 2;

        private const int MAXIMIZED = 3;

        /// <summary>
        /// Always true here, so a window saved while minimized comes back in its normal state
        /// instead of minimized.
        /// </summary>
        private bool noMiniSize = true;

        [DllImport("user32.dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, ref WindowPlacement wndP);

        [DllImport("user32.dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, ref WindowPlacement wndP);

        [DllImport("User32.dll")]
        static extern bool GetWindowRect(IntPtr hWnd, out Rectangle lpRect);

        /// <summary>
        /// POINT structure required by WINDOWPLACEMENT structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]

        private struct Point 
        {
            /// <summary>
            /// Two 4-byte ints in order, matching the Win32 POINT layout that the placement
            /// structure embeds.
            /// </summary>
            public int x;
            public int y;
        }

        /// <summary>
        /// RECT structure required by this program
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct Rect {
            /// <summary>
            /// Offsets 0, 4, 8 and 12 reproduce the Win32 RECT layout of left, top, right, bottom.
            /// </summary>
            [FieldOffset(0)]
            public int left;
            [FieldOffset(4)]
            public int top;
            [FieldOffset(8)]
            public int right;
            [FieldOffset(12)]
            public int bottom;
        }

        /// <summary>
        /// WINDOWPLACEMENT stucture used by Get/SetWindowPlacements
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WindowPlacement 
        {
            /// <summary>
            /// Size of this structure in bytes, which must be set before Get/SetWindowPlacement;
            /// three ints, two points and one rect give 12 + 16 + 16 = 44.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public Point ptMinPosition;
            public Point ptMaxPosition;
            public Rect rcNormalPosition;
        }

        public WindowPlacer()
        {			
        }

        /// <summary>
        /// Öffnet den Registrierungsschlüssel und schreibt die Fensterplatzierung!
        /// </summary>
        /// <param name="Handle"></param>
        /// <param name="RegKey"></param>
        /// <returns></returns>
        public int SaveSettings(IntPtr Handle, RegistryKey RegKey)
        { 
            int retVal = 0;
            WindowPlacement wndpl;
            wndpl = new WindowPlacement();
            wndpl.length = Marshal.SizeOf(wndpl); // Set structure size.
            GetWindowPlacement(Handle, ref wndpl); // Get WINDOWPLACEMENT

            // Save settings to registry.
            RegistryKey regkey = null;
            bool subKeys = false;

            // A null RegKey makes OpenSubKey throw, which the catch turns into -1. The subkey is
            // opened writable so existing values can be overwritten; when it is missing,
            // CreateSubKey makes it.
            try
            {
                // Falls der Schlüssel schon vorhanden ist..
                regkey = RegKey.OpenSubKey(Whiteboard.Common.Constants.REG_REGISTRYPATH, true);
                if (regkey != null)
                {
                    subKeys = true;
                }
                else
                {
                    // Schlüssel anlegen...
                    regkey = RegKey.CreateSubKey(Whiteboard.Common.Constants.REG_REGISTRYPATH);
                }
                if (subKeys || regkey != null)
                {
                    // Every value is stored as a decimal string, which LoadSettings turns back
                    // into an int with int.Parse.
                    regkey.SetValue("flags", wndpl.flags.ToString());
                    regkey.SetValue("showCmd", wndpl.showCmd.ToString()); 
                    regkey.SetValue("minX", wndpl.ptMinPosition.x.ToString());
                    regkey.SetValue("minY", wndpl.ptMinPosition.y.ToString());
                    regkey.SetValue("maxX", wndpl.ptMaxPosition.x.ToString());
                    regkey.SetValue("maxY", wndpl.ptMaxPosition.y.ToString());
                    regkey.SetValue("normLeft", wndpl.rcNormalPosition.left.ToString());
                    regkey.SetValue("normRight", wndpl.rcNormalPosition.right.ToString());
                    regkey.SetValue("normTop", wndpl.rcNormalPosition.top.ToString());
                    regkey.SetValue("normBottom", wndpl.rcNormalPosition.bottom.ToString());
                }
                else
                {
                    retVal = -1;
                }
            }
            catch (Exception)
            {
                retVal = -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
                // The caller's key is closed as well, so it can't be used again after this call.
                if (RegKey != null)
                {
                    RegKey.Close();
                }
            }
            return retVal;
        } 
        /// <summary>
        /// Öffnet den Registrierungschlüssel und stellt die gespeicherte Fensterplatzierung wieder her!
        /// </summary>
        /// <param name="Handle"></param>
        /// <param name="RegKey"></param>
        /// <returns></returns>
        public int LoadSettings(IntPtr Handle, RegistryKey RegKey)
        {
            int retVal = 0;
            RegistryKey regkey = null;
            try
            {
                WindowPlacement wndpl;
                wndpl = new WindowPlacement();
                wndpl.length = Marshal.SizeOf(wndpl);
                if (RegKey != null)
                {
                    regkey = RegKey.OpenSubKey(Whiteboard.Common.Constants.REG_REGISTRYPATH, false);
                    if (regkey != null)
                    {

                        // A value missing from the subkey makes GetValue return null and ToString
                        // throw, and a non-numeric value makes int.Parse throw; either way the
                        // catch returns -1 and SetWindowPlacement is never reached.
                        wndpl.flags = int.Parse(regkey.GetValue("flags").ToString());
                        wndpl.showCmd = int.Parse(regkey.GetValue("showCmd").ToString());
                        if (wndpl.showCmd == MINIMIZED && noMiniSize)
                        {
                            wndpl.showCmd = NORMAL;
                        }
                        wndpl.ptMinPosition.x = int.Parse(regkey.GetValue("minX").ToString());
                        wndpl.ptMinPosition.y = int.Parse(regkey.GetValue("minY").ToString());
                        wndpl.ptMaxPosition.x = int.Parse(regkey.GetValue("maxX").ToString());
                        wndpl.ptMaxPosition.y = int.Parse(regkey.GetValue("maxY").ToString());
                        wndpl.rcNormalPosition.left = int.Parse(regkey.GetValue("normLeft").ToString());
                        wndpl.rcNormalPosition.right = int.Parse(regkey.GetValue("normRight").ToString());
                        wndpl.rcNormalPosition.top = int.Parse(regkey.GetValue("normTop").ToString());
                        wndpl.rcNormalPosition.bottom = int.Parse(regkey.GetValue("normBottom").ToString());

                        Process process = Process.GetCurrentProcess();

                        // For a process whose name starts with "Student", ignoring case, the saved
                        // position is replaced. The window opens 30 pixels right of and below the
                        // main window's top-left corner and keeps the saved width and height. With
                        // the main window at (100, 50) and saved bounds 180..1106 by 44..725, the
                        // result is left 130, top 80, right 1056, bottom 761.
                        if (process.ProcessName.StartsWith("Student", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Rectangle rectangle;

                            rectangle = new Rectangle();

                            // GetWindowRect fills the RECT fields in order, so the Rectangle's
                            // Left and Top hold the window's left and top edges, the only two read
                            // here.
                            GetWindowRect(process.MainWindowHandle, out rectangle);

                            wndpl.rcNormalPosition.left = rectangle.Left + 30;
                            wndpl.rcNormalPosition.top = rectangle.Top + 30;
                            wndpl.rcNormalPosition.right = wndpl.rcNormalPosition.left + int.Parse(regkey.GetValue("normRight").ToString()) - int.Parse(regkey.GetValue("normLeft").ToString());
                            wndpl.rcNormalPosition.bottom = wndpl.rcNormalPosition.top + int.Parse(regkey.GetValue("normBottom").ToString()) - int.Parse(regkey.GetValue("normTop").ToString());
                        }
                    }
                    else
                    {
                        retVal = -1;
                    }
                }
                else
                {
                    // ohne Registrierungsschlüssel wird eine Standardposition genutzt
                    wndpl.flags = 0;
                    // showCmd 1 is NORMAL; the default normal rectangle puts the top-left corner
                    // at (180, 44) with a size of 926 by 681 pixels.
                    wndpl.showCmd = 1;
                    wndpl.ptMinPosition.x = 0;
                    wndpl.ptMinPosition.y = 0;
                    wndpl.ptMaxPosition.x = 0;
                    wndpl.ptMaxPosition.y = 0;
                    wndpl.rcNormalPosition.left = 180;
                    wndpl.rcNormalPosition.right = 1106;
                    wndpl.rcNormalPosition.top = 44;
                    wndpl.rcNormalPosition.bottom = 725;
                }
                // The structure is applied whichever branch filled it, including the Student
                // repositioning.
                SetWindowPlacement(Handle, ref wndpl);
            }
            catch (Exception)
            {
                retVal = -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
                if (RegKey != null)
                {
                    RegKey.Close();
                }
            }
            return retVal;
        }
    }
}
