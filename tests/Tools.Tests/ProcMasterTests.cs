using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProcMasterTests
{
    [Fact]
    public void KillsEveryProcessOfTheNameAndNothingWithoutTheSwitch()
    {
        string name = "pmv" + Guid.NewGuid().ToString("N").Substring(0, 8);
        string exe = Path.Combine(Path.GetTempPath(), name);
        File.Copy("/bin/sleep", exe, true);
        try
        {
            Process first = Process.Start(exe, "60"), second = Process.Start(exe, "60");

            Assert.Equal(0, Programs.Start("ProcMaster", "/OTHER=" + name).ExitCode);
            Assert.False(first.WaitForExit(500));

            Assert.Equal(0, Programs.Start("ProcMaster", "/kill=" + name).ExitCode);
            Assert.True(first.WaitForExit(5000));
            Assert.True(second.WaitForExit(5000));
        }
        finally
        {
            foreach (var p in Process.GetProcessesByName(name)) p.Kill();
            File.Delete(exe);
        }
    }
}
