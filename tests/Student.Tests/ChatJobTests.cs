using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

/// <summary>
/// Student's jobs with its tutor (./start.sh Student /UI and the tutor stand-in): the chat, the
/// call and the message to the tutor, the tutor's message window, the follow modes, the round
/// table, the phone between two students, the interpreting booth; each with a mistake its code
/// checks for. The tutor starts an activity as the tutor application does, by the states of the
/// student's session (its activity_id and SessionState). Places are where Student puts its
/// panels, its window at the screen's top left: with the chat open, its input at 300,572 of the
/// window, its send button at 480,574, its output's first line at 322,406; the round table's
/// floor button at 520,544; the phone's list at 260,383, its call and hang-up buttons at 387,568
/// and 486,568. The button area's picture buttons (blank 1x1 pictures) are found by their rows.
/// </summary>
public class ChatJobTests
{
    /// <summary>
    /// What the tutor sees, with the user's last act done again (twice at most) while he sees
    /// nothing: a click on a window that a busy machine is still laying out can be lost.
    /// </summary>
    static string Again(Action act, Func<string> seen)
    {
        for (int i = 0; ; i++)
        {
            try
            {
                return seen();
            }
            catch (TimeoutException) when (i < 2)
            {
                act();
            }
        }
    }

    [Fact]
    public void ChatLinesGoBothWaysWhileTheTutorEnablesTheChat()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                InSession(tutor, id);
                // A tutor's line opens the chat, under the tutor's name.
                tutor.Type("say Hello");
                Assert.True(Seat.Eventually(() => desktop.Shows("Output")));
                tutor.Type("state classroom chat_enabled True");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("UserInterfaceEvent ChatEnabled")));
                Assert.True(Seat.Eventually(() => (desktop.ChatLine() ?? "").StartsWith("Tutor> Hello")));
                // Enabled, a line goes to the session; an empty input sends nothing.
                desktop.Chat("");
                desktop.Chat("morning");
                Assert.Contains(id + ": chat morning", Again(() => desktop.Chat("morning"), () => tutor.WaitFor("object from " + id, 10000)));
                // The session's chat switched off closes the chat, on again opens it.
                tutor.Type("state S1 chat_enabled False");
                Assert.True(Seat.Eventually(() => !desktop.Shows("Output")));
                tutor.Type("state S1 chat_enabled True");
                Assert.True(Seat.Eventually(() => desktop.Shows("Output")));
            }
        }
    }

    [Fact]
    public void TheTutorsMessagesAreShownRepliedClearedAndClosedAndCallMessageAndFollowReachTheTutor()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("watch help_status");
                tutor.Type("watch follow_status");
                tutor.Type("watch Message/User/Text");
                Assert.True(Seat.Eventually(() => desktop.Shows("Corridor")));

                // The message to the tutor: not sent while empty, then sent with its text.
                desktop.ClickArea(2, 1);
                desktop.Focus("Message to Tutor", 100, 100);
                desktop.Key("Return");
                desktop.Type("help");
                desktop.Key("Return");
                // The empty Return was not sent; it began a new line.
                Assert.EndsWith("Message/User/Text = ", tutor.WaitFor("Message/User/Text"));
                Assert.Equal("help (added)", tutor.WaitFor(""));

                const string Window = "Message from Tutor";
                tutor.Type("message " + id + " ADDMESSAGE read");
                tutor.Type("message " + id + " CLEARMESSAGES");
                tutor.Type("message " + id + " ADDMESSAGE write");
                Assert.True(Seat.Eventually(() => desktop.Shows(Window)));
                // The reply quotes what the window shows: the second message only.
                desktop.ClickButton(Window, 1);
                desktop.Focus("Message to Tutor", 100, 100);
                desktop.Key("Return");
                Assert.Contains("= >> write", tutor.WaitFor("Message/User/Text"));
                tutor.Type("message " + id + " CLOSEWINDOW");
                Assert.True(Seat.Eventually(() => !desktop.Shows(Window)));
                tutor.Type("message " + id + " ADDMESSAGE listen");
                Assert.True(Seat.Eventually(() => desktop.Shows(Window)));
                tutor.Type("message " + id + " TIMEDCLOSE 1000");
                Assert.True(Seat.Eventually(() => !desktop.Shows(Window)));
                Assert.Contains("New ShowTime: 1000", seat.Log("Student_main"));

                // Call: the help flag, on and off again.
                desktop.ClickArea(2, 0);
                Assert.EndsWith("help_status = True (added)", tutor.WaitFor("help_status"));
                desktop.ClickArea(2, 0);
                Assert.EndsWith("help_status = False (added)", tutor.WaitFor("help_status"));

                // The follow buttons show once the tutor enables feedback.
                tutor.Type("state classroom feedback_enabled True");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("UserInterfaceEvent FeedbackEnabled")));
                foreach (int follow in new[] { 2, 0, 1 })
                {
                    desktop.ClickArea(3, follow);
                    Assert.EndsWith("follow_status = " + follow + " (added)", Again(() => desktop.ClickArea(3, follow), () => tutor.WaitFor("follow_status", 10000)));
                }
            }
        }
    }

    [Fact]
    public void AtTheRoundTableTheStudentAsksForTheFloorSpeaksIsMutedAndChats()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                string me = InSession(tutor, id);
                // The session's activity is the round table (ActivityTypes 15), active (SessionStates 3).
                tutor.Type("state S1 SessionState 3");
                tutor.Type("state S1 activity_id 15");
                Assert.True(Seat.Eventually(() => desktop.Shows("Roundtable")));
                tutor.Type("table Table " + id);
                Assert.True(Seat.Eventually(() => desktop.Shows("Chairman")));

                // The floor button (at 330,173 of the chat) asks; the tutor gives the floor, then
                // gives it to himself, which mutes the student.
                desktop.Click("Study Student", 520, 544);
                tutor.WaitFor("table Table user " + id + " AskingForFloor");
                tutor.Type("floor Table " + id);
                Assert.True(Seat.Eventually(() => desktop.Shows("On Air")));
                tutor.Type("floor Table " + me);
                tutor.WaitFor("table Table user " + id + " Silent");
                Assert.True(Seat.Eventually(() => !desktop.Shows("On Air")));

                // The tutor enables the table's chat and says a line (his user has no "name");
                // the student's line goes to the table, an empty input sends nothing.
                tutor.Type("tablechat Table True");
                tutor.Type("chat Table hello");
                Assert.True(Seat.Eventually(() => (desktop.ChatLine() ?? "").StartsWith("> hello")));
                desktop.Chat("");
                desktop.Chat("morning");
                Assert.EndsWith("table Table chat from " + id + ": morning", tutor.WaitFor("chat from " + id));
            }
        }
    }

    [Fact]
    public void TwoStudentsPhoneTheCalledOneAnswersByItselfAndTheTutorMonitors()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            Assert.True(Seat.Eventually(() => desktop.Shows("Study Student")));
            IntPtr mine = desktop.All("Study Student").Single();
            // A second Student on the machine (its own instance and log-on), its window aside.
            using (var other = seat.Start("/UI", "/newinstance", "/CONNECTIONID=2"))
            {
                // Its log-on shows on the classroom server, which the first start runs (the
                // second's server finds the port taken); its start takes long on a loaded machine.
                int otherId;
                try
                {
                    otherId = student.Joined();
                }
                catch (TimeoutException)
                {
                    otherId = student.Joined();
                }
                Assert.True(Seat.Eventually(() => desktop.All("Study Student").Length == 2));
                desktop.Move(desktop.All("Study Student").Single(w => w != mine), 600, 0);
                using (var tutor = seat.Tutor())
                {
                    string me = tutor.WaitFor("connected as ").Substring("connected as ".Length);
                    tutor.WaitFor("joined Corridor");
                    tutor.Type("watch Phone/State");
                    tutor.Type("watch phonesystem_monitor_mode");
                    tutor.Type("session S1");
                    tutor.WaitFor("session S1 added");
                    foreach (string user in new[] { id.ToString(), otherId.ToString(), me })
                        tutor.Type("add S1 " + user);
                    tutor.WaitFor("session S1 user " + me + " added");
                    tutor.Type("state " + otherId + " TelephoneAutoAnswer True");
                    // The session's activity is the phone (ActivityTypes 21), closing (SessionStates 6).
                    tutor.Type("state S1 activity_id 21");
                    tutor.Type("state S1 SessionState 6");
                    Assert.True(Seat.Eventually(() => desktop.Shows("Telephone")));

                    // The other student is chosen in the phone's list; the call button calls no one while the exercise waits (the session closing):
                    // the student's next property the tutor sees is the monitor mode he sets.
                    desktop.Click(260, 383);
                    desktop.Click(387, 568);
                    tutor.Type("state " + id + " phonesystem_monitor_mode 1");
                    Assert.EndsWith(id + " phonesystem_monitor_mode = 1 (added)", tutor.WaitFor("property " + id + " "));
                    Assert.True(Seat.Eventually(() => desktop.Shows("Being monitored")));

                    // Interactive (SessionStates 5), the call goes out; the other student's phone
                    // rings and answers by itself; hanging up ends the call on both sides. Both
                    // Students take the state at once and write it into the one log of this user,
                    // where under Mono one of two lines written at the same moment can be lost: one
                    // is waited for, and a moment more.
                    Func<int> changes = () => System.Text.RegularExpressions.Regex.Matches(seat.Log("Student_main"), "UserInterfaceEvent SessionStateChanged").Count;
                    int before = changes();
                    tutor.Type("state S1 SessionState 5");
                    Assert.True(Seat.Eventually(() => changes() > before));
                    Thread.Sleep(1000);
                    desktop.Click(387, 568);
                    Assert.EndsWith(id + " Phone/State = 1 (added)", tutor.WaitFor("property " + id + " "));
                    tutor.WaitFor("property " + otherId + " Phone/State = 3 (added)");
                    WaitForBoth(tutor, "property " + otherId + " Phone/State = 2 (added)", "property " + id + " Phone/State = 2 (added)");
                    desktop.Click(486, 568);
                    WaitForBoth(tutor, "property " + id + " Phone/State = 0 (added)", "property " + otherId + " Phone/State = 0 (added)");
                }
            }
        }
    }

    [Fact]
    public void TheInterpretingBoothOpensGoesOnAirAndClosesAndTheChatStaysAwayMeanwhile()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                InSession(tutor, id);
                // The session's activity is conference interpreting (ActivityTypes 23): closing
                // (SessionStates 6) opens the booth, interactive (5) puts the student on air,
                // closed (7) ends it.
                tutor.Type("state S1 activity_id 23");
                tutor.Type("state S1 SessionState 6");
                Assert.True(Seat.Eventually(() => desktop.Shows("Listen: the interpreting starts soon.")));
                Assert.True(desktop.Shows("Conference interpreting"));
                // The tutor's chat enabling leaves the booth in place.
                tutor.Type("state classroom chat_enabled True");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("UserInterfaceEvent ChatEnabled")));
                tutor.Type("state S1 SessionState 5");
                Assert.True(Seat.Eventually(() => desktop.Shows("You are on air: interpret now.")));
                Assert.False(desktop.Shows("Output"));
                tutor.Type("state S1 SessionState 7");
                Assert.True(Seat.Eventually(() => !desktop.Shows("Conference interpreting")));
            }
        }
    }

    /// <summary>Waits for two lines that come in either order.</summary>
    static void WaitForBoth(Started program, string one, string other)
    {
        string line = program.WaitFor(" Phone/State = ");
        while (!line.Contains(one) && !line.Contains(other))
            line = program.WaitFor(" Phone/State = ");
        program.WaitFor(line.Contains(one) ? other : one);
    }

    /// <summary>The student and the tutor in the classroom's session S1 (a main session), once the tutor is there.</summary>
    static string InSession(Started tutor, int id)
    {
        string me = tutor.WaitFor("connected as ").Substring("connected as ".Length);
        tutor.WaitFor("user " + id + " present");
        tutor.Type("session S1");
        tutor.WaitFor("session S1 added");
        tutor.Type("add S1 " + id);
        tutor.Type("add S1 " + me);
        tutor.WaitFor("session S1 user " + me + " added");
        return me;
    }
}

