using System;
using System.IO;
using Xunit;

public class DriverInstallerTests
{
    static readonly string CultureFile = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Globalization", "en-SVA.nlp");

    [Fact]
    public void OnAnOsTheCheckTakesForXpItRegistersAndUnregistersTheCulture()
    {
        if (File.Exists(CultureFile)) File.Delete(CultureFile);

        Assert.Equal(0, RunXp("REGISTERCUSTOMCULTURES").ExitCode);
        Assert.True(File.Exists(CultureFile));
        // A second registration fails inside and is only reported.
        var again = RunXp("REGISTERCUSTOMCULTURES");
        Assert.Equal(0, again.ExitCode);
        Assert.Contains("InvalidOperationException", again.Output);

        Assert.Equal(0, RunXp("UNREGISTERCUSTOMCULTURES").ExitCode);
        Assert.False(File.Exists(CultureFile));
        Assert.Equal(0, RunXp("UPDATE").ExitCode);
    }

    [Fact]
    public void OnAKernelTheCheckTakesForWindows8OrLaterEveryCommandDoesNothing()
    {
        var v = Environment.OSVersion.Version;
        if (v.Major < 6 || (v.Major == 6 && v.Minor < 2)) return;
        if (File.Exists(CultureFile)) File.Delete(CultureFile);
        foreach (string command in new[] { "UPDATE", "INSTALL", "REGISTERCUSTOMCULTURES", "UNREGISTERCUSTOMCULTURES" })
            Assert.Equal(0, Programs.Start("DriverInstaller", command).ExitCode);
        Assert.False(File.Exists(CultureFile));
    }

    // setarch's uname-2.6 personality makes the kernel report 2.6.x, which the OS check reads as XP.
    static (int ExitCode, string Output) RunXp(string command)
    {
        return Programs.Run("setarch", "--uname-2.6", "bash", "start.sh", "DriverInstaller", command);
    }
}
