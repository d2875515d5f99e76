using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

/// <summary>
/// Student's window as a user works it, through the X server: its menus and the player's buttons
/// are clicked with the pointer (XTest), dialogs are typed into, a file is dropped on the window
/// (the XDND protocol, as a file manager drops it), and a message box's text is copied with
/// Ctrl+C and read from the clipboard. Texts on the window are read as the names of their X
/// windows (Mono names a control's window after its text). The player's buttons carry blank 1x1
/// pictures: they are found by where the player puts them.
/// </summary>
partial class Desktop
{
    [DllImport(X11)] static extern IntPtr XStringToKeysym(string name);
    [DllImport(X11)] static extern byte XKeysymToKeycode(IntPtr d, IntPtr keysym);
    [DllImport(X11)] static extern IntPtr XKeycodeToKeysym(IntPtr d, byte keycode, int index);
    [DllImport(X11)] static extern int XConvertSelection(IntPtr d, IntPtr selection, IntPtr target, IntPtr property, IntPtr requestor, IntPtr time);
    [DllImport(X11)] static extern int XGetWindowProperty(IntPtr d, IntPtr w, IntPtr property, IntPtr offset, IntPtr length, bool delete, IntPtr type,
        out IntPtr actualType, out int format, out IntPtr items, out IntPtr after, out IntPtr data);
    [DllImport(X11)] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, IntPtr[] e);
    [DllImport(X11)] static extern int XChangeProperty(IntPtr d, IntPtr w, IntPtr property, IntPtr type, int format, int mode, byte[] data, int count);
    [DllImport(Xtst)] static extern int XTestFakeKeyEvent(IntPtr d, uint keycode, bool press, UIntPtr delay);

    /// <summary>Where Student puts its player in its window (MainForm: playerUI.Location).</summary>
    public Point Player
    {
        get
        {
            Rectangle form = Where("Study Student");
            return new Point(form.X + 190, form.Y + 60);
        }
    }

    /// <summary>The player's position text (the display's time label, at 281,24 in the player).</summary>
    public string Time => TextAt(Player.X + 281, Player.Y + 24);

    /// <summary>
    /// Clicks the player's control at x,y in the player (its place in PlayerControl.Player): the
    /// middle of the window that is there.
    /// </summary>
    public void ClickPlayer(int x, int y)
    {
        Point p = new Point(Player.X + x, Player.Y + y);
        Rectangle r = Windows(root, Point.Empty).Where(w => w.Item2.Location == p).Select(w => w.Item2).FirstOrDefault();
        Click(p.X + r.Width / 2, p.Y + r.Height / 2, 1, 100);
        Thread.Sleep(300);
    }

    /// <summary>Clicks a place of the screen.</summary>
    public void Click(int x, int y) => Click(x, y, 1, 100);

    /// <summary>
    /// Opens a menu of the window's title (File, Tools, Help) and clicks its item at that row
    /// (items of 19 pixels under a 4 pixel edge).
    /// </summary>
    public void Menu(string title, int row)
    {
        Rectangle label = Where(title);
        Rectangle menu = Rectangle.Empty;
        // A busy window can lose the click on the title too: it is clicked again.
        for (int i = 0; i < 4 && menu == Rectangle.Empty; i++)
        {
            Click(label.X + label.Width / 2, label.Y + label.Height / 2, 1, 100);
            Within(5000, () => (menu = Where("Menu PopUp")) != Rectangle.Empty);
        }
        Assert(menu != Rectangle.Empty, "no menu " + title);
        // A click that comes while the menu is still being drawn is lost: it is clicked again.
        for (int i = 0; i < 3 && Where("Menu PopUp") != Rectangle.Empty; i++)
        {
            Click(menu.X + 20, menu.Y + 4 + 19 * row + 9, 1, 300);
            Within(1000, () => Where("Menu PopUp") == Rectangle.Empty);
        }
    }

    /// <summary>Waits for a window of that name (a dialog) and types the text and Return into it.</summary>
    public void Answer(string window, string text)
    {
        Assert(Seat.Eventually(() => Shows(window)), "no window " + window);
        Thread.Sleep(500);
        Type(text);
        Thread.Sleep(300);
        Key("Return");
    }

    public void Type(string text)
    {
        foreach (char c in text)
        {
            string name = c == '/' ? "slash" : c == '.' ? "period" : c == '-' ? "minus" : c == '_' ? "underscore" : c == ' ' ? "space" : c == ':' ? "colon" : c.ToString();
            Key(name);
        }
    }

    /// <summary>Presses a key (an X keysym name), with Shift where the keyboard needs it, and Control if asked.</summary>
    public void Key(string name, bool control = false)
    {
        IntPtr sym = XStringToKeysym(name);
        byte code = XKeysymToKeycode(display, sym);
        byte shift = XKeysymToKeycode(display, XStringToKeysym("Shift_L")), ctrl = XKeysymToKeycode(display, XStringToKeysym("Control_L"));
        bool shifted = XKeycodeToKeysym(display, code, 0) != sym;
        if (control)
            XTestFakeKeyEvent(display, ctrl, true, UIntPtr.Zero);
        if (shifted)
            XTestFakeKeyEvent(display, shift, true, UIntPtr.Zero);
        XTestFakeKeyEvent(display, code, true, UIntPtr.Zero);
        XTestFakeKeyEvent(display, code, false, UIntPtr.Zero);
        // Mono reads Shift and Control from its own key state when it handles the key, which a
        // release already read would have changed: they are held a moment.
        XSync(display, false);
        if (shifted || control)
            Thread.Sleep(100);
        if (shifted)
            XTestFakeKeyEvent(display, shift, false, UIntPtr.Zero);
        if (control)
            XTestFakeKeyEvent(display, ctrl, false, UIntPtr.Zero);
        XSync(display, false);
        Thread.Sleep(50);
    }

    /// <summary>
    /// Waits for a message box of that caption, copies its text (Ctrl+C, as Windows and Mono's
    /// message box offer) and closes it with Return; so each box that follows within 2 s.
    /// Returns their texts.
    /// </summary>
    public string Message(string caption)
    {
        Assert(Seat.Eventually(() => Shows(caption)), "no message " + caption);
        string text = "";
        int boxes = 0;
        do
        {
            Thread.Sleep(500);
            // The keys go to the box (without a window manager they would go where the pointer is).
            XSetInputFocus(display, Topmost(caption), 1, IntPtr.Zero);
            XSync(display, false);
            Key("c", true);
            Thread.Sleep(500);
            text += Clipboard();
            Key("Return");
        }
        while (++boxes < 10 && Within(2000, () => Shows(caption)));
        return text;
    }

    /// <summary>Whether the condition holds within that many milliseconds (asked every 100 ms).</summary>
    public static bool Within(int ms, Func<bool> condition)
    {
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < ms; Thread.Sleep(100))
            if (condition())
                return true;
        return false;
    }

    string Clipboard()
    {
        IntPtr window = XCreateSimpleWindow(display, root, 0, 0, 1, 1, 0, UIntPtr.Zero, UIntPtr.Zero);
        IntPtr property = XInternAtom(display, "COPIED", false);
        XConvertSelection(display, XInternAtom(display, "CLIPBOARD", false), XInternAtom(display, "UTF8_STRING", false), property, window, IntPtr.Zero);
        XSync(display, false);
        if (!Next(31, 5000))
            return null;
        IntPtr type, items, after, data;
        int format;
        XGetWindowProperty(display, window, property, IntPtr.Zero, (IntPtr)65536, true, IntPtr.Zero, out type, out format, out items, out after, out data);
        if (data == IntPtr.Zero)
            return null;
        byte[] bytes = new byte[(int)items];
        Marshal.Copy(data, bytes, 0, bytes.Length);
        XFree(data);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Drops a file on Student's window (on its background at 100,45), as a file manager does:
    /// XdndEnter, XdndPosition, XdndDrop, answering the window's requests for the file's URI.
    /// </summary>
    public void Drop(string file)
    {
        IntPtr target = Named(root, "Study Student");
        Rectangle form = Where("Study Student");
        IntPtr source = XCreateSimpleWindow(display, root, 0, 0, 1, 1, 0, UIntPtr.Zero, UIntPtr.Zero);
        XSetSelectionOwner(display, XInternAtom(display, "XdndSelection", false), source, IntPtr.Zero);
        byte[] uri = Encoding.UTF8.GetBytes("file://" + file);
        Action<string, long, long, long> send = (message, l1, l2, l3) => XSendEvent(display, target, false, IntPtr.Zero, new IntPtr[24]
        {
            (IntPtr)33, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, target, XInternAtom(display, message, false), (IntPtr)32,
            source, (IntPtr)l1, (IntPtr)l2, (IntPtr)l3, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
            IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
        });
        // The window asks for the data at once (a SelectionRequest), then answers XdndStatus; a
        // busy window that answered nothing is entered again.
        bool status = false;
        for (int i = 0; i < 3 && !status; i++)
        {
            send("XdndEnter", 5L << 24, (long)XInternAtom(display, "text/uri-list", false), 0);
            send("XdndPosition", 0, ((long)(form.X + 100) << 16) | (long)(form.Y + 45), 0);
            XSync(display, false);
            status = Next(33, 7000, uri, XInternAtom(display, "XdndStatus", false));
        }
        Assert(status, "no XdndStatus");
        send("XdndDrop", 0, 0, 0);
        XSync(display, false);
        Assert(Next(33, 20000, uri, XInternAtom(display, "XdndFinished", false)), "no XdndFinished");
    }

    /// <summary>
    /// Waits for the next event of that type (a client message of that message type, as other
    /// client messages come too), serving selection requests (of the drop) meanwhile.
    /// </summary>
    bool Next(int type, int timeoutMs, byte[] selection = null, IntPtr message = default(IntPtr))
    {
        var e = new IntPtr[24];
        IntPtr buffer = Marshal.AllocHGlobal(24 * IntPtr.Size);
        try
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < timeoutMs; )
            {
                if (XPending(display) == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }
                XNextEvent(display, buffer);
                Marshal.Copy(buffer, e, 0, 24);
                int got = (int)((long)e[0] & 0xffffffff);
                // SelectionRequest (30): { requestor 5, selection 6, target 7, property 8 }.
                if (got == 30 && selection != null)
                {
                    XChangeProperty(display, e[5], e[8], e[7], 8, 0, selection, selection.Length);
                    XSendEvent(display, e[5], false, IntPtr.Zero, new IntPtr[24] { (IntPtr)31, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, e[5], e[6], e[7], e[8],
                        IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                        IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero });
                    XSync(display, false);
                }
                else if (got == type && (message == IntPtr.Zero || e[5] == message))
                    return true;
            }
            return false;
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
    }

    /// <summary>The screen rectangle of the first shown window of that name, empty when there is none.</summary>
    public Rectangle Where(string name) => Windows(root, Point.Empty).Where(w => w.Item3 == name).Select(w => w.Item2).FirstOrDefault();

    /// <summary>The name of the shown window whose top left is at that place of the screen.</summary>
    public string TextAt(int x, int y) => Windows(root, Point.Empty).Where(w => w.Item2.Location == new Point(x, y) && w.Item3 != null).Select(w => w.Item3).FirstOrDefault();

    /// <summary>The shown windows under a window, with their screen rectangles and names.</summary>
    System.Collections.Generic.IEnumerable<Tuple<IntPtr, Rectangle, string>> Windows(IntPtr parent, Point origin)
    {
        foreach (IntPtr w in Children(parent))
        {
            Attributes a = Get(w);
            if (a.MapState != 2)
                continue;
            Point at = new Point(origin.X + a.X, origin.Y + a.Y);
            IntPtr text;
            string name = null;
            if (XFetchName(display, w, out text) != 0 && text != IntPtr.Zero)
            {
                name = Marshal.PtrToStringAnsi(text);
                XFree(text);
            }
            yield return Tuple.Create(w, new Rectangle(at, new Size(a.Width, a.Height)), name);
            foreach (var child in Windows(w, at))
                yield return child;
        }
    }

    IntPtr Named(IntPtr parent, string name) => Windows(parent, Point.Empty).Where(w => w.Item3 == name).Select(w => w.Item1).FirstOrDefault();

    static void Assert(bool condition, string what)
    {
        if (!condition)
            throw new TimeoutException(what);
    }
}
