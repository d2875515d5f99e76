using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

/// <summary>
/// The tutor's activities as Student shows them (./start.sh Student /UI and the tutor stand-in):
/// the tutor's screen, a poll, a vocabulary test, the whiteboard, exam steps.
/// </summary>
public class ActivityJobTests
{
    [Fact]
    public void ThePollShowsBesideTheWindowTakesOnlyAChosenAnswerAndClosesWhenItEnds()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("watch PollQuery/ViewExists");
                tutor.Type("poll " + id + " Capital of Italy?|Rome|Paris");
                tutor.WaitFor("property " + id + " PollQuery/ViewExists = True");
                // Once the view exists, Student brings it from off the screen to beside its window.
                Rectangle form = desktop.Where("Study Student");
                Assert.True(Seat.Eventually(() => desktop.Where("Poll query").Location == new Point(form.X + 30, form.Y + 30)));
                Assert.True(desktop.Shows("Capital of Italy?"));

                // No answer chosen: Send is not on, nothing goes; then A goes.
                // The window shows the poll's right side; a click there raises it (Focus).
                desktop.Focus("Poll query", 700, 10);
                desktop.Click("Send");
                desktop.Click("A        Rome");
                desktop.Click("Send");
                Assert.EndsWith("object from " + id + ": A", tutor.WaitFor("object from " + id));

