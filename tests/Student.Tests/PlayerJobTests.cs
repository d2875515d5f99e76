using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Student's player, recorder, bookmarks, My files and the windows a lesson's annotations open,
/// used through its window as a user uses them (./start.sh Student /UI; menus, buttons, dialogs
/// and drops through the X server, Window.cs). The player's buttons are at their places in
/// PlayerControl.Player; a lesson is the player's own transcript (NXmlParser).
/// </summary>
public class PlayerJobTests
{
    // Places in the player: the transport row, the file row, the bookmark row, the display.
    const int Row = 175, FileRow = 197, Play = 45, Stop = 73, Speak = 101, New = 17, Save = 73, Marks = 141, BookmarkSet = 242, BookmarkClear = 268, Files = 220, Mode = 213;
    const string Error = "Study Student:Error";

    [Fact]
    public void PlayerOpensPlaysPausesStopsSeeksAndTakesADroppedFile()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Open(desktop, student, Recording(seat, "lesson.wav", 10));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.wav", "00:10")), "lesson " + Length(desktop));

            StartPlaying(desktop);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 2), "play " + desktop.Time);
            // Paused, the position holds (while playing it moves within 1.5 s).
            desktop.ClickPlayer(Play, Row);
            Assert.True(Seat.Eventually(() =>
            {
                string paused = desktop.Time;
                Thread.Sleep(1500);
                return paused == desktop.Time;
            }), "pause " + desktop.Time);
            Assert.True(Until(() => desktop.ClickPlayer(Stop, Row), () => desktop.Time == "00:00"), "stop " + desktop.Time);

            // A click in the middle of the program track's line seeks to the middle.
            Assert.True(Until(() => desktop.ClickPlayer(22, 57), () => desktop.Time == "00:05"), "seek " + desktop.Time);

            desktop.Drop(Recording(seat, "dropped.wav", 4));
            Assert.True(Seat.Eventually(() => Holds(desktop, "dropped.wav", "00:04")), "drop " + Length(desktop));
        }
    }

    [Fact]
    public void RecorderSpeaksOverTheLessonSavesItAndStartsANewFile()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Open(desktop, student, Recording(seat, "lesson.wav", 10));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.wav", "00:10")), "lesson " + Length(desktop));

            // Speaking pauses the lesson at 00:01 and records the student's track there for 2 s.
            StartPlaying(desktop);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 1), "play " + desktop.Time);
            desktop.ClickPlayer(Speak, Row);
            Thread.Sleep(2000);
            desktop.ClickPlayer(Speak, Row);
            desktop.ClickPlayer(Stop, Row);

            // Save (the file menu has none in this edition) writes the lesson with the student's
            // track, as a WAV the player makes.
            desktop.ClickPlayerFor(Save, FileRow, "Save As");
            desktop.Answer("Save As", "talk.wav");
            string talk = Path.Combine(MyFiles(seat), "talk.wav");
            Assert.True(Seat.Eventually(() => File.Exists(talk) && new FileInfo(talk).Length > 10 * 44100 * 2), "not saved");
            Assert.Equal("RIFF", Encoding.ASCII.GetString(File.ReadAllBytes(talk), 0, 4));

            // New empties the player (this edition does not ask to save first).
            desktop.ClickPlayer(New, FileRow);
            Assert.True(Seat.Eventually(() => desktop.Shows("New file") && Length(desktop) == "00:00"), "no new file " + Length(desktop));
        }
    }

    [Fact]
    public void ABookmarkIsSetJumpedToAndDeleted()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Open(desktop, student, Recording(seat, "lesson.wav", 10));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.wav", "00:10")), "lesson " + Length(desktop));

            // A bookmark at 00:02; a click on it in the list plays from there.
            StartPlaying(desktop);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 2), "play " + desktop.Time);
            desktop.ClickPlayer(BookmarkSet, Marks);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 4), "on " + desktop.Time);
            // A second one at 00:04, selected in the list (the click on its half-shown row scrolls
            // it to the top, where the next click plays it) and cleared: the player deletes that one.
            desktop.ClickPlayer(BookmarkSet, Marks);
            desktop.ClickPlayer(Stop, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:00"), "stop " + desktop.Time);
            desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 22);
            desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 6);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 4), "second " + desktop.Time);
            desktop.ClickPlayer(BookmarkClear, Marks);
            Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Annotation to delete by GuiSlot value")), "the second bookmark is still there");
            desktop.ClickPlayer(Stop, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:00"), "stop " + desktop.Time);
            desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 6);
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 2), "jump " + desktop.Time);

            // Deleted (selected, then cleared), the list has nothing to jump to; a click the busy
            // player lost is clicked again.
            bool deleted = false;
            for (int i = 0; i < 3 && !deleted; i++)
            {
                desktop.ClickPlayer(BookmarkClear, Marks);
                desktop.ClickPlayer(Stop, Row);
                Assert.True(Seat.Eventually(() => desktop.Time == "00:00"), "stop " + desktop.Time);
                desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 6);
                Thread.Sleep(1500);
                deleted = desktop.Time == "00:00";
            }
            Assert.True(deleted, "the bookmark is still there");
        }
    }

    [Fact]
    public void MyFilesListsTheFolderAndOpensAFileFromItButNotOneGoneSince()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Recording(seat, "lesson.wav", 3);
            string gone = Recording(seat, "gone.wav", 1);
            student.Joined();
            Assert.True(Seat.Eventually(() => desktop.Shows("Study Student") && desktop.Time != null), "no player");
            desktop.Menu("File", 6);
            // The list is sorted by name: gone.wav, lesson.wav (a click before it is filled finds none).
            Assert.True(Until(() => desktop.DoubleClick(desktop.Player.X + 40, desktop.Player.Y + Files + 20),
                () => desktop.Shows("lesson.wav") && Length(desktop) == "00:03"), "my files " + Length(desktop));

            // A listed file deleted meanwhile is not there to open.
            File.Delete(gone);
            desktop.DoubleClick(desktop.Player.X + 40, desktop.Player.Y + Files + 6);
            string message = desktop.Message(Error, "OK");
            Assert.True(message.Contains("Error: file does not exist.") && message.Contains("gone.wav"), message);
        }
    }

    [Fact]
    public void ALessonsInstructionsAndExerciseOpenWithIt()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            // Lessons (the player's own transcripts): a program track and the instructions, an
            // RTF file that the student may close ("true"); then one with an exercise (content
            // whose html element holds the page).
            byte[] audio = File.ReadAllBytes(Recording(seat, "audio.wav", 3));
            File.WriteAllText(Path.Combine(MyFiles(seat), "lesson.mff"), "<Transcript Version=\"1\">" + Annotation(1, 7, "", "audio.wav", audio)
                + Annotation(2, 6, "true", "task.rtf", Encoding.ASCII.GetBytes(@"{\rtf1\ansi Listen and repeat.}")) + "</Transcript>");
            File.WriteAllText(Path.Combine(MyFiles(seat), "exercise.mff"), "<Transcript Version=\"1\">" + Annotation(1, 7, "", "audio.wav", audio)
                + Annotation(2, 2, "", "gaps.xml", Encoding.ASCII.GetBytes("<PridelioContent><html>"
                    + Convert.ToBase64String(Encoding.UTF8.GetBytes("<html><body>Fill in the gaps.</body></html>")) + "</html></PridelioContent>"))
                + "</Transcript>");

            Open(desktop, student, Path.Combine(MyFiles(seat), "lesson.mff"));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.mff", "00:03")), "lesson " + Length(desktop));
            string text = null;
            Assert.True(Seat.Eventually(() =>
            {
                desktop.Focus("Study Student - Instructions", 100, 100);
                return (text = desktop.Copy()) != null && text.Contains("Listen and repeat.");
            }), "instructions " + text);

            desktop.Menu("File", 1);
            desktop.Answer("Open", "exercise.mff");
            Assert.True(Seat.Eventually(() => Holds(desktop, "exercise.mff", "00:03")), "exercise " + Length(desktop));
            Assert.True(Seat.Eventually(() => desktop.Shows("Exercise")), "no exercise");

            // The next lesson, opened through the file dialog (which disables the windows, and
            // the exercise page reloads), brings its own exercise.
            File.WriteAllText(Path.Combine(MyFiles(seat), "drill.mff"), File.ReadAllText(Path.Combine(MyFiles(seat), "exercise.mff")).Replace("gaps.xml", "drill.xml"));
            desktop.Menu("File", 1);
            desktop.Answer("Open", "drill.mff");
            Assert.True(Seat.Eventually(() => Holds(desktop, "drill.mff", "00:03")), "drill " + Length(desktop));
            Assert.True(Seat.Eventually(() => seat.Log("Exerciseform").Contains("drill.xml")), "the exercise was not loaded");
        }
    }

    [Fact]
    public void ALessonsImageShowsWhileThePlayerIsWithinItsTime()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            // A lesson with an image (Type 4) from 00:01 for 1.5 s.
            byte[] audio = File.ReadAllBytes(Recording(seat, "audio.wav", 3));
            var png = new MemoryStream();
            using (var bitmap = new Bitmap(60, 40))
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            File.WriteAllText(Path.Combine(MyFiles(seat), "lesson.mff"), "<Transcript Version=\"1\">" + Annotation(1, 7, "", "audio.wav", audio)
                + Annotation(2, 4, "", "picture.png", png.ToArray()).Replace("Start=\"0\" Period=\"0\"", "Start=\"1000\" Period=\"1500\"") + "</Transcript>");
            Open(desktop, student, Path.Combine(MyFiles(seat), "lesson.mff"));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.mff", "00:03")), "lesson " + Length(desktop));
            Assert.False(desktop.Shows("Title"));

            // The image window (titled by iwTitleText, "Title") comes with its time and goes with it.
            StartPlaying(desktop);
            Assert.True(Seat.Eventually(() => desktop.Shows("Title")), "no image " + desktop.Time);
            Assert.True(Seat.Eventually(() => !desktop.Shows("Title")), "the image stays " + desktop.Time);
        }
    }

    [Fact]
    public void TheSubtitlesViewListsALessonsSubtitleAndPlaysFromIt()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            string audio = Recording(seat, "audio.wav", 30);
            File.WriteAllText(Path.Combine(MyFiles(seat), "lesson.mff"), "<Transcript Version=\"1\">"
                + Annotation(1, 7, "", "audio.wav", File.ReadAllBytes(audio))
                + "<Annotation Id=\"2\" GuiSlot=\"0\" Type=\"5\" State=\"0\" Track=\"0\" Start=\"0\" Period=\"30000\" Seek=\"0\"><Subtitles>"
                + "<Subtitle Start=\"25000\" End=\"27000\">Good morning</Subtitle></Subtitles></Annotation></Transcript>");
            File.Delete(audio);
            Open(desktop, student, Path.Combine(MyFiles(seat), "lesson.mff"));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.mff", "00:30")), "lesson " + Length(desktop));

            // The player's mode menu: audio graph, instructions, subtitles.
            Assert.True(Until(() =>
            {
                Rectangle menu = desktop.Popup(() => desktop.ClickPlayer(Mode, Row));
                desktop.Click(menu.X + 30, menu.Y + 4 + 22 * 2 + 11);
            }, () => desktop.Shows("Subtitles"), 15000), "no subtitles");

            // Its first row is the lesson's subtitle (at 00:25, under the column headers): Play plays from there.
            Rectangle view = desktop.Where("Subtitles");
            desktop.Click(view.X + 300, view.Y + 34);
            desktop.Click("Play");
            Assert.True(Seat.Eventually(() => Seconds(desktop) >= 25), "subtitle " + desktop.Time);
        }
    }

    [Fact]
    public void TheAudioGraphShowsTheLessonAndAClickOnItSeeks()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Open(desktop, student, Recording(seat, "lesson.wav", 10));
            Assert.True(Seat.Eventually(() => Holds(desktop, "lesson.wav", "00:10")), "lesson " + Length(desktop));

            // The player's mode menu: audio graph first. Its graph spans the lesson: a click at
            // three quarters of it (the display is 325 wide, at 17,16) seeks to 00:07.5.
            Rectangle menu = desktop.Popup(() => desktop.ClickPlayer(Mode, Row));
            desktop.Click(menu.X + 30, menu.Y + 4 + 11);
            Assert.True(Until(() => desktop.Click(desktop.Player.X + 17 + 244, desktop.Player.Y + 76), () => desktop.Time == "00:08"), "graph " + desktop.Time);
        }
    }

    [Fact]
    public void AFileThePlayerCannotPlayShowsItsError()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            string notes = Path.Combine(MyFiles(seat), "notes.wav");
            File.WriteAllText(notes, "not a recording");
            Open(desktop, student, notes);
            string message = desktop.Message(Error, "OK");
            Assert.True(message.Contains("Error: file open.") && message.Contains("notes.wav") && message.Contains("Not a RIFF file"), message);
        }
    }

    /// <summary>
    /// Starts playing the file just opened: Play is enabled once the player has told what it can
    /// do, which can come after the file shows; a click before that is clicked again.
    /// </summary>
    static void StartPlaying(Desktop desktop)
    {
        string before = desktop.Time;
        Assert.True(Until(() => desktop.ClickPlayer(Play, Row), () => desktop.Time != before), "no play");
    }

    /// <summary>Does it until the condition comes true within 5 s (or as long as asked), at most 3 times.</summary>
    static bool Until(Action act, Func<bool> condition, int ms = 5000)
    {
        for (int i = 0; i < 3; i++)
        {
            act();
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); watch.ElapsedMilliseconds < ms; Thread.Sleep(200))
                if (condition())
                    return true;
        }
        return false;
    }

    /// <summary>An annotation of a transcript (NXmlParser): its type, data and embedded file.</summary>
    static string Annotation(int id, int type, string data, string file, byte[] content) =>
        "<Annotation Id=\"" + id + "\" GuiSlot=\"0\" Type=\"" + type + "\" State=\"0\" Track=\"0\" Start=\"0\" Period=\"0\" Seek=\"0\">"
        + "<Data>" + data + "</Data><File Name=\"" + file + "\">" + Convert.ToBase64String(content) + "</File></Annotation>";

    /// <summary>
    /// Waits for Student's window and opens the file through File, Open, typing its name into the
    /// dialog, which starts in My files (a longer text would scroll the name box, which hangs
    /// Mono's text box on Xvfb).
    /// </summary>
    static void Open(Desktop desktop, Started student, string file)
    {
        student.Joined();
        Assert.True(Seat.Eventually(() => desktop.Shows("Study Student") && desktop.Time != null), "no player");
        desktop.Menu("File", 1);
        desktop.Answer("Open", Path.GetFileName(file));
    }

    /// <summary>Whether the player holds that file, of that length, and is done opening it (its wait pop-up, which takes the clicks, is gone).</summary>
    static bool Holds(Desktop desktop, string file, string length) => desktop.Shows(file) && Length(desktop) == length && !desktop.Shows("Opening");

    /// <summary>The player's position in whole seconds (its text mm:ss), -1 without one.</summary>
    static int Seconds(Desktop desktop)
    {
        string[] time = (desktop.Time ?? "").Split(':');
        return time.Length == 2 ? int.Parse(time[0]) * 60 + int.Parse(time[1]) : -1;
    }

    static string Length(Desktop desktop) => desktop.TextAt(desktop.Player.X + 290, desktop.Player.Y);

    /// <summary>Student's My files folder (its default, in the home folder).</summary>
    static string MyFiles(Seat seat) => Directory.CreateDirectory(Path.Combine(seat.Folder, "Study files")).FullName;

    /// <summary>A recording of silence in My files, 44.1 kHz 16-bit stereo PCM.</summary>
    static string Recording(Seat seat, string name, int seconds) => Seat.Silence(Path.Combine(MyFiles(seat), name), seconds);
}

