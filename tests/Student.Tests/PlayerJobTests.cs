using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Student's player, recorder and bookmarks, used through its window as a user uses them
/// (./start.sh Student /UI; menus, buttons, dialogs and drops through the X server, Window.cs).
/// The player's buttons are at their places in PlayerControl.Player.
/// </summary>
public class PlayerJobTests
{
    // Places in the player: the transport row, the file row, the bookmark row, the display.
    const int Row = 175, FileRow = 197, Recap = 17, Play = 45, Stop = 73, Speak = 101, New = 17, Save = 73, Marks = 141, BookmarkSet = 242, BookmarkClear = 268;
    const string Error = "Study Student:Error";

    [Fact]
    public void PlayerOpensPlaysPausesStopsSeeksAndTakesADroppedFile()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI", "/LOG"))
        {
            Open(desktop, student, Recording(seat, "lesson.wav", 10));
            Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav") && Length(desktop) == "00:10"));

            desktop.ClickPlayer(Play, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:02"));
            desktop.ClickPlayer(Play, Row);
            string paused = desktop.Time;
            Thread.Sleep(1500);
            Assert.Equal(paused, desktop.Time);
            desktop.ClickPlayer(Stop, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:00"));

            // A click in the middle of the program track's line seeks to the middle.
            desktop.ClickPlayer(22, 57);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:05"));

            desktop.Drop(Recording(seat, "dropped.wav", 4));
            Assert.True(Seat.Eventually(() => desktop.Shows("dropped.wav") && Length(desktop) == "00:04"), "drop " + Length(desktop));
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
            Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav") && Length(desktop) == "00:10"));

            // Speaking pauses the lesson at 00:01 and records the student's track there for 2 s.
            desktop.ClickPlayer(Play, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:01"), "play " + desktop.Time);
            desktop.ClickPlayer(Speak, Row);
            Thread.Sleep(2000);
            desktop.ClickPlayer(Speak, Row);
            desktop.ClickPlayer(Stop, Row);

            // Save (the file menu has none in this edition) writes the lesson with the student's track as a WAV the player makes.
            desktop.ClickPlayer(Save, FileRow);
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
            Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav") && Length(desktop) == "00:10"));

            // A bookmark at 00:02; a click on it in the list plays from there.
            desktop.ClickPlayer(Play, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:02"), "play " + desktop.Time);
            desktop.ClickPlayer(BookmarkSet, Marks);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:04"), "on " + desktop.Time);
            desktop.ClickPlayer(Stop, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:00"), "stop " + desktop.Time);
            desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 6);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:02"), "jump " + desktop.Time);

            // Deleted (selected, then cleared), the list has nothing to jump to.
            desktop.ClickPlayer(BookmarkClear, Marks);
            desktop.ClickPlayer(Stop, Row);
            Assert.True(Seat.Eventually(() => desktop.Time == "00:00"), "stop " + desktop.Time);
            desktop.Click(desktop.Player.X + 30, desktop.Player.Y + Marks + 6);
            Thread.Sleep(1500);
            Assert.Equal("00:00", desktop.Time);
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
            // The box comes from a timer, with no window manager to give it the keyboard.
            desktop.Focus(Error, 10, 10);
            string message = desktop.Message(Error);
            Assert.True(message.Contains("Error: file open.") && message.Contains("notes.wav") && message.Contains("Not a RIFF file"), message);
        }
    }

    /// <summary>
    /// Waits for Student's window and opens the file through File, Open, typing its name into the
    /// dialog, which starts in My files (a longer text would scroll the name box, which hangs
    /// Mono's text box on Xvfb).
    /// </summary>
    static void Open(Desktop desktop, Started student, string file)
    {
        student.Joined();
        Assert.True(Seat.Eventually(() => desktop.Shows("Study Student") && desktop.Time != null));
        desktop.Menu("File", 1);
        desktop.Answer("Open", Path.GetFileName(file));
    }

    static string Length(Desktop desktop) => desktop.TextAt(desktop.Player.X + 290, desktop.Player.Y);

    /// <summary>Student's My files folder (its default, in the home folder).</summary>
    static string MyFiles(Seat seat) => Directory.CreateDirectory(Path.Combine(seat.Folder, "Study files")).FullName;

    /// <summary>A recording of silence in My files, 44.1 kHz 16-bit stereo PCM.</summary>
    static string Recording(Seat seat, string name, int seconds)
    {
        string file = Path.Combine(MyFiles(seat), name);
        int bytes = seconds * 44100 * 4;
        using (var w = new BinaryWriter(File.Create(file)))
        {
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + bytes);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)2);
            w.Write(44100);
            w.Write(44100 * 4);
            w.Write((short)4);
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(bytes);
            w.Write(new byte[bytes]);
        }
        return file;
    }
}

/// <summary>The pop-up windows of the player's jobs, which carry no title: found by their text.</summary>
partial class Desktop
{
    /// <summary>Clicks a picture button (counted from the right) of the top window that shows that text.</summary>
    public void ClickBesides(string text, int fromRight)
    {
        Assert(Seat.Eventually(() => Shows(text)), "no window " + text);
        Thread.Sleep(500);
        IntPtr top = Children(root).First(w => Windows(w, Point.Empty).Any(c => c.Item3 == text));
        Attributes a = Get(top);
        Rectangle button = Windows(top, new Point(a.X, a.Y)).Select(w => w.Item2)
            .Where(r => r.Width == 1 && r.Height == 1).Distinct().OrderByDescending(r => r.X).ElementAt(fromRight);
        Click(button.X, button.Y);
        Thread.Sleep(300);
    }
}
