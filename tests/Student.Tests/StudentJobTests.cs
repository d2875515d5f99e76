using System;
using System.Drawing;
using System.IO;
using Xunit;

/// <summary>
/// Student's start jobs, each as a user starts it (./start.sh Student ...). The classroom server
/// that start.sh starts is named "localhost", Student's default setting ServerName; Student finds
/// it and joins its default classroom, the Corridor, where the tutor stand-in joins it.
/// </summary>
public class StudentJobTests
{
    [Fact]
    public void UiStartShowsWindowAndTrayIconConnectsAndTheTutorSeesTheStudent()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                Assert.True(desktop.IconDocks());
                Assert.True(Seat.Eventually(() => desktop.Shows("Study Student")));
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    // With its tutor there, the status area names where the student is.
                    Assert.True(Seat.Eventually(() => desktop.Shows("Corridor")));
                }
            }
        }
    }

    [Fact]
    public void ClosingFromTheTrayLogsOutAndEnds()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                Assert.True(desktop.IconDocks());
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    desktop.ClickLastTrayMenuItem();
                    tutor.WaitFor("user " + id + " left");
                    Assert.True(student.Exited(15000));
                }
            }
        }
    }

    [Fact]
    public void PostfixStartReadsItsOwnDataFile()
    {
        using (var seat = new Seat())
        {
            File.WriteAllText(seat.DataFile("p1"), "<StudentSettings><Setting><Name>ContextName</Name><Value>Room5</Value></Setting></StudentSettings>");
            using (var student = seat.Start("/POSTFIX=p1"))
                student.WaitFor("added to classroom Room5");
        }
    }

    [Fact]
    public void CorruptDataFileIsDeletedAndTheRegistryAndDefaultsServe()
    {
        using (var seat = new Seat())
        {
            string dataFile = seat.DataFile("p2");
            File.WriteAllText(dataFile, "<StudentSettings><Setting>");
            seat.SetUserSetting("Context name", "Room7");
            using (var student = seat.Start("/POSTFIX=p2"))
            {
                student.WaitFor("added to classroom Room7");
                Assert.False(File.Exists(dataFile));
            }
        }
    }

    [Fact]
    public void LogSwitchTurnsLoggingOn()
    {
        using (var seat = new Seat())
        {
            using (var student = seat.Start("/LOG"))
            {
                student.Joined();
                Assert.Contains(" Logging: True", seat.Log("Study Student_startup"));
            }
        }
    }

    [Fact]
    public void ConnectionIdIsAddedToTheLogOnPostfix()
    {
        using (var seat = new Seat())
        {
            using (var student = seat.Start("/CONNECTIONID=7"))
            {
                student.Joined();
                Assert.Contains("postfix:STUDY_STUDENT7 ", seat.Log("Study Student_action"));
            }
        }
    }

    [Fact]
    public void FileArgumentOpensInThePlayer()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            // The player takes the file (its name label); with a start-up file the player panel
            // is not opened at start, as coded, and the window is the button column (190x290).
            using (var student = seat.Start("/UI", Lesson(seat)))
            {
                Assert.True(Seat.Eventually(() => desktop.Holds("lesson.wav")));
                Rectangle form = Rectangle.Empty;
                Assert.True(Seat.Eventually(() => (form = desktop.Where("Study Student")).Size == new Size(190, 290)), "window " + form);
                // The player button, first in the column (ComponentStateMachineUI: 8+12, 56+16; a
                // blank 1x1 picture), opens the player holding the file.
                Assert.False(desktop.Shows("lesson.wav"));
                desktop.Click(form.X + 20, form.Y + 72);
                Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav")));
            }
        }
    }

    [Fact]
    public void SecondStartHandsItsFileToTheFirst()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            using (var student = seat.Start("/UI"))
            {
                student.Joined();
                Assert.Equal(0, Programs.Start("Student", Lesson(seat)).ExitCode);
                Assert.True(Seat.Eventually(() => desktop.Shows("lesson.wav")));
            }
        }
    }

    [Fact]
    public void SecondStartWithKillMeEndsTheFirst()
    {
        using (var seat = new Seat())
        {
            using (var student = seat.Start("/UI"))
            {
                student.Joined();
                Programs.Start("Student", "/KILLME");
                student.WaitFor("removed from classroom");
                // Under Mono the process ends about 40 s later (README).
                Assert.True(student.Exited(60000));
            }
        }
    }

    /// <summary>A recording for the player (the 880 Hz beep of 021, a WAV file).</summary>
    static string Lesson(Seat seat)
    {
        string file = Path.Combine(seat.Folder, "lesson.wav");
        File.Copy(Path.Combine(Programs.Root, "bin", "880.WAV"), file);
        return file;
    }
}
