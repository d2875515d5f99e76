using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// The tutor's activities as Student shows them (./start.sh Student /UI and the tutor stand-in):
/// the tutor's screen, a poll, a vocabulary test, the whiteboard, exam steps.
/// </summary>
public class ActivityJobTests
{
    [Fact]
    public void ThePollShowsBesideTheWindowTakesOnlyAChosenAnswerAndClosesWhenItEnds()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            int id = student.Joined();
            using (var tutor = seat.Tutor())
            {
                tutor.WaitFor("user " + id + " present");
                tutor.Type("watch PollQuery/ViewExists");
                tutor.Type("poll " + id + " Capital of Italy?|Rome|Paris");
                tutor.WaitFor("property " + id + " PollQuery/ViewExists = True");
                // Once the view exists, Student brings it from off the screen to beside its window.
                Rectangle form = desktop.Where("Study Student");
                Assert.True(Seat.Eventually(() => desktop.Where("Poll query").Location == new Point(form.X + 30, form.Y + 30)));
                Assert.True(desktop.Shows("Capital of Italy?"));

                // No answer chosen: Send is not on, nothing goes; then A goes.
                // The window shows the poll's right side; a click there raises it (Focus).
                desktop.Focus("Poll query", 700, 10);
                desktop.Click("Send");
                desktop.Click("A        Rome");
                desktop.Click("Send");
                Assert.EndsWith("object from " + id + ": A", tutor.WaitFor("object from " + id));

                tutor.Type("endpoll " + id);
                tutor.WaitFor("property " + id + " PollQuery/ViewExists");
                Assert.True(Seat.Eventually(() => !desktop.Shows("Poll query")));
            }
        }
    }
}