/// <summary>
/// What the player's jobs do on the desktop besides: clicks retried where a busy window can lose
/// them, a text box's or a message box's text copied, the pop-up menu an action brings up.
/// </summary>
partial class Desktop
{
    /// <summary>Clicks the player's control at x,y until that window shows (a click on a busy player can be lost).</summary>
    public void ClickPlayerFor(int x, int y, string window)
    {
        for (int i = 0; i < 3 && !Shows(window); i++)
        {
            ClickPlayer(x, y);
            Within(10000, () => Shows(window));
        }
    }

    /// <summary>The text of the focused text box: selected from its start to its end (Ctrl+Home, Ctrl+Shift+End) and copied.</summary>
    public string Copy()
    {
        Key("Home", true);
        byte shift = XKeysymToKeycode(display, XStringToKeysym("Shift_L"));
        XTestFakeKeyEvent(display, shift, true, UIntPtr.Zero);
        Key("End", true);
        XTestFakeKeyEvent(display, shift, false, UIntPtr.Zero);
        XSync(display, false);
        Key("c", true);
        Thread.Sleep(500);
        return Clipboard();
    }

    /// <summary>The pop-up window (a menu) that the action brings up: its place once it holds.</summary>
    public Rectangle Popup(Action action)
    {
        // A tool tip is no menu (a menu of items is higher); a click on a busy window can be lost.
        IntPtr[] before = Children(root).Where(w => Get(w).MapState == 2).ToArray();
        IntPtr menu = IntPtr.Zero;
        for (int i = 0; i < 3 && menu == IntPtr.Zero; i++)
        {
            action();
            Within(7000, () => (menu = Children(root).Except(before).FirstOrDefault(w => Get(w).MapState == 2 && Get(w).Height > 40)) != IntPtr.Zero);
        }
        Assert(menu != IntPtr.Zero, "no pop-up");
        Thread.Sleep(500);
        Attributes a = Get(menu);
        return new Rectangle(a.X, a.Y, a.Width, a.Height);
    }

    /// <summary>Double-clicks a place of the screen.</summary>
    public void DoubleClick(int x, int y)
    {
        Click(x, y, 1, 100);
        Click(x, y, 1, 0);
        Thread.Sleep(300);
    }
}
