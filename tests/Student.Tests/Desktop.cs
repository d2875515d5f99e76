using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The test display's desktop as Student meets it: its windows by name, and a system tray (Xvfb
/// has none) in which Student's tray icon docks; the tray's menu is opened and used with the
/// pointer (XTest), as a user does. Make it before Student starts: the icon docks at start.
/// </summary>
sealed partial class Desktop : IDisposable
{
    const string X11 = "libX11.so.6", Xtst = "libXtst.so.6";
    [DllImport(X11)] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport(X11)] static extern int XCloseDisplay(IntPtr d);
    [DllImport(X11)] static extern IntPtr XDefaultRootWindow(IntPtr d);
    [DllImport(X11)] static extern IntPtr XCreateSimpleWindow(IntPtr d, IntPtr parent, int x, int y, uint w, uint h, uint border, UIntPtr borderColour, UIntPtr background);
    [DllImport(X11)] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
    [DllImport(X11)] static extern int XSetSelectionOwner(IntPtr d, IntPtr selection, IntPtr owner, IntPtr time);
    [DllImport(X11)] static extern int XPending(IntPtr d);
    [DllImport(X11)] static extern int XNextEvent(IntPtr d, IntPtr e);
    [DllImport(X11)] static extern int XReparentWindow(IntPtr d, IntPtr w, IntPtr parent, int x, int y);
    [DllImport(X11)] static extern int XMapWindow(IntPtr d, IntPtr w);
    [DllImport(X11)] static extern int XSync(IntPtr d, bool discard);
    [DllImport(X11)] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
    [DllImport(X11)] static extern int XFree(IntPtr p);
    [DllImport(X11)] static extern int XFetchName(IntPtr d, IntPtr w, out IntPtr name);
    [DllImport(X11)] static extern int XGetWindowAttributes(IntPtr d, IntPtr w, out Attributes a);
    delegate int ErrorHandler(IntPtr d, IntPtr e);
    [DllImport(X11)] static extern IntPtr XSetErrorHandler(ErrorHandler handler);
    [DllImport(Xtst)] static extern int XTestFakeMotionEvent(IntPtr d, int screen, int x, int y, UIntPtr delay);
    [DllImport(Xtst)] static extern int XTestFakeButtonEvent(IntPtr d, uint button, bool press, UIntPtr delay);

    [StructLayout(LayoutKind.Sequential)]
    struct Attributes
    {
        public int X, Y, Width, Height, BorderWidth, Depth;
        public IntPtr Visual, Root;
        public int Class, BitGravity, WinGravity, BackingStore;
        public IntPtr BackingPlanes, BackingPixel;
        public int SaveUnder;
        public IntPtr Colormap;
        public int MapInstalled, MapState;
        public IntPtr AllEventMasks, YourEventMask, DoNotPropagateMask;
        public int OverrideRedirect;
        public IntPtr Screen;
    }

    // Windows come and go while they are looked at: their errors (BadWindow) are ignored.
    static readonly ErrorHandler ignore = (d, e) => 0;
    readonly IntPtr display, root, tray;
    readonly int trayX, trayY;

    public Desktop()
    {
        XSetErrorHandler(ignore);
        display = XOpenDisplay(IntPtr.Zero);
        root = XDefaultRootWindow(display);
        trayX = Get(root).Width - 24;
        trayY = Get(root).Height - 24;
        tray = XCreateSimpleWindow(display, root, trayX, trayY, 24, 24, 0, UIntPtr.Zero, UIntPtr.Zero);
        XSetSelectionOwner(display, XInternAtom(display, "_NET_SYSTEM_TRAY_S0", false), tray, IntPtr.Zero);
        XSync(display, false);
    }

    /// <summary>Waits for a tray icon to dock (the tray protocol's dock request) and shows it.</summary>
    public bool IconDocks(int timeoutMs = 30000)
    {
        IntPtr e = Marshal.AllocHGlobal(192);
        try
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < timeoutMs; )
            {
                if (XPending(display) == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }
                XNextEvent(display, e);
                // A ClientMessage (33) whose data is { time, REQUEST_DOCK (0), icon window }.
                if (Marshal.ReadInt32(e) == 33 && Marshal.ReadIntPtr(e, 8 * IntPtr.Size) == IntPtr.Zero)
                {
                    IntPtr icon = Marshal.ReadIntPtr(e, 9 * IntPtr.Size);
                    XReparentWindow(display, icon, tray, 0, 0);
                    XMapWindow(display, icon);
                    XMapWindow(display, tray);
                    XSync(display, false);
                    return true;
                }
            }
            return false;
        }
        finally
        {
            Marshal.FreeHGlobal(e);
        }
    }

    /// <summary>Opens the tray icon's menu (right click) and clicks its last item.</summary>
    public void ClickLastTrayMenuItem()
    {
        IntPtr[] before = Children(root);
        // The pointer leaves the icon at once, before its tool tip would show.
        Click(trayX + 12, trayY + 12, 3, 0);
        XTestFakeMotionEvent(display, -1, trayX - 300, trayY - 300, UIntPtr.Zero);
        XSync(display, false);
        IntPtr menu = IntPtr.Zero;
        for (var watch = Stopwatch.StartNew(); menu == IntPtr.Zero && watch.ElapsedMilliseconds < 10000; Thread.Sleep(100))
            menu = Children(root).Except(before).FirstOrDefault(w => Get(w).MapState == 2);
        // The menu is placed after it is mapped: click once its place has held for a moment.
        Attributes a = Get(menu), b;
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 5000; a = b)
        {
            Thread.Sleep(200);
            b = Get(menu);
            if (b.X == a.X && b.Y == a.Y && b.Width == a.Width && b.Height == a.Height)
                break;
        }
        Click(a.X + a.Width / 2, a.Y + a.Height - 8, 1, 300);
    }

    /// <summary>Whether a window of that name is on the screen (mapped, its parents too).</summary>
    public bool Shows(string name) => Find(root, name, true);

    /// <summary>Whether a window of that name exists, shown or not (a control of a hidden panel).</summary>
    public bool Holds(string name) => Find(root, name, false);

    bool Find(IntPtr window, string name, bool shown)
    {
        foreach (IntPtr w in Children(window))
        {
            if (shown && Get(w).MapState != 2)
                continue;
            IntPtr text;
            if (XFetchName(display, w, out text) != 0 && text != IntPtr.Zero)
            {
                bool found = Marshal.PtrToStringAnsi(text) == name;
                XFree(text);
                if (found)
                    return true;
            }
            if (Find(w, name, shown))
                return true;
        }
        return false;
    }

    void Click(int x, int y, uint button, int hoverMs)
    {
        XTestFakeMotionEvent(display, -1, x, y, UIntPtr.Zero);
        XSync(display, false);
        Thread.Sleep(hoverMs);
        XTestFakeButtonEvent(display, button, true, UIntPtr.Zero);
        XTestFakeButtonEvent(display, button, false, UIntPtr.Zero);
        XSync(display, false);
    }

    Attributes Get(IntPtr window)
    {
        Attributes a;
        XGetWindowAttributes(display, window, out a);
        return a;
    }

    IntPtr[] Children(IntPtr window)
    {
        IntPtr r, p, list;
        int n;
        if (XQueryTree(display, window, out r, out p, out list, out n) == 0)
            return new IntPtr[0];
        var children = new IntPtr[n];
        if (n > 0)
        {
            Marshal.Copy(list, children, 0, n);
            XFree(list);
        }
        return children;
    }

    public void Dispose() => XCloseDisplay(display);
}
