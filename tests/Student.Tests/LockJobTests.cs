using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// What the tutor locks and commands on the student's computer, as Student (./start.sh Student
/// /UI) takes it from the states the tutor stand-in sets on the student, his session or the
/// classroom (its "state" command). A lock whose effect lies outside Student's window (the
/// keyboard and mouse grab of the workstation utility, which the commit does not hold; the
/// screen and voice insert flags) is seen where Student records it: its log lines; a device's
/// driver and a service, where the helper service's stand-in answers.
/// </summary>
public class LockJobTests
{
    [Fact]
    public void TutorLocksAndUnlocksKeyboardMouseScreenVoiceInsertAndTheWindow()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                // A lock the tutor sets on his own user is not the student's: nothing is locked.
                tutor.Type("set Workstation/LockKeyboard True");
                Assert.True(Seat.Eventually(() => Regex.IsMatch(seat.Log("Study Student_event"), @"LockKeyboardUserPropertyChanged operation:Set\r?\n.*Not me!")));
                Assert.DoesNotContain("SetLockProperty", seat.Log("Study Student_action"));

                // Keyboard and mouse go to the workstation's lock, while the state stands.
                foreach (string device in new[] { "Keyboard", "Mouse" })
                {
                    tutor.Type("state " + id + " Workstation/Lock" + device + " True");
                    Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("SetLockProperty-->Lock" + device)), device);
                    tutor.Type("state " + id + " Workstation/Lock" + device);
                    Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("SetLockProperty-->Unlock" + device)), device);
                }
                // A device's driver goes to the helper service (its stand-in prints what it switches).
                tutor.Type("state " + id + " Workstation/LockDevice/USBSTOR USBSTOR");
                student.WaitFor("driver disabled USBSTOR");
                tutor.Type("state " + id + " Workstation/LockDevice/USBSTOR");
                student.WaitFor("driver enabled USBSTOR");
                foreach (string flag in new[] { "Screen", "VoiceInsert" })
                {
                    tutor.Type("state " + id + " Workstation/Lock" + flag + " True");
                    Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent Lock" + flag)), flag);
                    tutor.Type("state " + id + " Workstation/Lock" + flag);
                    Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent UnLock" + flag)), flag);
                }

                // The window's lock (a GUIControlType mask; 2 the File menu): the menu no longer opens.
                // (Student applies it once at start.)
                const string applied = "MainForm myActivity_SessionActivityLockChanged.";
                tutor.Type("state " + id + " player_locked 2");
                Assert.True(Seat.Eventually(() => Count(seat.Log("Study Student_action"), applied) == 2), "lock");
                Assert.False(Opens(desktop, "File"), "locked");
                tutor.Type("state " + id + " player_locked");
                Assert.True(Seat.Eventually(() => Count(seat.Log("Study Student_action"), applied) == 3), "unlock");
                Assert.True(Seat.Eventually(() => Opens(desktop, "File")), "unlocked");
            }
        }
    }

    [Fact]
    public void TutorOpensAFileInThePlayerPlaysItMovesItsPositionAndSetsTextToSpeech()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                Session(tutor, id);
                // A file the player cannot find: the player's error.
                tutor.Type("state S1 player/file/fileinfo " + Path.Combine(seat.Folder, "missing.wav"));
                string message = desktop.Message("Study Student:Error", "OK");
                Assert.True(message.Contains("Error: file does not exist.") && message.Contains("missing.wav"), message);

                // The session's file opens in the player; the tutor plays the program track and
                // moves its position (player states of the student, as the player takes them:
                // 9 the position, 7 seek, 2 play).
                tutor.Type("state S1 player/file/fileinfo " + Lesson(seat));
                Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav")), "file");
                tutor.Type("state " + id + " Player/EventCall 2");
                Assert.True(Seat.Eventually(() => At(desktop, "00:01", "00:05")), "play " + desktop.Time);
                tutor.Type("state " + id + " Player/9 8000");
                tutor.Type("state " + id + " Player/EventCall 7");
                Assert.True(Seat.Eventually(() => At(desktop, "00:08", "00:10")), "seek " + desktop.Time);
                // The position removed (an integer state: cleared), STM shows no problem box ("STM
                // encountered a problem", which it logs as it shows it), and the next seek (its
                // call removed and set again) still acts.
                tutor.Type("state " + id + " Player/9");
                tutor.Type("state " + id + " Player/EventCall");
                tutor.Type("state " + id + " Player/9 3000");
                tutor.Type("state " + id + " Player/EventCall 7");
                bool sought = Seat.Eventually(() => At(desktop, "00:03", "00:05"));
                Assert.DoesNotContain("Error in utility processing thread", seat.Log("STM"));
                Assert.False(desktop.Shows("OK"), "a message box");
                Assert.True(sought, "seek again " + desktop.Time);

                tutor.Type("state classroom Text-to-speech/SpeechRate 3");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent TTSRateChanged")));
            }
        }
    }

    [Fact]
    public void TutorSetsActivitySessionStateModuleProductServiceAndPronounce()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                Session(tutor, id);
                // His session's activity (8, discussion) names itself in the status area; one
                // Student does not know (99) leaves the status to the connection; as the session
                // closes, the computer is kept awake again.
                tutor.Type("state S1 activity_id 8");
                Assert.True(Seat.Eventually(() => desktop.Shows("Discussion")));
                tutor.Type("state S1 activity_id 99");
                Assert.True(Seat.Eventually(() => !desktop.Shows("Discussion") && desktop.Shows("Corridor")));
                tutor.Type("state S1 SessionState 6");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Keep computer alive timer has been started")));
                // The pronunciation activity (25) starts its client with the pronounce program,
                // which does not run here.
                tutor.Type("state S1 activity_id 25");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Error starting Pronounce Student Client: Pronounce process not found")));
                tutor.Type("state classroom Pronounce/LicenseName Anna");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent PronounceLicenseName")));
                tutor.Type("state S1 UserInterface/LockMode 3");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent UILockChanged")));

                // Module and product of the classroom: without a brand the product stays as it is.
                tutor.Type("state classroom moduleinfo 8");
                Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("MainForm ModuleInfoChange:8")));
                tutor.Type("state classroom product_id 3");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("ProductIdInfoChanged: 3")));
                Assert.DoesNotContain("this.uiData.ProductID", seat.Log("Student_main"));

                // A service to start goes to the helper service, whose stand-in runs none.
                tutor.Type("state " + id + " Workstation/ServiceControl/Start Spooler");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("ChangeServiceControl Start Spooler")));
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("!! ChangeServiceControl failed")));
                Assert.Contains("Helper STARTSERVICE: no service Spooler", seat.Log("Student_main"));
            }
        }
    }

    /// <summary>The tutor puts the student into his session S1 (a main session: a short id).</summary>
    static void Session(Started tutor, int id)
    {
        tutor.WaitFor("user " + id + " present");
        tutor.Type("session S1");
        tutor.WaitFor("session S1 added");
        tutor.Type("add S1 " + id);
        tutor.Type("users S1");
        tutor.WaitFor("session S1 users: " + id);
    }

    /// <summary>Ten seconds of silence, 44.1 kHz 16-bit stereo PCM.</summary>
    static string Lesson(Seat seat) => Seat.Silence(Path.Combine(seat.Folder, "lesson.wav"), 10);

    /// <summary>Whether the player's position text is within these (mm:ss).</summary>
    static bool At(Desktop desktop, string from, string to)
    {
        string time = desktop.Time;
        return time != null && time.Length == 5 && string.CompareOrdinal(time, from) >= 0 && string.CompareOrdinal(time, to) <= 0;
    }

    static int Count(string log, string text) => Regex.Matches(log, Regex.Escape(text)).Count;

    /// <summary>Whether a click on the title menu's label opens its menu (closed again with Escape).</summary>
    static bool Opens(Desktop desktop, string title)
    {
        Thread.Sleep(500);
        Rectangle label = desktop.Where(title);
        desktop.Click(label.X + label.Width / 2, label.Y + label.Height / 2);
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < 3000 && desktop.Where("Menu PopUp") == Rectangle.Empty)
            Thread.Sleep(100);
        bool opened = desktop.Where("Menu PopUp") != Rectangle.Empty;
        desktop.Key("Escape");
        return opened;
    }
}
