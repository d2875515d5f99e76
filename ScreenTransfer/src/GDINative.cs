/*
 * Wraps the Win32 user32, kernel32 and GDI32 calls used for screen capture. User32 walks the
 * display adapters with EnumDisplayDevices and asks EnumDisplaySettings for each adapter's current
 * mode. It then turns each position and resolution into a rectangle, and the primary-screen helper
 * searches that list. Kernel32 checks whether a DLL exports a function by loading the DLL, looking
 * the name up and freeing it again. GDINative declares the cursor and icon structures and the
 * device-context and BitBlt imports, and its Capture helper reads the cursor position.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ScreenTransfer
{
    public class User32
    {
        /// <summary>
        /// Tells EnumDisplaySettings to report the mode now in use rather than a stored mode.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int ENUM_REGISTRY_SETTINGS = -2;

        [DllImport("user32.dll")]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        [DllImport("user32.dll")]
        public static extern bool GetPhysicalCursorPos(ref System.Drawing.Point lppoint);

        [DllImport("user32.dll")]
        public static extern bool LogicalToPhysicalPointForPerMonitorDPI(IntPtr hwnd, ref System.Drawing.Point lppoint);


        /// <summary>
        /// Describes one display adapter: its device name, its desktop rectangle from the current
        /// mode, and the primary and attached flags decoded from StateFlags.
        /// </summary>
        public class DisplayDevice
        {
            public string name;
            public Rectangle rect;
            public bool primary;
            public bool attached;
        }

        /// <summary>
        /// Lists only the adapters attached to the desktop.
        /// </summary>
        public static List<DisplayDevice> GetDisplayDevices()
        {
            return GetDisplayDevices(true);
        }

        /// <summary>
        /// Tries adapter indices from 0 upward until EnumDisplayDevices returns false. When
        /// getOnlyAttached is false, adapters not attached to the desktop are listed as well.
        /// </summary>
        public static List<DisplayDevice> GetDisplayDevices(bool getOnlyAttached)
        {
            List<DisplayDevice> returnList = new List<DisplayDevice>();
            DISPLAY_DEVICE dispDev = new DISPLAY_DEVICE();
            // The API reads cb to learn how large a structure it may fill, so cb must hold the
            // marshalled size before the call.
            dispDev.cb = Marshal.SizeOf(dispDev);
            for(uint i = 0; EnumDisplayDevices(null, i, ref dispDev, 0); i++)
            {
                DisplayDevice dev = new DisplayDevice();
                dev.name = dispDev.DeviceName;
                dev.primary = (dispDev.StateFlags & DisplayDeviceStateFlags.PrimaryDevice) == DisplayDeviceStateFlags.PrimaryDevice;
                dev.attached = (dispDev.StateFlags & DisplayDeviceStateFlags.AttachedToDesktop) == DisplayDeviceStateFlags.AttachedToDesktop;
                if (!getOnlyAttached || dev.attached)
                {
                    DEVMODE dispDevM = new DEVMODE();
                    // dmSize serves the same purpose for DEVMODE and must be set before
                    // EnumDisplaySettings is called.
                    dispDevM.dmSize = (short)Marshal.SizeOf(dispDevM);
                    dispDevM.dmPositionX = dispDevM.dmPositionX = 0;
                    dispDevM.dmPelsWidth = dispDevM.dmPelsHeight = 0;

                    // The result is not checked. If the call fails, the new DEVMODE keeps its
                    // zeroed size fields and the adapter gets an empty-sized rectangle.
                    EnumDisplaySettings(dev.name, ENUM_CURRENT_SETTINGS, ref dispDevM);

                    // The position is in virtual-desktop coordinates, so a screen placed left of
                    // or above the primary one has a negative origin.
                    dev.rect = new Rectangle(dispDevM.dmPositionX, dispDevM.dmPositionY, dispDevM.dmPelsWidth, dispDevM.dmPelsHeight); 
                    returnList.Add(dev);
                    dispDev.cb = Marshal.SizeOf(dispDev);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Returns an empty rectangle at (0,0) when no attached adapter has the primary flag.
        /// </summary>
        public static Rectangle GetPrimaryDisplayRect()
        {
            List<DisplayDevice> devices = GetDisplayDevices();
            foreach (DisplayDevice dev in devices)
            {
                if (dev.primary)
                    return dev.rect;
            }
            return new Rectangle(0, 0, 0, 0);
        }
    }
    public class Kernel32
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string filename);
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr module);
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr module, string procname);

        /// <summary>
        /// Loads the DLL only for the lookup and frees it before returning. Returns false when the
        /// DLL cannot be loaded or does not export the name.
        /// </summary>
        public static bool ProcedureExists(string dll, string procedure)
        {
            IntPtr module = LoadLibrary(dll);
            if (module == IntPtr.Zero)
                return false;
            IntPtr proc = GetProcAddress(module, procedure);
            FreeLibrary(module);
            return proc != IntPtr.Zero;
        }
    }
    class GDINative
    {
        /// <summary>
        /// Matches the Win32 CURSORINFO layout. cbSize must hold the marshalled size of the
        /// structure before GetCursorInfo is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            public Int32 cbSize;
            public Int32 flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public Int32 x;
            public Int32 y;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ICONINFO
        {
            public bool fIcon;
            public Int32 xHotspot;
            public Int32 yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr CopyImage(IntPtr hImage, Int32 uType, Int32 cxDesired, Int32 cyDesired, Int32 fuFlags);
        [DllImport("user32.dll")]
        public static extern bool GetCursorInfo(out CURSORINFO pci);
        [DllImport("user32.dll")]
        public static extern IntPtr CopyIcon(IntPtr hIcon);
        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);
        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("user32.dll")]
        public static extern int GetDesktopWindow();
        [DllImport("GDI32.dll")]
        public static extern bool BitBlt(int hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, int hdcSrc, int nXSrc, int nYSrc, int dwRop);
        [DllImport("GDI32.dll")]
        public static extern int CreateCompatibleBitmap(int hdc, int nWidth, int nHeight);
        [DllImport("GDI32.dll")]
        public static extern int CreateCompatibleDC(int hdc);
        [DllImport("GDI32.dll")]
        public static extern bool DeleteDC(int hdc);
        [DllImport("GDI32.dll")]
        public static extern bool DeleteObject(int hObject);
        [DllImport("GDI32.dll")]
        public static extern int GetDeviceCaps(int hdc, int nIndex);
        [DllImport("GDI32.dll")]
        public static extern int SelectObject(int hdc, int hgdiobj);

        /// <summary>
        /// Raster-operation codes for BitBlt's dwRop argument. CAPTUREBLT is a flag that is ORed
        /// onto another code, such as SRCCOPY.
        /// </summary>
        public enum TernaryRasterOperations
        {
            SRCCOPY = 0x00CC0020, /* dest = source                   */
            SRCPAINT = 0x00EE0086, /* dest = source OR dest           */
            SRCAND = 0x008800C6, /* dest = source AND dest          */
            SRCINVERT = 0x00660046, /* dest = source XOR dest          */
            SRCERASE = 0x00440328, /* dest = source AND (NOT dest )   */
            NOTSRCCOPY = 0x00330008, /* dest = (NOT source)             */
            NOTSRCERASE = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
            MERGECOPY = 0x00C000CA, /* dest = (source AND pattern)     */
            MERGEPAINT = 0x00BB0226, /* dest = (NOT source) OR dest     */
            PATCOPY = 0x00F00021, /* dest = pattern                  */
            PATPAINT = 0x00FB0A09, /* dest = DPSnoo                   */
            PATINVERT = 0x005A0049, /* dest = pattern XOR dest         */
            DSTINVERT = 0x00550009, /* dest = (NOT dest)               */
            BLACKNESS = 0x00000042, /* dest = BLACK                    */
            WHITENESS = 0x00FF0062, /* dest = WHITE                    */
            CAPTUREBLT = 0x40000000, /* Include overlayed windows       */
        }

        /// <summary>
        /// GetDeviceCaps indices for logical pixels per inch, horizontally and vertically.
        /// </summary>
        private const Int32 LOGPIXELSX = 8;
        private const Int32 LOGPIXELSY = 10;
        private const Int32 HGDI_ERROR = 0xFFFF;
        private const Int32 CURSOR_SHOWING = 0x00000001;

        public class Capture
        {
            /// <summary>
            /// Writes the cursor's screen position into x and y when GetCursorInfo succeeds, and
            /// leaves them unchanged when it fails. It returns null in both cases, so only the ref
            /// parameters carry a result.
            /// </summary>
            public static Bitmap CaptureCursor(ref int x, ref int y)
            {
                CURSORINFO cursorInfo = new CURSORINFO();
                cursorInfo.cbSize = Marshal.SizeOf(cursorInfo);

                if (!GetCursorInfo(out cursorInfo))
                    return null;
                x = cursorInfo.ptScreenPos.x;
                y = cursorInfo.ptScreenPos.y;
                return null;
            }
        }
    }
}
