using System;
using System.IO;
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

    [Fact]
    public void TheTutorSelectionListsTheTutorsOfOtherClassroomsAndTellsWhichTheStudentWants()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            seat.SetUserSetting("Tutor selection", "True");
            using (var student = seat.Start("/UI"))
            {
                int id = student.Joined();
                using (var room = new Started("Tutor", "localhost", "Room1"))
                using (var tutor = seat.Tutor())
                {
                    room.WaitFor("joined Room1");
                    tutor.WaitFor("user " + id + " present");
                    tutor.Type("watch classroom/wantToJoin");
                    // The corridor's own tutor is not listed: Room1's is the first row, picked and applied.
                    Open(desktop, 0, "Title");
                    desktop.Focus("Title", 60, 84);
                    desktop.ClickButton("Title", 1);
                    Assert.Equal("property " + id + " classroom/wantToJoin = Room1 (added)", tutor.WaitFor("wantToJoin"));
                }
            }
        }
    }

    /// <summary>Tools rows in the changeable-server lite mode: Audio wizard, Settings, Administration, Change server, Connect to, Disconnect, ...</summary>
    const int ChangeServer = 3, ConnectTo = 4, Disconnect = 5;

    /// <summary>The workstation id of the student next added to a classroom (the server says so).</summary>
    static int Joined(Started student)
    {
        string line;
        while (!(line = student.WaitFor("added to classroom")).Contains("u;2;"))
            ;
        return int.Parse(line.Split(';')[2]);
    }

    /// <summary>
    /// Clicks the Tools menu's row until the window it opens shows what is named; the item may not
    /// be enabled yet (the connection's state reaches the menu a little later), and a busy window
    /// may not open the menu at once.
    /// </summary>
    static void Open(Desktop desktop, int row, string shows)
    {
        for (int i = 0; i < 5; i++)
        {
            try
            {
                desktop.Menu("Tools", row);
            }
            catch (TimeoutException)
            {
                continue;
            }
            if (Desktop.Within(4000, () => desktop.Shows(shows)))
                return;
        }
        throw new TimeoutException("nothing opened at Tools row " + row);
    }

    /// <summary>The server query from the Tools menu's row, given the keyboard in its server box.</summary>
    static void Query(Desktop desktop, int row)
    {
        Open(desktop, row, "Server box label");
        desktop.Focus("Title", 200, 158);
    }

    /// <summary>
    /// The changeable-server lite mode for Student started with /POSTFIX=lite, in a data file of its
    /// own: the server chosen is written there, and the file is machine-wide. The postfix has its
    /// own installer's key.
    /// </summary>
    static void LiteMode(Seat seat)
    {
        File.WriteAllText(seat.DataFile("lite"), "<StudentSettings><Setting><Name>LiteConnectionMode</Name><Value>3</Value></Setting></StudentSettings>");
        Directory.CreateDirectory(Path.Combine(seat.Folder, "machine", "LocalMachine", "software", "pridelio", "study", "student_lite", "settings"));
    }

    /// <summary>
    /// Types a server's name into the server query (in place of the one it shows) and Return, again
    /// while the query stays open (a key lost to the busy window).
    /// </summary>
    static void Server(Desktop desktop, string name)
    {
        for (int i = 0; i < 3 && desktop.Shows("Server box label"); i++)
        {
            desktop.Focus("Title", 200, 158);
            desktop.Key("End");
            for (int k = 0; k < 12; k++)
                desktop.Key("BackSpace");
            desktop.Type(name);
            desktop.Key("Return");
            Desktop.Within(5000, () => !desktop.Shows("Server box label"));
        }
    }

    [Fact]
    public void InTheLiteModeTheStudentDisconnectsAndConnectsToAServerFoundOnTheNetwork()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            LiteMode(seat);
            using (var student = seat.Start("/UI", "/POSTFIX=lite"))
            {
                int id = student.Joined();
                using (var tutor = seat.Tutor())
                {
                    tutor.WaitFor("user " + id + " present");
                    Assert.True(Seat.Eventually(() => desktop.Shows("Tools")), "no window");
                    Open(desktop, Disconnect, "Yes");
                    Assert.Contains("Do you want to disconnect?", desktop.Message("Study Student", "Yes"));
                    tutor.WaitFor("user " + id + " left");

                    // No server named: the query asks for one.
                    Query(desktop, ConnectTo);
                    const string Crossroad = "PRIDELIO Study Student - Select Crossroad Server";
                    for (int i = 0; i < 3 && !desktop.Shows(Crossroad); i++)
                    {
                        desktop.ClickButton("Title", 1);
                        Seat.Eventually(() => desktop.Shows(Crossroad));
                    }
                    Assert.Contains("You need to provide a crossroad address", desktop.Message(Crossroad, "OK"));
                    // The server found on the network, once the search has listed it: its name is
                    // the server box's item, which Down picks and Return connects to.
                    desktop.Focus("Title", 200, 158);
                    Assert.True(Seat.Eventually(() => { desktop.Key("Down"); desktop.Key("Return"); return !desktop.Shows("Server box label"); }), "no server found");
                    id = Joined(student);
                    tutor.WaitFor("user " + id + " joined");
                }
            }
        }
    }

    [Fact]
    public void InTheLiteModeTheStudentChangesToAnotherServerByName()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            LiteMode(seat);
            // A second classroom server, "Other", on the next loopback address; the Finder asks both.
            Environment.SetEnvironmentVariable("ROUNDABOUT_FINDER_ADDRESSES", "127.0.0.1,127.0.0.2");
            Environment.SetEnvironmentVariable("ROUNDABOUT_SERVER_ADDRESS", "127.0.0.2");
            using (var other = new BackgroundProgram("ClassroomServer", "Other"))
            {
                Environment.SetEnvironmentVariable("ROUNDABOUT_SERVER_ADDRESS", null);
                other.WaitForLine("state manager running");
                using (var student = seat.Start("/UI", "/POSTFIX=lite"))
                {
                    int id = student.Joined();
                    using (var tutor = seat.Tutor())
                    {
                        tutor.WaitFor("user " + id + " present");
                        Assert.True(Seat.Eventually(() => desktop.Shows("Tools")), "no window");
                        // The student leaves this server and joins the one named.
                        Query(desktop, ChangeServer);
                        Server(desktop, "Other");
                        tutor.WaitFor("user " + id + " left");
                        while (!other.WaitForLine("added to classroom").Contains("u;2;"))
                            ;
                    }
                }
            }
        }
    }
}
