using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// What the tutor locks and commands on the student's computer, as Student (./start.sh Student
/// /UI) takes it from the states the tutor stand-in sets on the student, his session or the
/// classroom (its "state" command). A lock whose effect lies outside Student's window (the
/// keyboard and mouse grab of the workstation utility, which the commit does not hold; the
/// screen and voice insert flags) is seen where Student records it: its log lines.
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
                Assert.True(Seat.Eventually(() => seat.Log("Study Student_event").Contains("Not me!")));
                Assert.DoesNotContain("SetLockProperty", seat.Log("Study Student_action"));

                // Keyboard and mouse go to the workstation's lock, while the state stands.
                foreach (string device in new[] { "Keyboard", "Mouse" })
                {
                    tutor.Type("state " + id + " Workstation/Lock" + device + " True");
                    Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("SetLockProperty-->Lock" + device)), device);
                    tutor.Type("state " + id + " Workstation/Lock" + device);
                    Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("SetLockProperty-->Unlock" + device)), device);
                }
                foreach (string flag in new[] { "Screen", "VoiceInsert" })
                {
                    tutor.Type("state " + id + " Workstation/Lock" + flag + " True");
                    Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent Lock" + flag)), flag);
                    tutor.Type("state " + id + " Workstation/Lock" + flag);
                    Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("-> UserInterfaceEvent UnLock" + flag)), flag);
                }

                // The window's lock (a GUIControlType mask; 2 the File menu): the menu no longer opens.
                tutor.Type("state " + id + " player_locked 2");
                Assert.True(Seat.Eventually(() => Count(seat.Log("Student_main"), "-> UserInterfaceEvent PlayerLocked") == 1));
                Assert.False(Opens(desktop, "File"));
                tutor.Type("state " + id + " player_locked");
                Assert.True(Seat.Eventually(() => Count(seat.Log("Student_main"), "-> UserInterfaceEvent PlayerLocked") == 2));
                Assert.True(Opens(desktop, "File"));
            }
        }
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
