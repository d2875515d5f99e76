using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Student's file jobs with the tutor (./start.sh Student /UI and the tutor stand-in): homework
/// return, handouts, file shares and session files, the tutor's collects of recordings and logs,
/// and the software update; each with a mistake its code checks for. The translation's texts
/// name the homework window ("Window title", "Tab title", "Send button").
/// </summary>
public class FileJobTests
{
    [Fact]
    public void HomeworkIsReturnedIntoTheTutorsFolderAndADeliveredFileCannotBeReplaced()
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
                tutor.Type("put " + id + " name Anna");
                tutor.Type("put " + id + " Homework " + folder);
                Assert.True(Seat.Eventually(() => desktop.Shows("Window title") && desktop.Shows("Tab title")));
                DropOnList(desktop, report);
                desktop.Click("Send button");
                string returned = null;
                Assert.True(Seat.Eventually(() => (returned = Directory.GetFiles(folder, "Anna_report.txt").SingleOrDefault()) != null));
                Assert.Equal("My report", File.ReadAllText(returned));

                DropOnList(desktop, report);
                desktop.FocusTop("Tab title");
                Assert.Contains("report.txt Cannot replace delivered file", desktop.Message("Tab title", "OK"));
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
