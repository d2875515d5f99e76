using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Student's file jobs with the tutor (./start.sh Student /UI and the tutor stand-in): homework
/// return, handouts into a share, session files, the tutor's collects of a recording and of the
/// logs; each with a mistake its code checks for. The translation's texts name the homework
/// window ("Window title", "Tab title", "Send button").
/// </summary>
public class FileJobTests
{
    [Fact]
    public void HomeworkIsReturnedIntoTheTutorsFolderOrShareAndADeliveredFileCannotBeReplaced()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            // The tray icon's dock request is answered before the drops' messages come.
            Assert.True(desktop.IconDocks());
            string folder = Directory.CreateDirectory(Path.Combine(seat.Folder, "Homework")).FullName;
            string report = Path.Combine(seat.Folder, "report.txt");
            File.WriteAllText(report, "My report");
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                Assert.True(Seat.Eventually(() => desktop.Shows("Corridor")));
                // The student's name (the state "name" of his user), which returned files carry.
                tutor.Type("state " + id + " name Anna");
                tutor.Type("state " + id + " Homework " + folder);
                Assert.True(Seat.Eventually(() => desktop.Shows("Window title") && desktop.Shows("Tab title")));
                DropOnList(desktop, report);
                desktop.Click("Send button");
                string returned = null;
                Assert.True(Seat.Eventually(() => (returned = Directory.GetFiles(folder, "Anna_report.txt").SingleOrDefault()) != null));
                Assert.Equal("My report", File.ReadAllText(returned));

                DropOnList(desktop, report);
                desktop.FocusTop("Tab title");
                Assert.Contains("report.txt Cannot replace delivered file", desktop.Message("Tab title", "OK"));