                tutor.Type("endpoll " + id);
                tutor.WaitFor("property " + id + " PollQuery/ViewExists");
                Assert.True(Seat.Eventually(() => !desktop.Shows("Poll query")));
            }
        }
    }

    [Fact]
    public void TheWhiteboardTheTutorOpensIsDrawnOnInStudentAndTheTutorSeesTheLine()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                int me = int.Parse(tutor.WaitFor("connected as ").Substring(13));
                tutor.WaitFor("user " + id + " present");
                tutor.Type("session Board");
                tutor.WaitFor("session Board added");
                tutor.Type("add Board " + id);
                tutor.Type("add Board " + me);
                tutor.WaitFor("session Board user " + me + " added");
                tutor.Type("whiteboard Board");
                tutor.WaitFor("whiteboard Board open");
                // Student's board (the tutor's opens on this display too): its Line tool, then a
                // stroke on its canvas.
                Rectangle board = Rectangle.Empty;
                Assert.True(Seat.Eventually(() => (board = desktop.Own("Study Student", "Whiteboard")) != Rectangle.Empty));
                Thread.Sleep(1000);
                desktop.Click(board.X + 151, board.Y + 11);
                // The stroke waits for the board to take the tool's click: right after it, the
                // canvas at times got the stroke's moves without its press, and the Line tool
                // then moved a line it never made (Student ended on that exception).
                Thread.Sleep(500);
                desktop.Drag(board.X + 100, board.Y + 100, board.X + 300, board.Y + 200);
                tutor.Type("board");
                Assert.Equal("board GraphLine {X=100,Y=75}-{X=300,Y=175}", tutor.WaitFor("board "));
            }
        }
    }

    [Fact]
    public void TheVocabularyTestIsAnsweredSentOnlyWhenConfirmedAndItsMarkedResultComesBack()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            string test = Path.Combine(seat.Folder, "furniture.txt");
            File.WriteAllText(test, "@title=Furniture\nchair=stuhl,sessel\ntable=tisch\n");
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("vocab " + test + " " + id);
                // The answer column of the first row, then the next row.
                desktop.Focus("Vocabulary testing", 250, 68);
                Rectangle form = desktop.Where("Vocabulary testing");
                Thread.Sleep(300);
                desktop.Type("sessel");
                desktop.Click(form.X + 250, form.Y + 89);
                Thread.Sleep(300);
                desktop.Type("tisch");
                desktop.Click(form.X + 250, form.Y + 68);
                desktop.Click("Done");
                desktop.Click("No");
                // Not confirmed: the test goes on.
                Assert.True(Seat.Eventually(() => !desktop.Shows("No")));
                Assert.True(desktop.Shows("Vocabulary testing"));
                desktop.Click("Done");
                desktop.Click("Yes");
                tutor.WaitFor("object from " + id);
                Assert.True(Seat.Eventually(() => !desktop.Shows("Vocabulary testing")));
                tutor.Type("results");
                string results = tutor.WaitFor("results ");
                Assert.True(results.EndsWith(" 2/2 sessel tisch"), results);

                desktop.Focus("Vocabulary test results", 5, 5);
                desktop.Click("Show to students");
                Assert.True(Seat.Eventually(() => desktop.Own("Study Student", "Vocabulary test results") != Rectangle.Empty));
            }
        }
    }

    [Fact]
    public void TheTutorsScreenShowsInStudentFullScreenOrInAWindowAsSetAndThePointerOnItMovesTheTutors()
    {
        // Full screen (Student's default): the screen window has no title. There is no window
        // manager here to make it cover the screen.
        Assert.Equal("", ScreenWindow(null).Key);
        // Not full screen: the window has its title and the screen's proportions (1280x1024).
        var window = ScreenWindow("False");
        Assert.Equal("Reen transfer title", window.Key);
        Assert.InRange(window.Value.Width / (double)window.Value.Height, 1.24, 1.26);
    }

    /// <summary>
    /// The window Student shows the tutor's screen in (started with that ScreenFullScreen
    /// setting, or none): its name and place. The tutor lets the student control his screen: the
    /// pointer on the window moves the tutor's (this screen's).
    /// </summary>
    static System.Collections.Generic.KeyValuePair<string, Rectangle> ScreenWindow(string fullScreen)
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            if (fullScreen != null)
                seat.SetUserSetting("ScreenFullScreen", fullScreen);
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    Assert.Equal(Rectangle.Empty, desktop.Own("Study Student", ""));
                    tutor.Type("screen " + id + " control");
                    var shown = new System.Collections.Generic.KeyValuePair<string, Rectangle>();
                    Assert.True(Seat.Eventually(() => (shown = desktop.Shown("Study Student")).Key != null));
                    Point at = new Point(shown.Value.X + shown.Value.Width / 2, shown.Value.Y + shown.Value.Height / 2);
                    int step = 0;
                    Assert.True(Seat.Eventually(() =>
                    {
                        // Until the transfer runs the view takes no pointer: it is moved again.
                        Point placed = new Point(at.X + step++ % 2, at.Y);
                        desktop.Move(placed.X, placed.Y);
                        Thread.Sleep(300);
                        return desktop.Pointer() != placed;
                    }));
                    return shown;
                }
            }
        }
    }

    [Fact]
    public void TheOralExamTakesTheParticipantsDataOnlyWithAFullIdNumber()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("watch Activities/TEM/*");
                tutor.Type("tem " + id + " 1");
                desktop.Focus("TEM4 Oral test", 100, 5);
                // Each field is under its caption.
                Action<string, string> fill = (caption, text) =>
                {
                    Rectangle label = desktop.Where(caption);
                    desktop.Click(label.X + 100, label.Y + 25);
                    Thread.Sleep(300);
                    desktop.Type(text);
                };
                fill("Partcipant name", "anna");
                fill("Participant ID number", "1234");
                fill("University name", "tartu");
                desktop.Click("Male");
                // An ID number of less than 14 digits: OK is not on.
                desktop.Click("OK");
                Thread.Sleep(1000);
                Assert.True(desktop.Shows("TEM4 Oral test"));
                fill("Participant ID number", "5678901234");
                desktop.Click("OK");
                Assert.Contains("property " + id + " Activities/TEM/UserID = 12345678901234", tutor.WaitFor("Activities/TEM/UserID"));
                Assert.Contains("property " + id + " Activities/TEM/UserName = anna", tutor.WaitFor("Activities/TEM/UserName"));
                Assert.False(desktop.Shows("TEM4 Oral test"));
            }
        }
    }

    [Fact]
    public void TheApExamsRequestTakesOnlyAWholeRegistrationId()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("watch Activities/APExam/UserID");
                tutor.Type("apexam " + id + " Your AP number");
                Assert.True(Seat.Eventually(() => desktop.Shows("Your AP number")));
                Rectangle label = desktop.Where("Your AP number");
                desktop.Focus("Title", 5, 5);
                desktop.Click(label.X + 20, label.Bottom + 8);
                Thread.Sleep(300);
                desktop.Key("Home");
                // Half an ID: Return does not take it.
                desktop.Type("ab12");
                desktop.Key("Return");
                Thread.Sleep(1000);
                Assert.True(desktop.Shows("Your AP number"));
                desktop.Type("cd34o");
                desktop.Key("Return");
                Assert.EndsWith("Activities/APExam/UserID = AB12CD34_O (added)", tutor.WaitFor("Activities/APExam/UserID"));
            }
        }
    }
}