partial class Desktop
{
    [DllImport(X11)] static extern int XMoveWindow(IntPtr d, IntPtr w, int x, int y);

    /// <summary>The shown windows of that name.</summary>
    public IntPtr[] All(string name) => Windows(root, Point.Empty).Where(w => w.Item3 == name).Select(w => w.Item1).ToArray();

    /// <summary>Moves a window to x,y of the screen.</summary>
    public void Move(IntPtr window, int x, int y)
    {
        XMoveWindow(display, window, x, y);
        XSync(display, false);
    }

    /// <summary>Clicks a window of that name at x,y of its own.</summary>
    public void Click(string window, int x, int y)
    {
        Assert(Seat.Eventually(() => Shows(window)), "no window " + window);
        Rectangle r = Where(window);
        Click(r.X + x, r.Y + y);
        Thread.Sleep(300);
    }

    /// <summary>Types a line into the chat's input and clicks its send button (at 285,198 of the chat).</summary>
    public void Chat(string line)
    {
        Focus("Study Student", 300, 572);
        Type(line);
        Rectangle form = Where("Study Student");
        Click(form.X + 480, form.Y + 574);
        Thread.Sleep(500);
    }

    /// <summary>The chat output's first line: selected with clicks, copied (Ctrl+C) and read from the clipboard.</summary>
    public string ChatLine()
    {
        Rectangle form = Where("Study Student");
        Focus("Study Student", 322, 406);
        Click(form.X + 322, form.Y + 406, 1, 0);
        Click(form.X + 322, form.Y + 406, 1, 0);
        Thread.Sleep(300);
        Key("c", true);
        Thread.Sleep(500);
        return Clipboard();
    }

