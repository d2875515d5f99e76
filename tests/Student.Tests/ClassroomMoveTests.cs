using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The tutor moves the student between classrooms (./start.sh Student /UI and the tutor stand-in):
/// a move takes a seat of the floating licence from the classroom server's licence server, which
/// holds none until the machine has a trial (MAKE_TRIAL, the test's own call).
/// </summary>
public class ClassroomMoveTests
{
    /// <summary>The product of the move: Study 1200 (GUICommon ProductID).</summary>
    const string Study1200 = "9";

    /// <summary>What the licence server (036) has logged of its seats so far.</summary>
    static string Seats(Seat seat) => seat.Log("Pridelio.Licensing.ServerExtension");

    /// <summary>How many seats have come back to a full pool of the trial's 30.</summary>
    static int Released(Seat seat) => Regex.Matches(Seats(seat), @"Release 1license\(s\) .*Total free: 30").Count;

    [Fact]
    public void AMoveIsRefusedWithoutALicenceAndWithATrialLeasesASeatThatTheCorridorAndTheExitRelease()
    {
        using (var seat = new Seat())
        {
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    tutor.Type("watch LicenseError");
                    // A move into the classroom the student is in is skipped.
                    tutor.Type("move " + id + " Corridor " + Study1200);
                    tutor.Type("move " + id + " Room1 " + Study1200);
                    Assert.Matches("property " + id + " LicenseError = (NoSuchLicense|NotActivatedAnyModules) ", tutor.WaitFor("LicenseError"));
                    Assert.Contains("skipping - already in Corridor", seat.Log("Student_main"));
                }
            }

            // The trial's seats, which the classroom server reads when it starts.
            Assert.Equal(0, Programs.Start("LicenseActivation", "MAKE_TRIAL").ExitCode);
            using (var desktop = new Desktop())
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                Assert.True(desktop.IconDocks());
                using (var tutor = seat.Tutor())
                using (var room = new Started("Tutor", "localhost", "Room1"))
                {
                    tutor.WaitFor("user " + id + " present");
                    room.WaitFor("joined Room1");
                    // A product of no classroom licence (0) is refused; the seat then taken clears the error.
                    tutor.Type("watch LicenseError");
                    tutor.Type("move " + id + " Room1 0");
                    Assert.Contains("(added)", tutor.WaitFor("LicenseError"));
                    tutor.Type("move " + id + " Room1 " + Study1200);
                    Assert.Contains("(removed)", tutor.WaitFor("LicenseError"));
                    room.WaitFor("user " + id + " joined");
                    Assert.Contains("Total free: 29", Seats(seat));
                    room.Type("move " + id + " Corridor " + Study1200);
                    tutor.WaitFor("user " + id + " joined");
                    Assert.True(Seat.Eventually(() => Released(seat) == 1));

                    tutor.Type("move " + id + " Room1 " + Study1200);
                    room.WaitFor("user " + id + " joined");
                    // Since this start only the corridor released the seat: the student went nowhere of its own.
                    string log = seat.Log("Student_main");
                    Assert.Single(Regex.Matches(log.Substring(log.LastIndexOf("Main() called")), "Releasing license"));
                    desktop.ClickLastTrayMenuItem();
                    room.WaitFor("user " + id + " left");
                    Assert.True(student.Exited(15000));
                    Assert.True(Seat.Eventually(() => Released(seat) == 2));
                }
            }
        }
    }
}
