using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using DayLog;
using Logger;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void ALoggedLineLandsInTheDayLogFileOfItsId()
    {
        string id = "test_" + Guid.NewGuid().ToString("N");
        LoggerClient.Log.LogInformation(id, "first line", "second line");
        LoggerClient.Log.LogError(id, "an error");

        string file = Path.Combine(Common.GetSystemLogFileFolder(), Common.GetDayLogFileName(Environment.UserName, Process.GetCurrentProcess().SessionId, id));
        string[] lines = File.ReadAllLines(file);
        Assert.Equal(3, lines.Length);
        Assert.EndsWith("INFORMATION first line", lines[0]);
        Assert.EndsWith("ERROR an error", lines[2]);
        File.Delete(file);
    }

    [Fact]
    public void TheDayLogKeepsItsDaysAndDropsWhatIsSwitchedOff()
    {
        string folder = Path.Combine(Path.GetTempPath(), "daylog" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string old = Path.Combine(folder, "app_" + DateTime.Today.AddDays(-5).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log");
        string kept = Path.Combine(folder, "app_" + DateTime.Today.AddDays(-4).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log");
        File.WriteAllText(old, "");
        File.WriteAllText(kept, "");

        var log = new clsDayLog { FilePath = folder, NameBody = "app", DaysToKeepFiles = 5, DebugLines = false };
        log.WriteLine(clsDayLog.LOG_ENTRYTYPE.DEBUG, "debug");
        log.WriteLine(clsDayLog.LOG_ENTRYTYPE.ERROR, "error");
        log.DisableLogWriting = true;
        log.WriteLine("off");

        Assert.Single(File.ReadAllLines(log.FileName));
        Assert.False(File.Exists(old));
        Assert.True(File.Exists(kept));
    }
}
