using Xunit;

public class BlockingEntryTests
{
    const string KeyboardClass = "{4d36e96b-e325-11ce-bfc1-08002be10318}";

    [Fact]
    public void DriverCommandsReturnTheDriverResult()
    {
        // The stand-in finds no device of the class attached (ERROR_NOT_FOUND, 1168 = 144 as an exit code)
        // and refuses a malformed class (ERROR_INVALID_PARAMETER, 87).
        Assert.Equal(1168 & 0xFF, Programs.Start("BlockingEntry", "DISABLEDRIVER", KeyboardClass, "kbd.sys").ExitCode);
        Assert.Equal(1168 & 0xFF, Programs.Start("BlockingEntry", "ENABLEDRIVER", KeyboardClass, "kbd.sys").ExitCode);
        Assert.Equal(87, Programs.Start("BlockingEntry", "DISABLEDRIVER", "keyboard", "kbd.sys").ExitCode);
        // The wrong argument count never reaches the driver.
        Assert.Equal(0, Programs.Start("BlockingEntry", "ENABLEDRIVER", KeyboardClass).ExitCode);
    }

    [Fact]
    public void ShellCommandsEndWithZeroAndUnknownOnesWithMinusOne()
    {
        foreach (string command in new[] { "GOTODESKTOP_WIN8", "HOOKKEYS", "DISABLE_METRO", "KILL_METRO_APPS" })
        {
            var run = Programs.Start("BlockingEntry", command);
            Assert.True(run.ExitCode == 0, command + ": " + run.Output);
        }
        Assert.Equal(255, Programs.Start("BlockingEntry").ExitCode);
        Assert.Equal(255, Programs.Start("BlockingEntry", "hookkeys").ExitCode);
    }
}
