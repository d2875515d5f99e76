using System;
using System.Drawing;
using System.Linq;
using System.Text;

/// <summary>
/// For FileJobTests: a file dropped on the window of a control (the homework window's list,
/// which takes drops itself) whose top left is at that place of the screen, by the same XDND
/// exchange as Drop.
/// </summary>
partial class Desktop
{
    public void DropOn(Point at, string file)
    {
        // What came after the last drop (its late XdndFinished) is not taken for this one's answers.
        IntPtr old = System.Runtime.InteropServices.Marshal.AllocHGlobal(24 * IntPtr.Size);
        while (XPending(display) > 0)
            XNextEvent(display, old);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(old);
        var found = Windows(root, Point.Empty).Where(w => w.Item2.Location == at).OrderByDescending(w => w.Item2.Width).First();
        IntPtr target = found.Item1;
        Point middle = new Point(at.X + found.Item2.Width / 2, at.Y + found.Item2.Height / 2);
        IntPtr source = XCreateSimpleWindow(display, root, 0, 0, 1, 1, 0, UIntPtr.Zero, UIntPtr.Zero);
        XSetSelectionOwner(display, XInternAtom(display, "XdndSelection", false), source, IntPtr.Zero);
        byte[] uri = Encoding.UTF8.GetBytes("file://" + file);
        Action<string, long, long, long> send = (message, l1, l2, l3) =>
        {
            var e = new IntPtr[24];
            e[0] = (IntPtr)33;
            e[4] = target;
            e[5] = XInternAtom(display, message, false);
            e[6] = (IntPtr)32;
            e[7] = source;
            e[8] = (IntPtr)l1;
            e[9] = (IntPtr)l2;
            e[10] = (IntPtr)l3;
            e[12] = message == "XdndPosition" ? XInternAtom(display, "XdndActionCopy", false) : IntPtr.Zero;
            XSendEvent(display, target, false, IntPtr.Zero, e);
        };
        send("XdndEnter", 5L << 24, (long)XInternAtom(display, "text/uri-list", false), 0);
        send("XdndPosition", 0, ((long)middle.X << 16) | (long)middle.Y, 0);
        XSync(display, false);
        Assert(Next(33, 5000, uri), "no XdndStatus");
        send("XdndDrop", 0, 0, 0);
        XSync(display, false);
        // The window finishes once its drop handler returns, which a message box it shows holds up.
        Next(33, 5000, uri);
    }

    /// <summary>
    /// Gives the keyboard to the top window of that name once it shows (a message box whose
    /// caption a control of another window carries too), as a window manager gives it.
    /// </summary>
    public void FocusTop(string name)
    {
        IntPtr w = IntPtr.Zero;
        Assert(Seat.Eventually(() => (w = Children(root).FirstOrDefault(c => Get(c).MapState == 2 && Windows(root, Point.Empty).Any(t => t.Item1 == c && t.Item3 == name))) != IntPtr.Zero), "no window " + name);
        XRaiseWindow(display, w);
        XSetInputFocus(display, w, 1, IntPtr.Zero);
        XSync(display, false);
    }
}
