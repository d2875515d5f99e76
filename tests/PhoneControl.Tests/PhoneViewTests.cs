using System.Collections.Generic;
using System.Windows.Forms;
using PhoneControl;
using Xunit;

// The call states (idle, calling, ringing, in a call, hang-up) move only on the state manager's
// events, so they are run through the real STM in STM.Tests (ClassroomJobTests). Here: the activity rules
// that hold without it.
public class PhoneViewTests
{
    static bool Enabled(PhoneView view, string button) => view.Controls[button].Enabled;

    [Fact]
    public void ActivityStepsOfTheProgramPauseEnableAndDisableThePhone()
    {
        using (var view = new PhoneView())
        {
            var steps = new List<MainState>();
            view.OnActivityStateChanged += s => steps.Add(s);
            Assert.Equal(MainState.Disabled, view.ActivityState);

            view.SetCommand(CommandType.StartExercise);
            Assert.Equal(MainState.Off, view.ActivityState);
            Assert.False(Enabled(view, "btnCall"));
            Assert.False(Enabled(view, "btnHangup"));

            // Enabled and idle: nobody is picked to call and there is no call to hang up.
            view.SetCommand(CommandType.StartExercise2);
            Assert.Equal(MainState.On, view.ActivityState);
            Assert.False(Enabled(view, "btnCall"));
            Assert.False(Enabled(view, "btnHangup"));

            view.SetCommand(CommandType.StopExercise);
            Assert.Equal(new[] { MainState.Off, MainState.On, MainState.Disabled }, steps.ToArray());
            Assert.Equal(PhoneState.Idle, view.State);
        }
    }

    [Fact]
    public void ActivityStateIsReportedOnlyWhenItChanges()
    {
        using (var view = new PhoneView())
        {
            int reports = 0;
            view.OnActivityStateChanged += s => reports++;
            view.SetCommand(CommandType.Disable);
            view.SetCommand(CommandType.Enable);
            view.SetCommand(CommandType.Enable);
            Assert.Equal(1, reports);
        }
    }
}