                // Into the tutor's share (a homework folder of the collect prefix, the share named
                // by the state Workstation/Homework).
                string shared = Directory.CreateDirectory(Path.Combine(seat.Folder, "Shared")).FullName;
                string essay = Path.Combine(seat.Folder, "essay.txt");
                File.WriteAllText(essay, "My essay");
                tutor.Type("share " + shared + " Returned");
                tutor.Type("receive");
                tutor.Type("state " + id + " Workstation/Homework Returned");
                tutor.Type("state " + id + " Homework HomeworkCollect");
                Assert.True(Seat.Eventually(() => System.Text.RegularExpressions.Regex.Matches(seat.Log("Study Student_action"), "MainForm homeworkReturnWindowShow").Count == 2));
                DropOnList(desktop, essay);
                desktop.Click("Send button");
                tutor.WaitFor("file received essay.txt Completed OK");
                Assert.Equal("My essay", File.ReadAllText(Path.Combine(shared, "essay.txt")));
            }
        }
    }

    [Fact]
    public void TheTutorsHandoutArrivesInTheShareHeNamesAndTheSessionsFilesAreListedAndFollowedButAMissingShareListsNothing()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            string tutors = Directory.CreateDirectory(Path.Combine(seat.Folder, "Tutor")).FullName;
            File.WriteAllText(Path.Combine(tutors, "lesson.txt"), "Lesson 1");
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                Assert.True(Seat.Eventually(() => desktop.Shows("Corridor")));
                // The student shares a folder of his transfer folder under the name the tutor gives.
                tutor.Type("state " + id + " ShareName/user Inbox");
                string inbox = Path.Combine(seat.Folder, "tmp", "StudentTransfers", "Inbox");
                Assert.True(Seat.Eventually(() => Directory.Exists(inbox)));
                tutor.Type("sendfile " + id + " " + Path.Combine(tutors, "lesson.txt") + " Inbox");
                tutor.WaitFor("file sent lesson.txt Completed OK");
                Assert.Equal("Lesson 1", File.ReadAllText(Path.Combine(inbox, "lesson.txt")));

                // The session's folder is a share of the tutor's: its files are listed, and
                // listed again when it changes.
                tutor.Type("share " + tutors + " Share_Lesson");
                tutor.Type("watchfolder Share_Lesson");
                tutor.Type("session S1");
                tutor.WaitFor("session S1 added");
                tutor.Type("add S1 " + id);
                tutor.Type("state S1 folder Share_Lesson");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Student:   lesson.txt")));
                // A file of the list, opened, is fetched into the student's own transfers.
                desktop.DoubleClick(desktop.Player.X + 40, desktop.Player.Y + 220 + 6);
                string fetched = Path.Combine(seat.Folder, "tmp", "StudentTransfers", "MyTransfers", "lesson.txt");
                Assert.True(Seat.Eventually(() => File.Exists(fetched) && File.ReadAllText(fetched) == "Lesson 1"), "fetched");
                File.WriteAllText(Path.Combine(tutors, "new.txt"), "new");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Student:   new.txt")));

                // A share that is not there answers with no list; the next session folder's does.
                tutor.Type("state S1 folder Share_Missing");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("listing files for share Share_Missing")));
                tutor.Type("state S1 folder Share_Lesson");
                string log = null;
                int relisted = -1;
                Assert.True(Seat.Eventually(() =>
                {
                    log = seat.Log("Student_main");
                    log = log.Substring(log.IndexOf("listing files for share Share_Missing"));
                    relisted = log.IndexOf("listing files for share Share_Lesson");
                    return relisted > 0 && log.IndexOf("FileListReceived", relisted) > 0;
                }));
                Assert.True(log.IndexOf("FileListReceived") > relisted);
            }
        }
    }

    [Fact]
    public void TheTutorCollectsTheStudentsLogsZippedIntoHisShareButNotUnderANameOutsideTheTemporaryFolder()
    {
        using (var seat = new Seat())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            string logs = Directory.CreateDirectory(Path.Combine(seat.Folder, "Collected")).FullName;
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("share " + logs + " Logs");
                tutor.Type("watch LogfilesCollect/State");
                // The collect states: 0 zipping, 1 zipped and sent on, 2 transferred, 3 failed.
                tutor.Type("collectlogs " + id + " ../logs.zip Logs");
                tutor.WaitFor("property " + id + " LogfilesCollect/State = 3");
                Assert.False(File.Exists(Path.Combine(seat.Folder, "logs.zip")));

                tutor.Type("collectlogs " + id + " logs.zip Logs");
                tutor.WaitFor("property " + id + " LogfilesCollect/State = 1");
                tutor.WaitFor("file received logs.zip Completed OK");
                tutor.WaitFor("property " + id + " LogfilesCollect/State = 2");
                Assert.Contains("Student_main", File.ReadAllText(Path.Combine(logs, "logs.zip")));
            }
        }
    }

    [Fact]
    public void TheTutorCollectsTheRecordingIntoHisShareButNotIntoAFolderThatIsNotThere()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            string lesson = Path.Combine(seat.Folder, "lesson.wav");
            File.Copy(Path.Combine(Programs.Root, "bin", "880.WAV"), lesson);
            string recordings = Directory.CreateDirectory(Path.Combine(seat.Folder, "Recordings")).FullName;
            using (var student = seat.Start("/UI", lesson))
            {
                int id = student.Joined();
                Assert.True(Seat.Eventually(() => desktop.Holds("lesson.wav")));
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    tutor.Type("share " + recordings + " Rec");
                    tutor.Type("watch player/collect/status");
                    // Into a file of the tutor's share "Rec": saved, sent, collected.
                    tutor.Type("collect " + id + " &Rec\\anna.wav");
                    tutor.WaitFor("file received anna.wav Completed OK");
                    tutor.WaitFor("property " + id + " player/collect/status = Collected");
                    Assert.Equal(new FileInfo(lesson).Length, new FileInfo(Path.Combine(recordings, "anna.wav")).Length);

                    // A folder of the student's machine that is not there: the copy fails (the
                    // state Error, which the code also names CopyFailed).
                    tutor.Type("collect " + id + " " + Path.Combine(seat.Folder, "Missing") + "\\anna.wav");
                    string state;
                    do
                        state = tutor.WaitFor("property " + id + " player/collect/status = ");
                    while (state.Contains("= 1 ") || state.Contains("= 2 "));
                    Assert.Matches(" = (Error|CopyFailed) ", state);
                }
            }
        }
    }

    /// <summary>Drops a file on the homework window's list (at 6,19 of its group box).</summary>
    static void DropOnList(Desktop desktop, string file)
    {
        // The window is placed beside Student's after it shows: the place is taken once it holds.
        Rectangle box = Rectangle.Empty;
        Assert.True(Seat.Eventually(() => box == (box = desktop.Where("Tab title")) && !box.IsEmpty));
        desktop.DropOn(new Point(box.X + 6, box.Y + 19), file);
    }
}