partial class Desktop
{
    [DllImport(X11)] static extern bool XQueryPointer(IntPtr d, IntPtr w, out IntPtr root, out IntPtr child, out int rx, out int ry, out int wx, out int wy, out uint mask);
    public Point Pointer() { IntPtr r, c; int x, y, wx, wy; uint m; XQueryPointer(display, root, out r, out c, out x, out y, out wx, out wy, out m); return new Point(x, y); }
    public void Move(int x, int y) { XTestFakeMotionEvent(display, -1, x, y, UIntPtr.Zero); XSync(display, false); }

    /// <summary>
    /// The top window of that name that the program of the named window shows (its X client:
    /// the same resource id base), raised.
    /// </summary>
    public Rectangle Own(string program, string name)
    {
        long client = (long)Named(root, program) >> 21;
        IntPtr w = Children(root).FirstOrDefault(c => (long)c >> 21 == client && Get(c).MapState == 2 && Get(c).Width > 1 && Windows(root, Point.Empty).Any(x => x.Item1 == c && (x.Item3 ?? "") == name));
        if (w == IntPtr.Zero)
            return Rectangle.Empty;
        XRaiseWindow(display, w);
        XSync(display, false);
        Attributes a = Get(w);
        return new Rectangle(a.X, a.Y, a.Width, a.Height);
    }

    /// <summary>The name and place of a top window the program of the named window shows besides it, if any.</summary>
    public System.Collections.Generic.KeyValuePair<string, Rectangle> Shown(string program)
    {
        long client = (long)Named(root, program) >> 21;
        foreach (IntPtr c in Children(root))
        {
            Attributes a = Get(c);
            string name = Windows(root, Point.Empty).Where(x => x.Item1 == c).Select(x => x.Item3).FirstOrDefault() ?? "";
            // The program's own window (its title grows with the status) is not another.
            if ((long)c >> 21 != client || a.MapState != 2 || a.Width < 2 || name.StartsWith(program))
                continue;
            Rectangle inner = Windows(c, new Point(a.X, a.Y)).Select(x => x.Item2).FirstOrDefault();
            return new System.Collections.Generic.KeyValuePair<string, Rectangle>(name, inner.IsEmpty ? new Rectangle(a.X, a.Y, a.Width, a.Height) : inner);
        }
        return new System.Collections.Generic.KeyValuePair<string, Rectangle>();
    }

    /// <summary>A stroke with the left button held, from one place of the screen to another.</summary>
    public void Drag(int x1, int y1, int x2, int y2)
    {
        XTestFakeMotionEvent(display, -1, x1, y1, UIntPtr.Zero);
        XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero);
        XSync(display, false);
        for (int i = 1; i <= 10; i++)
        {
            Thread.Sleep(30);
            XTestFakeMotionEvent(display, -1, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, UIntPtr.Zero);
            XSync(display, false);
        }
        XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero);
        XSync(display, false);
        Thread.Sleep(300);
    }
}