    /// <summary>
    /// Clicks a picture button of the button area (at 8,56 of the window): the one at that index of
    /// the lowest row of that many buttons (2: call, message; 3: the follow buttons), once the
    /// row shows and holds its place.
    /// </summary>
    public void ClickArea(int buttons, int index)
    {
        Point button = Point.Empty;
        Assert(Seat.Eventually(() =>
        {
            Point before = AreaButton(buttons, index);
            Thread.Sleep(300);
            return (button = AreaButton(buttons, index)) != Point.Empty && button == before;
        }), "no row of " + buttons + " buttons");
        // Clicked as the window given the keyboard, as a window manager gives it on a click.
        Rectangle form = Where("Study Student");
        Focus("Study Student", button.X - form.X, button.Y - form.Y);
        Thread.Sleep(500);
    }

    Point AreaButton(int buttons, int index)
    {
        Rectangle form = Where("Study Student"), area = new Rectangle(form.X + 8, form.Y + 56, 170, form.Height);
        return Windows(root, Point.Empty).Where(w => w.Item2.Size == new Size(1, 1) && area.Contains(w.Item2.Location)).Select(w => w.Item2.Location).Distinct()
            .GroupBy(p => p.Y).Where(row => row.Count() == buttons).OrderBy(row => row.Key).Select(row => row.OrderBy(p => p.X).ElementAt(index)).LastOrDefault();
    }
}
