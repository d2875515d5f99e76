using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Student's own jobs as a user reaches them: a submenu (Tools, Administration), the support menu
/// (a click on the title's logo with Ctrl and Alt held), the picture buttons of its pop-up
/// windows (blank 1x1 pictures, counted from the right as the pop-up's button area places them),
/// a window given the keyboard as a window manager gives it to the window the user clicks, and
/// the programs Student starts, found by their command lines.
/// </summary>
partial class Desktop
{
    [DllImport(X11)] static extern int XRaiseWindow(IntPtr d, IntPtr w);
    [DllImport(X11)] static extern int XSetInputFocus(IntPtr d, IntPtr w, int revertTo, IntPtr time);

    /// <summary>Opens a title menu's item at that row, a submenu, and clicks the submenu's row.</summary>
    public void Menu(string title, int row, int subRow)
    {
        Rectangle label = Where(title);
        Click(label.X + label.Width / 2, label.Y + label.Height / 2);
        Rectangle menu = Rectangle.Empty;
        Assert(Seat.Eventually(() => (menu = Where("Menu PopUp")) != Rectangle.Empty), "no menu " + title);
        Thread.Sleep(300);
        Click(menu.X + 20, menu.Y + 4 + 19 * row + 9);
        Rectangle sub = Rectangle.Empty;
        Assert(Seat.Eventually(() => (sub = Popups().FirstOrDefault(p => p != menu)) != Rectangle.Empty), "no submenu");
        Thread.Sleep(300);
        Click(sub.X + 20, sub.Y + 4 + 19 * subRow + 9);
    }

    /// <summary>The support menu's item at that row: Ctrl+Alt and a click on the title's logo (at 10,14 of the window).</summary>
    public void SupportMenu(int row)
    {
        Rectangle form = Where("Study Student");
        byte ctrl = XKeysymToKeycode(display, XStringToKeysym("Control_L")), alt = XKeysymToKeycode(display, XStringToKeysym("Alt_L"));
        // The keys go to the window under the pointer (no window manager gives the focus): it is
        // there first. Mono asks for the keys when it handles the click: they stay down until the
        // menu shows. A click lost while Student is busy is given again.
        Rectangle menu = Rectangle.Empty;
        bool shown = false;
        for (int i = 0; i < 3 && !shown; i++)
        {
            XTestFakeMotionEvent(display, -1, form.X + 10, form.Y + 14, UIntPtr.Zero);
            XSync(display, false);
            Thread.Sleep(100);
            XTestFakeKeyEvent(display, ctrl, true, UIntPtr.Zero);
            XTestFakeKeyEvent(display, alt, true, UIntPtr.Zero);
            XSync(display, false);
            Thread.Sleep(100);
            Click(form.X + 10, form.Y + 14);
            shown = Within(7000, () => (menu = Where("Menu PopUp")) != Rectangle.Empty);
            XTestFakeKeyEvent(display, alt, false, UIntPtr.Zero);
            XTestFakeKeyEvent(display, ctrl, false, UIntPtr.Zero);
            XSync(display, false);
        }
        Assert(shown, "no support menu");
        // A click that comes while the menu is still being drawn is lost: it is clicked again.
        for (int i = 0; i < 3 && Where("Menu PopUp") != Rectangle.Empty; i++)
        {
            Thread.Sleep(300);
            Click(menu.X + 20, menu.Y + 4 + 19 * row + 9);
            Within(1000, () => Where("Menu PopUp") == Rectangle.Empty);
        }
    }

    /// <summary>
    /// Waits for a window, raises it and gives it the keyboard (back to the pointer's window when
    /// it closes), then clicks it at x,y of its own.
    /// </summary>
    public void Focus(string window, int x, int y)
    {
        Assert(Seat.Eventually(() => Shows(window)), "no window " + window);
        Thread.Sleep(500);
        IntPtr w = Named(root, window);
        XRaiseWindow(display, w);
        XSetInputFocus(display, w, 1, IntPtr.Zero);
        XSync(display, false);
        Rectangle r = Where(window);
        Click(r.X + x, r.Y + y);
    }

    /// <summary>Clicks the middle of a shown window of that name (a button, a check box).</summary>
    public void Click(string name)
    {
        Assert(Seat.Eventually(() => Shows(name)), "no window " + name);
        Rectangle r = Where(name);
        Click(r.X + r.Width / 2, r.Y + r.Height / 2);
        Thread.Sleep(300);
    }

    /// <summary>Clicks a pop-up window's picture button, counted from the right (0: the rightmost).</summary>
    public void ClickButton(string window, int fromRight)
    {
        Rectangle form = Where(window);
        Rectangle button = Windows(Named(root, window), form.Location).Select(w => w.Item2)
            .Where(r => r.Width == 1 && r.Height == 1).Distinct().OrderByDescending(r => r.X).ElementAt(fromRight);
        Click(button.X, button.Y);
        Thread.Sleep(300);
    }

    /// <summary>The top windows on the screen that no window of these names is.</summary>
    public List<Rectangle> Others(params string[] names)
    {
        IntPtr[] top = Children(root);
        return Windows(root, Point.Empty).Where(w => top.Contains(w.Item1) && w.Item3 != null && !names.Contains(w.Item3)).Select(w => w.Item2).ToList();
    }

    /// <summary>The topmost top window of that name (a message box over the dialog of its caption).</summary>
    IntPtr Topmost(string name) => Children(root).LastOrDefault(w =>
    {
        IntPtr text;
        if (XFetchName(display, w, out text) == 0 || text == IntPtr.Zero)
            return false;
        bool named = Marshal.PtrToStringAnsi(text) == name;
        XFree(text);
        return named;
    });

    IEnumerable<Rectangle> Popups() => Windows(root, Point.Empty).Where(w => w.Item3 == "Menu PopUp").Select(w => w.Item2);

    /// <summary>Whether a shown window's name passes the test (a text on the window).</summary>
    public bool Shows(Func<string, bool> name) => Windows(root, Point.Empty).Any(w => w.Item3 != null && name(w.Item3));

    /// <summary>The text of the message box of that caption and button (Ctrl+C), which Return then closes.</summary>
    public string Message(string caption, string button)
    {
        Assert(Seat.Eventually(() => Shows(caption) && Shows(button)), "no message " + caption);
        // The copy holds the box's caption; a lost Ctrl+C leaves an older copy, so it is copied again.
        string text = null;
        for (int i = 0; i < 3 && (text == null || !text.Contains(caption)); i++)
        {
            Thread.Sleep(500);
            XSetInputFocus(display, Topmost(caption), 1, IntPtr.Zero);
            XSync(display, false);
            Key("c", true);
            Thread.Sleep(500);
            text = Clipboard();
        }
        Key("Return");
        return text;
    }

    /// <summary>
    /// The command line of a program that Student started for this seat (its HOME), once it runs.
    /// </summary>
    public static string Started(Seat seat, string program)
    {
        string line = null;
        Seat.Eventually(() => (line = Directory.GetDirectories("/proc").Select(dir =>
        {
            try
            {
                string command = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ');
                bool ours = File.ReadAllText(Path.Combine(dir, "environ")).Split('\0').Contains("HOME=" + seat.Folder);
                return ours && command.Contains(program) ? command : null;
            }
            catch (Exception)
            {
                return null;
            }
        }).FirstOrDefault(c => c != null)) != null);
        return line;
    }
}
